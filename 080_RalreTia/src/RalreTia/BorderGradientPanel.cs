/*
 * Windows Forms controls that paint themselves. BorderGradientPanel fills its client area with a
 * top-to-bottom gradient from StartColor to EndColor, clips the control's Region to a rounded
 * rectangle and strokes that outline with BorderColor. GradientButton builds on that paint,
 * reversing the gradient and shifting its text and image by two pixels while the left button is
 * held. BorderGradientRadioButtonBase repeats the gradient-and-outline painting for radio buttons
 * shown as buttons. ScrollArrowButton and CheckButton render stock ControlPaint glyphs.
 */
namespace RalreTia
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class BorderGradientPanel : System.Windows.Forms.Control
    {
        private System.ComponentModel.IContainer components = null;
        private Color borderColor = Color.Transparent;
        private System.Windows.Forms.Border3DStyle borderStyle = System.Windows.Forms.Border3DStyle.Sunken;
        private Color startColor = System.Drawing.SystemColors.Control;
        private Color endColor = System.Drawing.SystemColors.Control;
        public BorderGradientPanel()
        {
            // ResizeRedraw repaints the whole control on every resize, which the gradient and
            // rounded Region need because both are computed from the current size.
            // OptimizedDoubleBuffer keeps the fill-then-stroke sequence from flickering.
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
        }
        public Color EndColor
        {
            get { return endColor; }
            set
            {
                // Comparing before assigning means that setting an unchanged value causes no
                // Invalidate and so no repaint; the other appearance setters follow the same
                // pattern.
                if (endColor != value)
                {
                    endColor = value;
                    this.Invalidate();
                }
            }
        }
        public Color StartColor
        {
            get { return startColor; }
            set
            {
                if (startColor != value)
                {
                    startColor = value;
                    this.Invalidate();
                }
            }
        }
        public System.Windows.Forms.Border3DStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                if (borderStyle != value)
                {
                    borderStyle = value;
                    this.Invalidate();
                }
            }
        }
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Builds an outline whose four corners are cubic Beziers with both control points on the
        /// rectangle's true corner, and each corner size is given separately. For a rectangle at
        /// (0,0) sized 99×29 with 8 on every corner, the top edge runs from x=8 to x=91 and the
        /// right edge from y=8 to y=21. The figure is not explicitly closed; the last line ends at
        /// the start point of the first Bezier.
        /// </summary>
        private GraphicsPath RoundRect(RectangleF rc, float topLeft, float topRight, float bottomRight, float bottomLeft)
        {
            float left = rc.X;
            float top = rc.Y;
            var width = rc.Width;
            var height = rc.Height;
            var path = new GraphicsPath();

            path.AddBezier(left, top + topLeft, left, top, left + topLeft, top, left + topLeft, top);
            path.AddLine(left + topLeft, top, (left + width) - topRight, top);

            path.AddBezier((left + width) - topRight, top, (left + width), top, (left + width), top + topRight, (left + width), top + topRight);

            path.AddLine((left + width), top + topRight, (left + width), (top + height) - bottomRight);
            path.AddBezier((left + width), (top + height) - bottomRight, (left + width), (top + height), (left + width) - bottomRight,
                (top + height), (left + width) - bottomRight, (top + height));

            path.AddLine((left + width) - bottomRight, (top + height), left + bottomLeft, (top + height));
            path.AddBezier(left + bottomLeft, (top + height), left, (top + height), left, (top + height) - bottomLeft, left, (top + height) - bottomLeft);
            path.AddLine(left, (top + height) - bottomLeft, left, top + topLeft);

            return path;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // The gradient runs from y=0 to the control's height, so the colours blend vertically
            // whatever the width.
            var brush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), this.startColor, this.endColor);

            e.Graphics.FillRectangle(brush, this.ClientRectangle);

            const float radius = 8f;
            // Shrinking width and height by one keeps the right and bottom edges of the path
            // inside the client area, so the stroke along those edges stays visible.
            Rectangle newClientRectangle = this.ClientRectangle;
            newClientRectangle.Width = newClientRectangle.Width - 1;
            newClientRectangle.Height = newClientRectangle.Height - 1;

            using (System.Drawing.Drawing2D.GraphicsPath path = this.RoundRect(newClientRectangle, radius, radius, radius, radius))
            {
                // The Region is replaced on every paint, so both drawing and mouse hit-testing
                // follow the rounded shape at the current size.
                this.Region = new Region(path);
                using (Pen pen = new Pen(BorderColor, 2))
                {
                    e.Graphics.DrawPath(pen, path);
                }
            }
            brush.Dispose();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

    /// <summary>
    /// A BorderGradientPanel that acts as a push button. Its pressed look comes from SetColors
    /// swapping StartColor and EndColor, and OnPaint draws the text and optional image on top of
    /// the inherited gradient. StartColorBtn and EndColorBtn hold the resting colours, and these
    /// are captured from StartColor and EndColor on the first paint.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class GradientButton : BorderGradientPanel
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// True only between a left-button press and its release; both SetColors and OnPaint read
        /// it.
        /// </summary>
        private bool isMouseDown = false;
        public Color StartColorBtn;
        public Color EndColorBtn;
        public bool UseVisualStyleBackColor;
        private Image image = null;
        private System.Windows.Forms.TextImageRelation textImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
        private Color actualBackColor = Color.Transparent;
        public GradientButton()
        {
            this.SetColors();
            this.InitializeComponent2();
            // With StandardDoubleClick off, a quick second press is reported as another Click
            // rather than as a DoubleClick.
            SetStyle(System.Windows.Forms.ControlStyles.StandardDoubleClick, false);
            // Changing the text triggers a repaint because the text is drawn only by this class's
            // OnPaint.
            this.TextChanged += new System.EventHandler(this.GradientButton_TextChanged);
        }

        private void GradientButton_TextChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        private bool firstTime = true;

        /// <summary>
        /// When pressed, the gradient is reversed so that EndColorBtn is at the top, and the border
        /// style is Sunken. When released, the resting order returns with Raised. Each assignment
        /// goes through the base setters, which invalidate only when the value differs.
        /// </summary>
        private void SetColors()
        {
            if (this.isMouseDown)
            {
                this.StartColor = this.EndColorBtn;
                this.EndColor = this.StartColorBtn;
                this.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            }
            else
            {
                this.StartColor = this.StartColorBtn;
                this.EndColor = this.EndColorBtn;
                this.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            }
        }
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button changes the pressed state; other buttons go straight to the
            // base handler.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.isMouseDown = true;
                this.SetColors();
                // Update repaints the invalidated area immediately, so the pressed look appears
                // before the base handler raises MouseDown to subscribers.
                this.Update();
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.isMouseDown = false;
                this.SetColors();
                this.Update();
            }
            base.OnMouseUp(e);
        }

        [System.ComponentModel.Category("Appearance")]
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                Invalidate();
            }
        }
        [System.ComponentModel.Category("Appearance")]
        public System.Windows.Forms.TextImageRelation TextImageRelation
        {
            get
            {
                return textImageRelation;
            }
            set
            {
                textImageRelation = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Builds one closed rectangle figure in which each corner is either a quarter-circle arc
        /// of the given radius or a square corner made of two short lines, and straight edges join
        /// the corners. For x=0, y=0, width 100, height 40 and radius 5, each arc box is 10×10, the
        /// top-right box starts at x=90 and the bottom-right box at (90,30).
        /// </summary>
        public GraphicsPath CreatePath(float x, float y,
            float width, float height, float radius,
            bool RoundTopLeft, bool RoundTopRight,
            bool RoundBottomRight, bool RoundBottomLeft)
        {
            float xw = x + width;
            float yh = y + height;
            float xwr = xw - radius;
            float ybr = yh - radius;
            float xr = x + radius;
            float yr = y + radius;
            float r2 = radius * 2;
            float xwr2 = xw - r2;
            float ybr2 = yh - r2;

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();

            if (RoundTopLeft)
                path.AddArc(x, y, r2, r2, 180, 90);
            else
            {
                path.AddLine(x, yr, x, y);
                path.AddLine(x, y, xr, y);
            }

            path.AddLine(xr, y, xwr, y);

            if (RoundTopRight)
                path.AddArc(xwr2, y, r2, r2, 270, 90);
            else
            {
                path.AddLine(xwr, y, xw, y);
                path.AddLine(xw, y, xw, yr);
            }

            path.AddLine(xw, yr, xw, ybr);

            if (RoundBottomRight)
                path.AddArc(xwr2, ybr2, r2, r2, 0, 90);
            else
            {
                path.AddLine(xw, ybr, xw, yh);
                path.AddLine(xw, yh, xwr, yh);
            }

            path.AddLine(xwr, yh, xr, yh);

            if (RoundBottomLeft)
                path.AddArc(x, ybr2, r2, r2, 90, 90);
            else
            {
                path.AddLine(xr, yh, x, yh);
                path.AddLine(x, yh, x, ybr);
            }

            path.AddLine(x, ybr, x, yr);
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Hidden from the designer's property grid; the getter and setter pass straight through to
        /// the base control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        public Color ActualBackColor
        {
            get { return actualBackColor; }
            set { actualBackColor = value; }
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // A disabled button draws its text in gray whatever its ForeColor.
            Color textColor = this.ForeColor;
            if (!this.Enabled)
            {
                textColor = Color.Gray;
            }
            System.Drawing.Brush brush = new SolidBrush(textColor);
            SizeF textSize = pe.Graphics.MeasureString(this.Text, this.Font);
            // Centring subtracts Margin.Top on both axes before halving. For example, with Width
            // 100, text width 40 and Margin.Top 3, x is (100 − 40 − 3) / 2 = 28.5.
            PointF centeredTextPosition = new PointF((this.Width - textSize.Width - this.Margin.Top) / 2,
                (this.Height - textSize.Height - this.Margin.Top) / 2);
            PointF imagePosition = new PointF();
            PointF textPosition = centeredTextPosition;
            float y;
            float imageY;
            float x;
            // With an image, image and text are centred horizontally as one group, and each is
            // centred vertically on its own height. For example, Width 100, an image 16 wide, text
            // 40 wide and Margin.Left 3 give x = (100 − 56 − 3) / 2 = 20.5.
            if (this.Image != null)
            {
                imageY = (this.Height - this.Image.Size.Height - Margin.Top) / 2;
                y = (this.Height - textSize.Height - this.Margin.Top) / 2;
                x = (this.Width - (this.Image.Size.Width + textSize.Width) - this.Margin.Left) / 2;
                // Only ImageBeforeText and TextBeforeImage get a layout here. For any other
                // relation the image stays at (0,0) and the text keeps its centred position.
                switch (TextImageRelation)
                {
                    case System.Windows.Forms.TextImageRelation.ImageBeforeText:
                        {
                            imagePosition = new PointF(x, imageY);
                            // The text starts where the image ends; in the example above that is
                            // 20.5 + 16 = 36.5.
                            textPosition = new PointF((x + this.Image.Size.Width), y);
                            break;
                        }
                    case System.Windows.Forms.TextImageRelation.TextBeforeImage:
                        {
                            imagePosition = new PointF(x + textSize.Width, imageY);
                            textPosition = new PointF(x, y);
                            break;
                        }
                }
            }
            // While the button is pressed, text and image move two pixels right and down so the
            // face looks pushed in.
            if (this.isMouseDown)
            {
                imagePosition.X += 2;
                imagePosition.Y += 2;
                textPosition.X += 2;
                textPosition.Y += 2;
            }
            // The image is drawn at its own pixel size before the text, so any overlapping text
            // stays on top.
            if (this.Image != null) { pe.Graphics.DrawImage(this.Image, imagePosition.X, imagePosition.Y, this.Image.Width, this.Image.Height); }
            pe.Graphics.DrawString(this.Text, this.Font, brush, textPosition);
            brush.Dispose();

            // On the first paint only, the current StartColor and EndColor are saved as the
            // resting colours that SetColors swaps between on press and release.
            if (firstTime)
            {
                firstTime = false;
                StartColorBtn = this.StartColor;
                EndColorBtn = this.EndColor;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the container that Dispose later releases; the constructor calls it.
        /// </summary>
        private void InitializeComponent2()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

    /// <summary>
    /// Draws a stock scroll arrow over the client rectangle, pointing the way ButtonType selects;
    /// the buttonState passed in decides the pushed, flat or inactive look.
    /// </summary>
    public class ScrollArrowButton : RalreTia.ControlPart
    {
        private System.Windows.Forms.ScrollButton scrollButton = System.Windows.Forms.ScrollButton.Up;
        protected override void RenderControl(Graphics g, System.Windows.Forms.ButtonState buttonState,
                                              System.Windows.Forms.CheckState checkState)
        {
            System.Windows.Forms.ControlPaint.DrawScrollButton(g, ClientRectangle, scrollButton, buttonState);
        }
        public System.Windows.Forms.ScrollButton ButtonType
        {
            get { return scrollButton; }
            set
            {
                if (scrollButton != value)
                {
                    scrollButton = value;
                    this.Invalidate();
                }
            }
        }
        public ScrollArrowButton()
        {
        }
    }

    public class CheckButton : RalreTia.ControlPart
    {
        /// <summary>
        /// CheckState is mapped onto ButtonState flags. Checked becomes ButtonState.Checked,
        /// Indeterminate becomes ButtonState.All (the checked, flat, inactive and pushed flags
        /// together), and Unchecked keeps the incoming buttonState.
        /// </summary>
        protected override void RenderControl(Graphics g, System.Windows.Forms.ButtonState buttonState,
                                              System.Windows.Forms.CheckState checkState)
        {
            System.Windows.Forms.ButtonState checkButtonState = buttonState;
            switch (checkState)
            {
                case System.Windows.Forms.CheckState.Checked:
                    checkButtonState = System.Windows.Forms.ButtonState.Checked;
                    break;
                case System.Windows.Forms.CheckState.Indeterminate:
                    checkButtonState = System.Windows.Forms.ButtonState.All;
                    break;
            }
            System.Windows.Forms.ControlPaint.DrawCheckBox(g, ClientRectangle, checkButtonState);
        }
        public CheckButton()
        {
        }
    }

    /// <summary>
    /// A RadioButton that, when its Appearance is Button, paints the same way as
    /// BorderGradientPanel: a background colour, a vertical gradient, a rounded Region and an
    /// outline. The gradient is reversed while Checked, so a selected button shows EndColor at the
    /// top.
    /// </summary>
    public class BorderGradientRadioButtonBase : System.Windows.Forms.RadioButton
    {
        private System.ComponentModel.IContainer components = null;
        private Color borderColor = System.Drawing.Color.Transparent;
        private Color startColor = System.Drawing.SystemColors.Control;
        private Color endColor = System.Drawing.SystemColors.Control;
        private Image checkedImage = null;
        private Image uncheckedImage = null;
        public BorderGradientRadioButtonBase()
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
        }
        public Color EndColor
        {
            get { return endColor; }
            set
            {
                if (endColor != value)
                {
                    endColor = value;
                    this.Invalidate();
                }
            }
        }
        public Color StartColor
        {
            get { return startColor; }
            set
            {
                if (startColor != value)
                {
                    startColor = value;
                    this.Invalidate();
                }
            }
        }
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    this.Invalidate();
                }
            }
        }

        public Image CheckedImage
        {
            get { return checkedImage; }
            set
            {
                    checkedImage = value;
                    this.Invalidate();
            }
        }

        public Image UncheckedImage
        {
            get { return uncheckedImage; }
            set
            {
                    uncheckedImage = value;
                    this.Invalidate();
            }
        }

        private GraphicsPath RoundRect(RectangleF rc, float topLeft, float topRight, float bottomRight, float bottomLeft)
        {
            float left = rc.X;
            float top = rc.Y;
            var width = rc.Width;
            var height = rc.Height;
            var path = new GraphicsPath();

            path.AddBezier(left, top + topLeft, left, top, left + topLeft, top, left + topLeft, top);
            path.AddLine(left + topLeft, top, (left + width) - topRight, top);

            path.AddBezier((left + width) - topRight, top, (left + width), top, (left + width), top + topRight, (left + width), top + topRight);

            path.AddLine((left + width), top + topRight, (left + width), (top + height) - bottomRight);
            path.AddBezier((left + width), (top + height) - bottomRight, (left + width), (top + height), (left + width) - bottomRight,
                (top + height), (left + width) - bottomRight, (top + height));

            path.AddLine((left + width) - bottomRight, (top + height), left + bottomLeft, (top + height));
            path.AddBezier(left + bottomLeft, (top + height), left, (top + height), left, (top + height) - bottomLeft, left, (top + height) - bottomLeft);
            path.AddLine(left, (top + height) - bottomLeft, left, top + topLeft);

            return path;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Any other appearance keeps the standard radio-button rendering and skips all the
            // custom painting.
            if (this.Appearance != System.Windows.Forms.Appearance.Button)
            {
                base.OnPaint(e);
                return;
            }

            base.OnPaint(e);
            using (Brush b = new SolidBrush(BackColor))
            {
                // The invalidated area is painted with BackColor before the gradient goes over the
                // client rectangle.
                e.Graphics.FillRectangle(b, e.ClipRectangle);
            }

            LinearGradientBrush brush;
            if (this.Checked)
            {
                brush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), this.endColor, this.startColor);
            }
            else
            {
                brush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), this.startColor, this.endColor);
            }
            
            e.Graphics.FillRectangle(brush, this.ClientRectangle);

            const float radius = 8f;
            Rectangle newClientRectangle = this.ClientRectangle;
            newClientRectangle.Width = newClientRectangle.Width - 1;
            newClientRectangle.Height = newClientRectangle.Height - 1;

            // This is the same 8-pixel rounded outline as in BorderGradientPanel. It becomes the
            // control's Region and is stroked with a 2-pixel BorderColor pen.
            using (System.Drawing.Drawing2D.GraphicsPath path = this.RoundRect(newClientRectangle, radius, radius, radius, radius))
            {
                this.Region = new Region(path);
                using (Pen pen = new Pen(BorderColor, 2))
                {
                    e.Graphics.DrawPath(pen, path);
                }
            }
            brush.Dispose();

        }

        /// <summary>
        /// The container is disposed only on the Dispose() path, not from a finalizer, and then
        /// RadioButton's own cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
