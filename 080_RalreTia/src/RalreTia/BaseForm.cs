/*
 * Base window that, when a form loads, stretches it to AlohaWindowBounds.AlohaRect and restyles
 * its whole control tree from a color scheme. Loading calls ScaleAndStyle, which suspends layout
 * and runs OnScaleAndStyle. That method records the form's pre-scale bounds and scale factors, and
 * loads the scheme once into static fields that every form shares. It then walks the controls
 * recursively, styling each one and scaling each child against its already-scaled parent. Numbered
 * feature flags switch several steps, and helpers size and round message boxes, load background
 * images and pre-render the background bitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TelteBex;
using System.IO;
using FancyButton;
using RalreTia.POS.UI;
using EgiSchemeLoading;
namespace RalreTia
{
    /// <summary>
    /// Derived forms inherit the Load handler wired in InitializeComponent, so each one is scaled
    /// and styled when it loads; they can override OnScaleAndStyle or call ScaleAndStyle again.
    /// </summary>
    public class BaseForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// These fields are static, so the scheme, its loader, the base font and the POS version
        /// are loaded by the first form that is styled and reused by all later forms;
        /// OnScaleAndStyle tests scheme for null to decide.
        /// </summary>
        private static EgiScheme scheme = null;
        private static EgiSchemeLoader schemeLoader = null;
        private ILogWriter logWriter;
        private static Font baseFont = null;
        private Bitmap backgroundBitmap = null;

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        protected static extern IntPtr CreateRoundRectRgn(
               int nLeftRect,
               int nTopRect,
               int nRightRect,
               int nBottomRect,
               int nWidthEllipse,
               int nHeightEllipse);

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        protected static extern bool DeleteObject(IntPtr hObject);


        private static bool useBackgroundImage = false;
        private static System.Version posVersion;

        /// <summary>
        /// The scale factors are the target size over the form's pre-scale size: a 1024-wide
        /// AlohaRect and a 512-wide form give scaleX 2.0, and ScaleControl multiplies each child's
        /// size by them.
        /// </summary>
        double offsetLeft = 0.0f;
        double offsetTop = 0.0f;
        double scaleX = 0.0f;
        double scaleY = 0.0f;
        /// <summary>
        /// The form's bounds before scaling are the root's parentBounds, so its children are placed
        /// against the size they were designed for.
        /// </summary>
        private Rectangle originalBounds;
        private IContainer components = null;

        public EgiScheme Scheme { get { return scheme; } }
        protected ILogWriter LogWriter { get { return logWriter; } private set { logWriter = value; } }

        public BaseForm(ILogWriter log)
        {
            LogWriter = log;
            InitializeComponent();
        }

        /// <summary>
        /// Layout is suspended for the whole pass so that each bound change does not start its own
        /// layout. An exception is logged and swallowed, which can leave controls partly styled or
        /// scaled; ResumeLayout sits after the catch, so layout resumes either way.
        /// </summary>
        protected void ScaleAndStyle(bool style, bool scale)
        {
            SuspendLayout();
            try
            {
                this.OnScaleAndStyle(style, scale);
            }
            catch (Exception e)
            {
                LogWriter.WriteException("ScaleAndStyle", e, "ScaleAndStyle", 102);
            }
            ResumeLayout();
        }


        protected virtual void OnScaleAndStyle(bool style, bool scale)
        {
            // When flag 356 is enabled, the whole pass is skipped, both scaling and styling.
            if (FeatureFlags.FeatureFlags.IsEnabled(356))
            {
                return;
            }

            originalBounds = this.Bounds;

            // The ratios are computed before Bounds changes because they divide by the current
            // form size; a zero-width or zero-height form gives an infinite or NaN factor.
            scaleX = (double)AlohaWindowBounds.AlohaRect.Width / (double)this.Width;
            scaleY = (double)AlohaWindowBounds.AlohaRect.Height / (double)this.Height;
            offsetTop = (double)AlohaWindowBounds.AlohaRect.Top;
            offsetLeft = (double)AlohaWindowBounds.AlohaRect.Left;

            // Bounds are set before ApplyToControls, so children are scaled against the form's new
            // size and a background image set during styling is rendered at the final size.
            if (scale)
                this.Bounds = AlohaWindowBounds.AlohaRect;

            if (style && scheme == null)
            {
                scheme = new EgiScheme();

                schemeLoader = new EgiSchemeLoader(AtgSettings.Instance);
                posVersion = AtgSettings.Instance.POSVersion;
                schemeLoader.Load();
                // The base font is created at size 10, but StyleControl takes only its family and
                // style and keeps each control's own size.
                baseFont = schemeLoader.CreateBaseFont(10);

                scheme = schemeLoader.GetActiveScheme();
            }

            ApplyToControls(this, style, scale);
        }

        private void ApplyToControls(Control root, bool style, bool scale)
        {
            ApplyRecursive(root, this, originalBounds, style, scale);
        }
        /// <summary>
        /// Each child's bounds are captured before it is scaled and passed down as parentBounds, so
        /// grandchildren are placed by the ratio between the child's old and new size. A parent is
        /// styled before its children.
        /// </summary>
        private void ApplyRecursive(Control parent, Control form, Rectangle parentBounds, bool style, bool scale)
        {
            if (style)
                StyleControl(parent, form);

            Rectangle childBounds;

            foreach (Control child in parent.Controls)
            {
                childBounds = child.Bounds;
                if (scale)
                    ScaleControl(child, parent, parentBounds);
                ApplyRecursive(child, form, childBounds, style, scale);
            }

        }

        /// <summary>
        /// This runs only when flag 360 is enabled. The new Left keeps the control's right edge at
        /// the same proportion of the parent's width: Left = parent.Width * originalRight /
        /// parentBounds.Width - newWidth. For example, a parent grows from 200 to 400 and a child
        /// has Left 10, Width 50 and scaleX 2. The child becomes Width 100 with Left (400*60 -
        /// 200*100)/200 = 20, so its right edge is at 120. Integer division truncates, and a parent
        /// whose original width or height is 0 throws DivideByZeroException.
        /// </summary>
        private void ScaleControl(Control control, Control parent, Rectangle parentBounds)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(360))
            {
                Rectangle original = control.Bounds;
                control.Width = (int)(control.Width * scaleX);
                control.Height = (int)(control.Height * scaleY);
                control.Left = (parent.Width * (original.Left + original.Width) - parentBounds.Width * control.Width) / parentBounds.Width;
                control.Top = (parent.Height * (original.Top + original.Height) - parentBounds.Height * control.Height) / parentBounds.Height;

                CheckScaledBounds(control, parent.ClientRectangle, original);
            }
        }

        /// <summary>
        /// This is diagnostic only, behind flag 364: bounds are logged at debug level and never
        /// corrected. A bad size logs and returns, so the location check is skipped. The location
        /// test also treats a Left or Top of exactly 0 as suspicious, and the limit is the parent's
        /// client rectangle.
        /// </summary>
        private void CheckScaledBounds(Control control, Rectangle parentArea, Rectangle original)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(364))
            {
                Rectangle bounds = control.Bounds;

                if (bounds.Width <= 0 || bounds.Width > parentArea.Width ||
                    bounds.Height <= 0 || bounds.Height > parentArea.Height)
                {
                    LogWriter.Write(LogSeverityLevel.debug,
                        "Suspicious control size after applying scale: {0}; original bounds: {1}; parent size: {2}; control: {3}",
                        bounds, original, parentArea.Size, GetControlPath(control));
                    return;
                }

                if (bounds.Left <= 0 || bounds.Right > parentArea.Width || bounds.Top <= 0 || bounds.Bottom > parentArea.Height)
                {
                    LogWriter.Write(LogSeverityLevel.debug,
                        "Suspicious control location after applying scale: {0}; original bounds: {1}; parent size: {2}; control: {3}",
                        bounds, original, parentArea.Size, GetControlPath(control));
                }
            }
        }

        /// <summary>
        /// Styling is skipped entirely when flag 368 is enabled.
        /// </summary>
        private void StyleControl(Control control, Control form)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(368))
            {
                return;
            }

            // Non-transparent forms, labels, panels and RoundedGroupBox take the message-box color
            // when the form being styled is an AtgMessageBase, and the background color otherwise.
            // The branches form one chain, so a transparent label or panel skips this and is
            // colored later by the transparent fallback.
            if (control.BackColor != Color.Transparent &&
                (control is Form || control is System.Windows.Forms.Label || control is System.Windows.Forms.Panel || control is RoundedGroupBox))
            {
                control.BackColor = form is AtgMessageBase ? scheme.MsgBoxColor : scheme.BackgroundColor;
            }
            else if (control is FancyButton.AlohaFancyButton)
            {
                FancyButton.AlohaFancyButton btn = control as FancyButton.AlohaFancyButton;
                btn.BackColor = scheme.ButtonColor;
                // Buttons get rounded corners only when the scheme's DefaultAndGlobalBevel is set.
                btn.Style = scheme.DefaultAndGlobalBevel ? FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded : FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
            }
            else if (control is System.Windows.Forms.ListBox || control is ListViewWithoutScrollBar)
                control.BackColor = scheme.SelectedCheckColor;

            // With background images on, every form except POSMessageForm gets the scheme's image
            // stretched to fit, and transparent controls are left as they are; otherwise
            // transparent controls take the scheme background color.
            if (useBackgroundImage)
            {
                if (control is Form && !(control is POSMessageForm))
                {
                    Form f = control as Form;
                    f.BackgroundImage = GetImage(scheme.Background);
                    f.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                }
            }
            else if (control.BackColor == Color.Transparent)
            {
                control.BackColor = scheme.BackgroundColor;
            }

            if (baseFont != null)
            {
                // The font family and style come from the scheme's base font and the size from the
                // control's own font, so designed text sizes are kept.
                if (control is FancyButton.AlohaFancyButton || control is System.Windows.Forms.Label || control is ListBox || control is ListViewWithoutScrollBar)
                    control.Font = new Font(baseFont.FontFamily, control.Font.Size, baseFont.Style);
            }

            // System.Drawing color equality also compares known-color identity, so only the named
            // Red, Green and Blue are remapped; every other color, including an equal ARGB value,
            // becomes scheme.Black.
            if (control.ForeColor == Color.Red)
                control.ForeColor = scheme.Red;
            else if (control.ForeColor == Color.Green)
                control.ForeColor = scheme.Green;
            else if (control.ForeColor == Color.Blue)
                control.ForeColor = scheme.Blue;
            else
                control.ForeColor = scheme.Black;

            // Labels always end with the scheme's Label color, which overrides the mapping above.
            if (control is System.Windows.Forms.Label)
                control.ForeColor = scheme.Label;
        }

        /// <summary>
        /// Skipped when flag 372 is enabled. Otherwise the form is sized to 55% of AlohaRect's
        /// height and 89% of its width, truncated, and centered in it: a 1024x768 rectangle at 0,0
        /// gives 911x422 at Left 56, Top 173.
        /// </summary>
        protected void SetMessageBoxBounds()
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(372))
            {
                return;
            }

            this.Height = (int)(AlohaWindowBounds.AlohaRect.Height * 0.55);
            this.Width = (int)(AlohaWindowBounds.AlohaRect.Width * 0.89);

            this.Top = AlohaWindowBounds.AlohaRect.Top + (AlohaWindowBounds.AlohaRect.Height - this.Height) / 2;
            this.Left = AlohaWindowBounds.AlohaRect.Left + (AlohaWindowBounds.AlohaRect.Width - this.Width) / 2;
        }

        /// <summary>
        /// The region is built from the current Width and Height, so call this after the form has
        /// its final size. Corners use a 20 by 20 ellipse, and DeleteObject frees the GDI handle
        /// once Region.FromHrgn has built the managed region from it.
        /// </summary>
        protected void DrawRounded()
        {
            this.BringToFront();
            IntPtr hRgn = CreateRoundRectRgn(0, 0, this.Width, this.Height, 20, 20);
            this.Region = System.Drawing.Region.FromHrgn(hRgn);
            DeleteObject(hRgn);
        }

        protected Image GetImage(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            // Relative names are looked up in the bmp folder under FenviviaDir. A name that does not
            // exist gives null, and the form then shows no background image.
            path = Path.Combine(AtgSettings.Instance.FenviviaDir, "bmp\\" + path);
            // Image.FromFile keeps the file open until the image is disposed.
            if (File.Exists(path))
                return Image.FromFile(path);

            return null;
        }

        private void BaseForm_Load(object sender, EventArgs e)
        {
            ScaleAndStyle(true, true);
        }

        /// <summary>
        /// The setter renders the image once into a 32bpp premultiplied-alpha bitmap, stretched to
        /// the form's current Width and Height, and the getter returns that copy. A later resize
        /// does not re-render it, and null clears it.
        /// </summary>
        public override Image BackgroundImage
        {
            get
            {
                return backgroundBitmap;
            }
            set
            {
                if (value == null)
                {
                    backgroundBitmap = null;
                    return;
                }

                Image image = value;

                backgroundBitmap = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(backgroundBitmap);
                g.DrawImage(image, 0, 0, Width, Height);
                g.Dispose();
            }
        }


        #region SV 27973
        /// <summary>
        /// Builds a slash-separated path from the outermost parent down to the control, showing an
        /// unnamed control as its type name in brackets. A nameless Button in panel pnlMain on form
        /// BaseForm gives BaseForm/pnlMain/[Button], and a null control gives an empty string.
        /// </summary>
        static string GetControlPath(Control control)
        {
            string path = string.Empty;
            for (; control != null; control = control.Parent)
            {
                string name = String.IsNullOrEmpty(control.Name) ? String.Format("[{0}]", control.GetType().Name) : control.Name;

                if (string.IsNullOrEmpty(path))
                {
                    path = name;
                    continue;
                }

                path = name + "/" + path;
            }

            return path;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup; wiring Load to BaseForm_Load is what makes every derived form scale and
        /// style itself when it loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "BaseForm";
            this.Text = "BaseForm";
            this.Load += new System.EventHandler(this.BaseForm_Load);
            this.ResumeLayout(false);

        }
    }
}
