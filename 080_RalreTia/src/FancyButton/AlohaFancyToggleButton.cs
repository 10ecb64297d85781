#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using RalreTia;
using static FancyButton.AlohaFancyButton;
using GraphicsHelpers;
using ButtonState = FancyButton.AlohaFancyButton.ButtonState;
#endregion


namespace FancyButton{
        /// <summary>
    /// ToggleButton style check button
    /// </summary>
    public class AlohaFancyToggleButton : CheckBox, IFancyButtonDisplay
    {
        private int m_NumberOfSteps = 1;
        private double m_RoundedEdgePercent = 20;
        private double m_LightColorFactor = 0.75;
        private double m_DarkColorFactor = 0.25;
        private int m_cornerRadius = 6;
        private bool m_drawWhenDisabled = true;
        private Color m_backColor;
        private FancyButtonStyle m_Style;
        /// <summary>
        /// Shared by every instance and never trimmed; cached bitmaps are handed straight to
        /// painting, so they must not be disposed while still in the cache.
        /// </summary>
        private static readonly IDictionary<BmpKey, System.Drawing.Bitmap> _bitmapCache = new Dictionary<BmpKey, System.Drawing.Bitmap>();
        private Color _TextColorDisabled = default;
        private DrawForegroundModeEnum _DrawForegroundMode = DrawForegroundModeEnum.Default;
        private Image _Image = null;
        public Color ActualBackColor { get; set; }
        public Color BorderColor { get; set; }
        public Color EndColor { get; set; }
        public Color StartColor { get; set; }
        /// <summary>
        /// Default control constructor.
        /// </summary>
        public AlohaFancyToggleButton() : this(ButtonStyle.KeyboardValue)
        {
        }
        /// <summary>
        /// Constructs a new ToggleButton associated with a font icon resource.
        /// </summary>
        /// <param name="bStyle"></param>
        public AlohaFancyToggleButton(ButtonStyle bStyle) : base()
        {
            // Only checked and unchecked states are used; the button appearance makes it toggle on
            // click.
            base.ThreeState = false;
            base.Checked = false;
            base.Appearance = Appearance.Button;       
            this.Init(bStyle);
        }
        public void Init(ButtonStyle bStyle)
        {
            // default color values
            TextColorDisabled = Color.Gray;
            DrawForegroundMode = DrawForegroundModeEnum.Default;

            // drawing setup
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
            // Cleared so the parent background shows through the transparent corners of the
            // bitmap.
            SetStyle(ControlStyles.Opaque, false);

            // setup default font
            if (bStyle == ButtonStyle.KeyboardValue)
                this.Font = new System.Drawing.Font("Arial", 18, FontStyle.Bold);
            else if (bStyle == ButtonStyle.KeyboardFunction)
                this.Font = new System.Drawing.Font("Arial", 20, FontStyle.Bold);

            base.BackColor = Color.Transparent;
            this.EnabledChanged += OnEnabledChanged;
        }

        void OnEnabledChanged(object sender, EventArgs e)
        {
            // Restores the full region once the button may be drawn, so the empty region set while
            // painting a hidden disabled button does not persist.
            if (this.DrawWhenDisabled || this.Enabled)
                Region = null;
        }

        /// <summary>
        /// Called when the button needs to be painted.
        /// </summary>
        /// <param name="p">Event object.</param>
        protected override void OnPaint(PaintEventArgs p)
        {
            if (!DrawWhenDisabled)
            {
                if (!Enabled)
                {
                    // A zero-size region hides the control completely when disabled and
                    // DrawWhenDisabled is false; OnEnabledChanged and the next allowed paint clear
                    // it again.
                    if (this.Region == null)
                        this.Region = new Region(new Rectangle(0, 0, 0, 0));
                    return;
                }
            }

            Region = null; 
            Graphics graphics = p.Graphics;
            System.Drawing.Bitmap bmp = GetBackgroundBitmap(graphics);
            PaintHelpers.DrawImageTopLeft(bmp, graphics, ClientRectangle);
            DrawForeground(p);
        }
        public Color TextColorDisabled
        {
            get { return this._TextColorDisabled; }
            set { this._TextColorDisabled = value; }
        }
        public AlohaFancyButton.DrawForegroundModeEnum DrawForegroundMode
        {
            get { return _DrawForegroundMode; }
            set { _DrawForegroundMode = value; }
        }
        
        /// <summary>
        /// Draws the text in a text box format instead of a single line/color text drawing.
        /// </summary>
        /// <param name="pevent"></param>
        private void DrawWrappedTextForeground(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;

            SmoothingMode sMode = g.SmoothingMode; // Save previous smoothing mode
            g.SmoothingMode = SmoothingMode.AntiAlias;
            
            Color tempColor = ForeColor;
            if (!Enabled)
                tempColor = TextColorDisabled;

            Font tempFont = Font;
            string tempText = Text;
            string multiText = string.Empty;
            // Splits on the two characters backslash and n as typed in the text, not on real
            // newline characters; empty pieces are dropped.
            string[] l_arrText = tempText.Split(new string[] { "\\n" }, StringSplitOptions.RemoveEmptyEntries);
            string longestString = l_arrText.Length > 0 ? l_arrText[0] : string.Empty; // Saves the longest line.

            float textHeight; // Used to store the height of the generated text.

            // Code breaking words in the string by looking for \n
            foreach (string l_strText in l_arrText)
            {
                SizeF measure = g.MeasureString(l_strText, tempFont);
                if (measure.Width > g.MeasureString(longestString, tempFont).Width)
                    longestString = l_strText;
                multiText += l_strText + Environment.NewLine;
            }
            string drawnText = string.IsNullOrEmpty(multiText) ? tempText : multiText;
            SizeF extent = g.MeasureString(drawnText, tempFont, this.Width);
            textHeight = extent.Height;
            
            // Fits text to box size no matter how long/short the text is.
            while ((tempFont.Size - 1 > 0) && ((textHeight > this.Height - 8) || (g.MeasureString(longestString, tempFont).Width > this.Width)))
            {
                tempFont = new Font(this.Font.FontFamily, tempFont.Size - 1, tempFont.Style);
                extent = g.MeasureString(drawnText, tempFont, this.Width);
                textHeight = extent.Height;
            }
            // Actual render height for debugging.
            SizeF finalExtent = g.MeasureString(tempText, tempFont);
            RectangleF layoutArea = new RectangleF(0, 0, this.Width, this.Height);
            // Empty only when the text has no pieces at all, for example an empty caption or one
            // made only of separators.
            if (string.IsNullOrEmpty(multiText))
            {
                if (this.Text != null && this.Text.Length > 0)
                {
                    using (Brush brush = new SolidBrush(tempColor))
                    {
                        // Draw text to middle of button.
                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;

                        g.DrawString(tempText, tempFont, brush, layoutArea, format);
                    }
                }
            }
            else
            {
                using (Brush brush = new SolidBrush(tempColor))
                {
                    // Draw text to middle of button.
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;

                    g.DrawString(multiText, tempFont, brush, layoutArea, format);
                }
            }
            g.SmoothingMode = sMode; // Set back to previous smoothing mode

        }

        /// <summary>
        /// Method is called to draw the content of the button.
        /// Intended to be overriden in the specialized buttons to provide any kind of
        /// drawing they might ever need.
        /// </summary>
        /// <param name="pevent">Paint event of the target area.</param>
        public virtual void DrawForeground(PaintEventArgs pevent)
        {
            Graphics paintGraphics = pevent.Graphics;
            SmoothingMode save = paintGraphics.SmoothingMode; // Save previous smoothing mode
            
            paintGraphics.SmoothingMode = SmoothingMode.AntiAlias;

            // AutoWrap skips both images and uses the fit-to-box text drawing instead.
            if (this.DrawForegroundMode == DrawForegroundModeEnum.AutoWrap)
            {
                DrawWrappedTextForeground(pevent);
                return;
            }
            // ButtonImage is drawn centred under the text and is separate from Image, which is
            // laid out beside the text.
            if (this.ButtonImage != null)
            {
                PaintHelpers.DrawImageAligned(ButtonImage, paintGraphics, ClientRectangle,
                    ContentAlignment.MiddleCenter);
            }

            Color tmpcol = this.ForeColor;
            if (!this.Enabled)
                tmpcol = this.TextColorDisabled;

            string DisplayString = this.Text;

            SizeF stringSize = paintGraphics.MeasureString(DisplayString, this.Font);
            // Centres the text on the button when there is no Image; the image placement below
            // only changes it for before or after relations.
            PointF stringPoint = new PointF((this.Width - stringSize.Width) / 2.0F,
                (this.Height - stringSize.Height) / 2.0F);
            PointF imagePoint = new PointF();
            if (this.Image != null)
            {

                float imageStartY = (this.Height - Image.Size.Height) / 2;
                float textStartY = (this.Height - stringSize.Height) / 2;
                // Centres the combined image and text width, including the left margin; other
                // TextImageRelation values keep the centred text and put the image at 0, 0.
                float centerstart = ((this.Width - (this.Image.Size.Width + stringSize.Width + this.Margin.Left)) / 2);

                switch (this.TextImageRelation)
                {
                    case TextImageRelation.ImageBeforeText:
                        imagePoint = new PointF(centerstart, imageStartY);
                        stringPoint = new PointF(centerstart + this.Image.Size.Width, textStartY);
                        break;

                    case TextImageRelation.TextBeforeImage:
                        imagePoint = new PointF(centerstart + stringSize.Width, imageStartY);
                        stringPoint = new PointF(centerstart, textStartY);
                        break;
                }
            }
            if (this.Image != null)
            {
                paintGraphics.DrawImage(this.Image,
                    imagePoint.X, imagePoint.Y, this.Image.Width, this.Image.Height);
            }

            if (this.Text != null && this.Text.Length > 0)
            {
                Brush brush = new SolidBrush(tmpcol);
                paintGraphics.DrawString(DisplayString, this.Font, brush, stringPoint);
                brush.Dispose();
            }
            paintGraphics.SmoothingMode = save; // Set back to previous smoothing mode

        }

        /// <summary>
        /// Method is called to retrieve (or generate if it doesn't exist) a bitmap 
        /// that represents transparent background for this kind of button.
        /// </summary>
        /// <param name="gr">Target graphics used to retrieve background bitmap from (if it's currently within given graphics).</param>
        /// <returns>Transparent part of the button's background.</returns>
        protected virtual System.Drawing.Bitmap GetBackgroundBitmap(Graphics gr)
        {
            // The key covers size, back colour, state, style and the other settings the drawing
            // reads (corner radius, colour factors, steps, edge percent, fore colour).
            BmpKey bmpKey = GetKey();
            System.Drawing.Bitmap bmp;
            _bitmapCache.TryGetValue(bmpKey, out bmp);
            if (bmp != null)
                return bmp;
            bmp = CreateBackgroundBitmap(bmpKey);
            _bitmapCache[bmpKey] = bmp;
            return bmp;
        }
        /// <summary>
        /// Method is called to create a key instance that uniquelly represents graphical look of the transparent background bitmap.
        /// </summary>
        /// <returns>BmpKey representing current graphical look.</returns>
        protected virtual BmpKey GetKey()
        {
            // Disabled wins over checked, and checked wins over focus, so a disabled checked
            // button shares the disabled bitmap.
            var state = ButtonState.NotFocused;
            if (!Enabled)
                state = ButtonState.Disabled;
            else if (Checked)
                state = ButtonState.Pressed;
            else if (Focused)
                state = ButtonState.Focused;
            return new BmpKey(Width, Height, BackColor, state, Style) { Settings = Tuple.Create(CornerRadius, NumberOfSteps, RoundedEdgePercent, LightColorFactor, DarkColorFactor, ForeColor) };
        }

        /// <summary>
        /// Method is called to create a bitmap representing transparent background by given key.
        /// </summary>
        /// <param name="key">Key to use for the transparent background bitmap construction.</param>
        /// <returns>Transparent part of the button's background represented as a bitmap.</returns>
        protected virtual System.Drawing.Bitmap CreateBackgroundBitmap(BmpKey key)
        {
            // Any style other than Rounded, including Flat, goes to the flat drawing.
            if (key.Style == FancyButtonStyle.Rounded)
                return CreateRoundedButtonBitmap(key);
            return CreateFlatButtonBitmap(key);
        }
        /// <summary>
        /// Method is called to determine if the button is supposed to be shown as rounded.
        /// By default only disabled and unchecked buttons are considered rounded.
        /// </summary>
        /// <returns>True if the button is supposed to be shown as rounded.</returns>
        protected virtual bool ShouldShowButtonAsRounded()
        {
            // Only enabled unchecked buttons get the glossy gradient; checked or disabled ones get
            // a flat rounded fill.
            return Enabled && !Checked;
        }
        /// <summary>
        /// Method is called to create a rounded button bitmap representing transparent part of the button's background by given key.
        /// </summary>
        /// <param name="key">Key to use for the transparent background bitmap construction.</param>
        /// <returns>Rounded button representing rounded transparent background.</returns>
        protected System.Drawing.Bitmap CreateRoundedButtonBitmap(BmpKey key)
        {
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(key.Width, key.Height);

            // Uses the control size rather than the key size, so the two agree only while the key
            // was built from the current Width and Height.
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            using (Graphics gr = Graphics.FromImage((Image)bmp))
            {
                gr.SmoothingMode = SmoothingMode.AntiAlias;
                using (Brush fillBrush = new SolidBrush(key.Color))
                {
                    if (ShouldShowButtonAsRounded())
                    {
                        // The gradient runs from the top edge to half the height, rounded up; for
                        // a height of 41 the end point is at y = 21, matching the line that closes
                        // the top half path.
                        using (LinearGradientBrush gb = new LinearGradientBrush(new Point(0, 0), new Point(0, (int)Math.Ceiling(Height / 2F)), key.Color.Lighten((float)((1 + LightColorFactor))), key.Color))
                        {
                            GraphicsPath path = CreateTopHalfRoundedRectangle(rect);
                            // The blend needs NumberOfSteps + 2 entries: NumberOfSteps sine-eased
                            // points, then a point at the edge band end and a final point at 1.
                            // NumberOfSteps must be at least 1, otherwise the loop is empty and
                            // the division by it is skipped.
                            Blend b = new Blend(NumberOfSteps + 2);
                            for (int i = 0; i < NumberOfSteps; i++)
                            {
                                // With the default of one step only i = 0 runs, giving factor 0 at
                                // position 0; with RoundedEdgePercent 20 the band ends at position
                                // 0.4, so the colour stays fixed over the lower 60 percent of the
                                // half.
                                b.Factors[i] = (float)Math.Sin((float)i / (float)NumberOfSteps * (float)Math.PI / 2.0f);
                                b.Positions[i] = ((float)(2 * RoundedEdgePercent / 100)) * (float)i / (float)NumberOfSteps;
                            }
                            b.Factors[NumberOfSteps] = 1.0f;
                            b.Positions[NumberOfSteps] = (float)(2 * RoundedEdgePercent / 100);
                            b.Factors[NumberOfSteps + 1] = 1.0f;
                            b.Positions[NumberOfSteps + 1] = 1.0f;
                            gb.Blend = b;
                            gr.FillPath(gb, path);
                        }
                        using (LinearGradientBrush gb = new LinearGradientBrush(new Point(0, 0), new Point(0, (int)Math.Ceiling(Height / 2F)), key.Color, key.Color.Lighten((float)((1 - DarkColorFactor)))))
                        {
                            GraphicsPath path = CreateBottomHalfRoundedRectangle(rect);
                            // Only the first two entries and NumberOfSteps more are written, which
                            // fills all NumberOfSteps + 2 slots; the bottom band mirrors the top,
                            // starting at 1 - 0.4 = 0.6 with the defaults.
                            Blend b = new Blend(NumberOfSteps + 2);
                            b.Factors[0] = 0;
                            b.Positions[0] = 0f;
                            b.Factors[1] = 0;
                            b.Positions[1] = (float)(1.0 - (2 * RoundedEdgePercent / 100));
                            for (int i = 0; i < NumberOfSteps; i++)
                            {
                                b.Factors[i + 2] = (float)Math.Sin((float)(i + 1) / (float)NumberOfSteps * (float)Math.PI / 2.0f);
                                b.Positions[i + 2] = ((float)(1.0 - (2 * RoundedEdgePercent / 100))) + ((float)((2 * RoundedEdgePercent / 100) * (float)(i + 1) / (float)NumberOfSteps));
                            }
                            gb.Blend = b;
                            gr.FillPath(gb, path);
                        }
                        // Fills the middle band with the plain colour; for a height of 50 and 20
                        // percent it starts at y = 10 and is 30 high, leaving the rounded top and
                        // bottom bands to the gradients.
                        Rectangle rect2 = new Rectangle(0, (int)(Height * (RoundedEdgePercent / 100)), Width, (int)(Height - (Height * (2 * RoundedEdgePercent / 100))));
                        gr.FillRectangle(fillBrush, rect2);
                    }
                    else
                    {
                        GraphicsPath path = CreateRoundRectangle(rect);
                        gr.FillPath(fillBrush, path);
                    }
                }
            }
            return bmp;
        }
        private System.Drawing.Bitmap CreateFlatButtonBitmap(BmpKey b)
        {
            Color col16 = Color.Gray;
            
            Color col1 = Color.White;
            Color col2 = Color.Gray;
            if (b.Style == FancyButtonStyle.Flat)
            {
                col1 = this.ForeColor;
                col2 = this.ForeColor;
            }
            HsbColor hsv = this.BackColor.ToHSB();
            // Moves brightness halfway toward full: 0.4 becomes 0.7, 1.0 stays 1.0.
            hsv.Brightness = hsv.Brightness + ((1 - hsv.Brightness) / 2);
            Color col3 = this.BackColor;
            Color col4 = hsv.ToColor();
            if (b.Style == FancyButtonStyle.Flat)
                col4 = this.BackColor;
            Rectangle Rect = new Rectangle(0, 0, b.Width, b.Height);
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(b.Width, b.Height);
            Graphics gr = Graphics.FromImage((System.Drawing.Image)bmp);
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath p1 = CreateRoundRectangle(Rect);
            Brush b1 = new LinearGradientBrush(Rect, col1, col2,
                LinearGradientMode.ForwardDiagonal);
            gr.FillPath(b1, p1);

            Rectangle Rect2 = Rect;
            // The inner face sits 4 pixels inside the outer shape, leaving a border drawn with the
            // first gradient.
            Rect2.Inflate(-4, -4);
            GraphicsPath p2 = CreateRoundRectangle(Rect2);
            LinearGradientBrush b2 = new LinearGradientBrush(Rect2, col3, col4,
                LinearGradientMode.ForwardDiagonal);
            // Holds the start colour over the first 60 percent of the diagonal, then blends to the
            // lighter colour.
            Blend b49 = new Blend(3);
            b49.Factors[0] = 0;
            b49.Positions[0] = 0;
            b49.Factors[1] = 0;
            b49.Positions[1] = 0.6F;
            b49.Factors[2] = 1;
            b49.Positions[2] = 1;
            b2.Blend = b49;
            gr.FillPath(b2, p2);

            if (b.Style != FancyButtonStyle.Flat)
            {
                Rectangle BorderRect3 = Rect2;
                BorderRect3.Inflate(-2, -2);
                // The gloss highlight covers only the top quarter of the inner face and fades from
                // partly opaque white to fully transparent.
                BorderRect3.Height = BorderRect3.Height / 4;
                GraphicsPath p3 = CreateStartStopRectangle(BorderRect3);
                LinearGradientBrush b3 = new LinearGradientBrush(new Point(0, BorderRect3.Top),
                    new Point(0, BorderRect3.Bottom + 2), Color.FromArgb(160, Color.White), Color.FromArgb(0, Color.White));
                gr.FillPath(b3, p3);
            }

            if (b.State == ButtonState.Pressed)
            {
                GraphicsPath p4 = new GraphicsPath();
                Rectangle recgl = Rect2;
                // The ellipse is grown by a quarter of the size on each side so its fading rim
                // falls outside the button, and the centre is moved down to four fifths of the
                // height.
                recgl.Inflate(this.Width / 4, this.Height / 4);
                p4.AddEllipse(recgl);
                PathGradientBrush b4 = new PathGradientBrush(p4);
                b4.CenterColor = Color.FromArgb(160, col16);
                Color[] cols3 = { Color.FromArgb(0, col16) };
                b4.SurroundColors = cols3;
                b4.CenterPoint = new Point(this.Width / 2, (this.Height * 4) / 5);
                gr.FillPath(b4, p4);

                // A magenta copy of the outer shape is drawn and magenta is colour-keyed out, so
                // only the area outside the rounded shape is painted from this image.
                System.Drawing.Bitmap bmp_temp = new System.Drawing.Bitmap(bmp.Width, bmp.Height);
                Graphics g_temp = Graphics.FromImage((System.Drawing.Image)bmp_temp);
                GraphicsPath p5 = CreateRoundRectangle(Rect);
                Brush b5 = new SolidBrush(Color.Magenta);
                g_temp.FillPath(b5, p5);
                p5.Dispose();
                b1.Dispose();
                g_temp.Dispose();

                ImageAttributes imgAttr = new ImageAttributes();
                imgAttr.SetColorKey(Color.Magenta, Color.Magenta);

                gr.DrawImage(bmp_temp,
                        this.ClientRectangle,
                        0, 0, bmp_temp.Width, bmp_temp.Height,
                        GraphicsUnit.Pixel, imgAttr);
                imgAttr.Dispose();
                bmp_temp.Dispose();

            }
            gr.Dispose();
            // Pure black pixels become transparent, which includes any black chosen as a back or
            // fore colour.
            bmp.MakeTransparent(Color.Black);
            return (bmp);
        }
        /// <summary>
        /// Method is called to create a rectangle that contains graphics representing the path of a rounded rectangle.
        /// </summary>
        /// <param name="rectangle">Dimensions of the rectangle.</param>
        /// <returns></returns>
        protected GraphicsPath CreateRoundRectangle(Rectangle rectangle)
        {
            GraphicsPath path = new GraphicsPath();
            TopOfCurve(rectangle, path);
            BottomOfCurve(rectangle, path);
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Method is called to create a rectangle that contains graphics representing the path of a rounded edges top half of a rectangle.
        /// </summary>
        /// <param name="rectangle">Dimensions of the rectangle.</param>
        /// <returns></returns>
        protected GraphicsPath CreateTopHalfRoundedRectangle(Rectangle rectangle)
        {
            GraphicsPath path = new GraphicsPath();

            int x = rectangle.Left;
            int y = rectangle.Top;
            int w = rectangle.Width;
            int h = rectangle.Height;
            int r = CornerRadius;

            TopOfCurve(rectangle, path);
            // Closes the top half at half the height rounded up, matching the gradient end point
            // used for the top fill.
            path.AddLine(x + w, (int)(y + Math.Ceiling(h / 2F)), x, (int)(y + Math.Ceiling(h / 2F)));
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Method is called to draw a top half of a rectangle.
        /// </summary>
        /// <param name="rectangle">Dimensions of the rectangle.</param>
        /// <param name="path">Graphics path object to add instructions to</param>
        private void TopOfCurve(Rectangle rectangle, GraphicsPath path)
        {
            int x = rectangle.Left;
            int y = rectangle.Top;
            int w = rectangle.Width;
            int h = rectangle.Height;
            int r = CornerRadius;

            // AddArc takes the bounding box size, so r is the corner diameter; the default 6 gives
            // a 3 pixel curve radius.
            path.AddArc(x, y, r, r, 180F, 90F);
            path.AddArc(x + w - r, y, r, r, 270F, 90F);
        }
        /// <summary>
        /// Method is called to create a rectangle that contains graphics representing the path of a rounded edges bottom half of a rectangle.
        /// </summary>
        /// <param name="rectangle">Dimensions of the rectangle.</param>
        /// <returns></returns>
        protected GraphicsPath CreateBottomHalfRoundedRectangle(Rectangle rectangle)
        {
            GraphicsPath path = new GraphicsPath();

            int x = rectangle.Left;
            int y = rectangle.Top;
            int w = rectangle.Width;
            int h = rectangle.Height;
            int r = CornerRadius;

            BottomOfCurve(rectangle, path);
            // Closes the bottom half at half the height rounded down, so for an odd height both
            // halves share the middle row.
            path.AddLine(x, y + (h / 2), x + w, y + (h / 2));
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Method is called to draw a bottom half of a rectangle.
        /// </summary>
        /// <param name="rectangle">Dimensions of the rectangle.</param>
        /// <param name="path">Graphics path object to add instructions to</param>
        private void BottomOfCurve(Rectangle rectangle, GraphicsPath path)
        {
            int x = rectangle.Left;
            int y = rectangle.Top;
            int w = rectangle.Width;
            int h = rectangle.Height;
            int r = CornerRadius;

            path.AddArc(x + w - r, y + h - r, r, r, 0F, 90F);
            path.AddArc(x, y + h - r, r, r, 90F, 90F);
        }

        /// <summary>
        /// Method is called to draw a button-like rectangle for start/done buttons
        /// </summary>
        /// <param name="rectangle">Dimensions of the rectangle.</param>
        /// <returns></returns>
        private GraphicsPath CreateStartStopRectangle(Rectangle rectangle)
        {
            GraphicsPath path = new GraphicsPath();

            int x = rectangle.Left;
            int y = rectangle.Top;
            int w = rectangle.Width;
            int h = rectangle.Height;
            // Doubles the corner size for the gloss band, whose path is only the two top arcs
            // joined by closing the figure.
            int r = this.CornerRadius * 2;
            path.AddArc(x, y, r, r, 180F, 90F);
            path.AddArc(x + w - r, y, r, r, 270F, 90F);

            path.CloseFigure();
            return (path);
        }

        public int NumberOfSteps
        {
            get
            {
                return (this.m_NumberOfSteps);
            }
            set
            {
                this.m_NumberOfSteps = value;
            }
        }

        public double RoundedEdgePercent
        {
            get
            {
                return (this.m_RoundedEdgePercent);
            }
            set
            {
                this.m_RoundedEdgePercent = value;
            }
        }
        public double LightColorFactor
        {
            get
            {
                return (this.m_LightColorFactor);
            }
            set
            {
                this.m_LightColorFactor = value;
            }
        }
        public double DarkColorFactor
        {
            get
            {
                return (this.m_DarkColorFactor);
            }
            set
            {
                this.m_DarkColorFactor = value;
            }
        }

        public Image ButtonImage
        {
            get { return this._Image; }
            set { _Image = value; }
        }
       
        /// <summary>
        /// Corner radius of non-rounded rectangle drawing.
        /// </summary>
        public int CornerRadius
        {
            get
            {
                return m_cornerRadius;
            }
            set
            {
                // Repaints only on a real change; the radius is part of the cached bitmap's key.
                if (m_cornerRadius != value)
                {
                    m_cornerRadius = value;
                    this.Invalidate();
                }
            }
        }

        public bool DrawWhenDisabled
        {
            get
            {
                return m_drawWhenDisabled;
            }
            set
            {
                m_drawWhenDisabled = value;
            }
        }
        /// <summary>
        /// Drawing color of the entire button.
        /// </summary>
        public virtual Color BackColor
        {
            get
            {
                return m_backColor;
            }
            set
            {
                if (m_backColor != value)
                {
                    m_backColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets style of the button which determines the way it is displayed.
        /// </summary>
        public FancyButtonStyle Style
        {
            get
            {
                return m_Style;
            }
            set
            {
                m_Style = value;
            }
        }
        #region TransparentControl class

        public class TransparentControl : Control 
        {
            protected override void OnPaintBackground(PaintEventArgs pevent){}
            protected override void OnPaint(PaintEventArgs e) {}
        }
        #endregion
    }
}
