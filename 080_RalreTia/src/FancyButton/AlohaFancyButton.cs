/*
 * Draws a Windows Forms button whose background is a bitmap built from its size, colour, state and
 * style settings, and painted text, images and an optional selection arrow on top of it. The
 * background bitmaps are kept in a dictionary that every instance shares. OnPaint asks
 * GetBackgroundBitmap for the background. That method builds a BmpKey through GetKey and calls
 * CreateBackgroundBitmap only when that key is not cached yet; CreateBackgroundBitmap picks a
 * rounded-gradient, shadow-rendered or diagonal-gradient drawing by style. DrawForeground then
 * lays out the text, an optional top line, Image and ButtonImage, or hands off to an auto-wrap
 * path that shrinks the font until the text fits. The mouse handlers maintain the pressed flag,
 * whose setter repaints, and CornerRadius and BackColor also repaint when they change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using EgiDefaults;
using GraphicsHelpers;
using ShadowEffects;

namespace FancyButton
{
    /// <summary>
    /// Implements IFancyButtonDisplay; Init sets the base control's back colour to transparent,
    /// while the class's own BackColor property, which hides the inherited one, is the colour the
    /// cached backgrounds are drawn from.
    /// </summary>
    public class AlohaFancyButton : Button, IFancyButtonDisplay
    {
        /// <summary>
        /// Only chooses the font in Init: KeyboardValue gives 18 pt bold Arial and KeyboardFunction
        /// gives 20 pt.
        /// </summary>
        public enum ButtonStyle : int
        {
            KeyboardValue,
            KeyboardFunction
        }

        /// <summary>
        /// Visual state stored in each cache key; GetKey picks Disabled first, then Pressed, then
        /// Focused, else NotFocused.
        /// </summary>
        public enum ButtonState
        {
            Focused,
            NotFocused,
            Pressed,
            Disabled
        }

        /// <summary>
        /// Sets the same drawing defaults as the other constructor, tries to load the shared arrow
        /// image, then initialises the button as KeyboardValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AlohaFancyButton() : base()
        {
            NumberOfSteps = 1;
            RoundedEdgePercent = 20.0;
            LightColorFactor = 0.75;
            DarkColorFactor = 0.25;
            CornerRadius = 10;
            DrawWhenDisabled = true;
            // The arrow image is static, so it is loaded from the embedded resource only while it
            // is still null. A missing resource makes the Bitmap constructor throw inside the try;
            // the exception is swallowed, the field stays null, the next parameterless
            // construction tries again, and meanwhile no arrow is drawn.
            if (_arrowImage == null)
            {
                try
                {
                    Assembly _assembly = Assembly.GetExecutingAssembly();
                    Stream ArrowStream = _assembly.GetManifestResourceStream("RalreTia.Res.GreenArrow.png");
                    _arrowImage = new Bitmap(ArrowStream);
                }
                catch
                {
                }
            }

            ButtonStyle bStyle = ButtonStyle.KeyboardValue;

            this.Init(bStyle);

            IndicateSelectedButton = false;
        }

      
        /// <summary>
        /// Unlike the parameterless constructor, this one does not load the arrow image, so the
        /// arrow appears only after some parameterless construction has loaded it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AlohaFancyButton(ButtonStyle bStyle) :base()
        {
            NumberOfSteps = 1;
            RoundedEdgePercent = 20.0;
            LightColorFactor = 0.75;
            DarkColorFactor = 0.25;
            CornerRadius = 10;
            DrawWhenDisabled = true;
            this.Init(bStyle);

            IndicateSelectedButton = false;
        }

        /// <summary>
        /// Can be called again; each call replaces the font and adds another EnabledChanged
        /// subscription, which repeats the same idempotent region reset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(ButtonStyle bStyle)
        {
            TextColorDisabled = Color.Gray;
            DoubleBuffered = true;          
            // SupportsTransparentBackColor has to be set before base.BackColor becomes
            // Color.Transparent below, because Windows Forms rejects a transparent back colour on
            // a control without that style; Opaque is turned off so the area outside the drawn
            // shape is not filled as a solid block.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);           
            SetStyle(ControlStyles.Opaque, false);

            // Any other style value keeps the inherited font.
            if (bStyle == ButtonStyle.KeyboardValue)
                Font = new Font("Arial", 18, FontStyle.Bold, GraphicsUnit.Point, 0);
            else if (bStyle == ButtonStyle.KeyboardFunction)
                Font = new Font("Arial", 20, FontStyle.Bold, GraphicsUnit.Point, 0);

            // Sets the base control's colour only; the class's own BackColor keeps its separate
            // field, which holds the empty colour until something assigns it.
            base.BackColor = Color.Transparent;
            EnabledChanged += OnEnabledChanged;
        }

        /// <summary>
        /// Restores the full shape as soon as the button will be drawn again, so this does not
        /// depend on a paint pass reaching a control that has been clipped to a zero-size region.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            if (DrawWhenDisabled || Enabled)
                Region = null;
        }

        /// <summary>
        /// When disabled buttons are not drawn, a zero-size Region leaves nothing visible or
        /// clickable and painting stops there; otherwise the region is cleared and the background
        /// and foreground are drawn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs p)
        {
            if (!DrawWhenDisabled && !Enabled)
            {
                if (this.Region == null)
                    this.Region = new Region(new Rectangle(0, 0, 0, 0));

                return;
            }

            //the region needs options to be reset
            Region = null;

            // The bitmap comes from the shared cache and is not disposed here, because other
            // buttons may draw the same instance.
            Graphics gr = p.Graphics;
            Bitmap bmp = GetBackgroundBitmap(gr);

            PaintHelpers.DrawImageTopLeft(bmp, gr, ClientRectangle);
            // DrawForeground is virtual, so a subclass can replace the text and image layer while
            // keeping the cached background.
            DrawForeground(p);
        }

        /// <summary>
        /// A click raised without a preceding mouse-up, such as from the keyboard, still releases
        /// the pressed look before Click handlers run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnClick(EventArgs e)
        {
            IsPressed = false;
            base.OnClick(e);
        }

        /// <summary>
        /// _mouseDown records that a press started on this button, so OnMouseMove tracks the
        /// pointer only during that press.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseDown = true;
            IsPressed = true;
            base.OnMouseDown(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_mouseDown)
            {
                // Dragging out of the client area while the button is held drops the pressed look,
                // and moving back in restores it.
                IsPressed = ClientRectangle.Contains(e.X, e.Y);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Clears both flags before the base handler, which raises Click for a release over the
        /// button, so OnClick then finds IsPressed already false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseDown = false;
            IsPressed = false;
            base.OnMouseUp(e);
        }

        private bool _mouseDown = false;

        /// <summary>
        /// Backing field for IsPressed, whose setter repaints only when the value actually changes.
        /// </summary>
        private bool _isPressed;

        /// <summary>
        /// Replaces ForeColor for all text while the button is disabled; Init sets it to gray.
        /// </summary>
        public Color TextColorDisabled { get; set; }

        /// <summary>
        /// Only AutoWrap changes the drawing; every other value, including the aliases equal to
        /// Default, takes the standard layout in DrawForeground.
        /// </summary>
        public DrawForegroundModeEnum DrawForegroundMode { get; set; }

        /// <summary>
        /// When non-empty, DrawForeground draws this line above the vertical centre and Text below
        /// it.
        /// </summary>
        public string TextTop { get; set; }

        /// <summary>
        /// ForeColor, Aloha, Static and WhenEnabled have the same number as Default, so they
        /// compare equal to it and to each other.
        /// </summary>
        public enum DrawForegroundModeEnum
        {
            Default,
            AutoWrap,
            DrawForegroundOnEntireButton,
            Always,
            Centered,
            IfSelected,
            ForeColor = Default, Aloha = Default, Static = Default, WhenEnabled = Default
        }

        /// <summary>
        /// Splits Text at the two-character sequence backslash followed by n, draws the pieces as
        /// centred lines, and shrinks the font one point at a time until the block fits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawForeground_AutoWrap(PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            var oldSmoothingMode = gr.SmoothingMode;
            gr.SmoothingMode = SmoothingMode.AntiAlias;

            Color c = ForeColor;
            if (!Enabled)
                c = TextColorDisabled;
            Font f = Font;

            var baseString = Text;

            var fullString = string.Empty;
            // RemoveEmptyEntries drops empty pieces, so doubled separators add no blank lines, and
            // a Text made only of separators yields no lines at all.
            var lines = baseString.Split(new[] { "\\n" }, StringSplitOptions.RemoveEmptyEntries);
            // wLine becomes the piece that measures widest in the starting font, and it drives the
            // width test of the shrink loop.
            var wLine = lines.Length > 0 ? lines[0] : string.Empty;
            foreach (var line in lines)
            {
                if (gr.MeasureString(line, f).Width > gr.MeasureString(wLine, f).Width)
                    wLine = line;
                // Each piece is followed by a line break, so fullString ends with one whenever any
                // piece exists.
                fullString += line + Environment.NewLine;
            }

            // With no pieces, fullString is empty and the original Text is measured and drawn
            // instead.
            var measureString = string.IsNullOrEmpty(fullString) ? baseString : fullString;
            // Measured with the control width as the wrap width, so a line that is too long counts
            // as wrapped when the height is measured.
            float height = gr.MeasureString(measureString, f, Width).Height;

            // Shrinks while the block is taller than the height less an 8-pixel allowance, or
            // while the widest line is wider than the control, but never below 1 point. Example:
            // with Height 60 the limit is 52, so a block measuring 66 at 18 pt steps down to 17,
            // 16 and so on until it measures 52 or less.
            while ((height > Height - 8 || (gr.MeasureString(wLine, f).Width > Width)) && f.Size > 1)
            {
                // Each step uses the control font's family, the previous size minus one and the
                // current style.
                f = new Font(Font.FontFamily,
                        f.Size - 1, f.Style);

                height = gr.MeasureString(measureString, f, Width).Height;
            }
            var strSize = gr.MeasureString(baseString, f);

            // Both branches below centre the text horizontally and vertically in the whole
            // control.
            var layoutRectangle = new RectangleF(0, 0,
                            Width, Height);

            // Nothing is drawn when Text is empty.
            if (string.IsNullOrEmpty(fullString))
            {
                if (Text != null && Text.Length > 0)
                {
                    using (Brush textBrush = new SolidBrush(c))
                    {
                        var strPoint = new StringFormat();
                        strPoint.Alignment = StringAlignment.Center;
                        strPoint.LineAlignment = StringAlignment.Center;
                        gr.DrawString(baseString, f, textBrush, layoutRectangle, strPoint);
                    }
                }
            }
            else
            {
                using (Brush textBrush = new SolidBrush(c))
                {
                    var strPoint = new StringFormat();
                    strPoint.Alignment = StringAlignment.Center;
                    strPoint.LineAlignment = StringAlignment.Center;
                    gr.DrawString(fullString, f, textBrush, layoutRectangle, strPoint);
                }
            }

            // Puts back the smoothing mode that was current when this method was entered.
            gr.SmoothingMode = oldSmoothingMode;
        }
       
       
        /// <summary>
        /// Shared by all instances; drawn at the middle left of a focused button when
        /// IndicateSelectedButton is set.
        /// </summary>
        static Image  _arrowImage = null;

        /// <summary>
        /// Draws, in this order, ButtonImage centred, the selection arrow, an optional two-row
        /// TextTop layout, then Image and Text positioned by TextImageRelation. The background must
        /// already be drawn, because these layers go on top of it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void DrawForeground(PaintEventArgs pevent)
        {
            Graphics gr = pevent.Graphics;
            var oldSmoothingMode = gr.SmoothingMode;
            gr.SmoothingMode = SmoothingMode.AntiAlias;

            // The auto-wrap path draws only the wrapped text, so ButtonImage, the arrow, TextTop
            // and Image are all skipped in that mode.
            if (DrawForegroundMode == DrawForegroundModeEnum.AutoWrap)
            {
                DrawForeground_AutoWrap(pevent);
                return;
            }

            if (ButtonImage != null)
                PaintHelpers.
                DrawImageAligned(ButtonImage, gr, ClientRectangle, ContentAlignment.MiddleCenter);
            // Focused here is the control's input focus, not the Focused value of ButtonState.
            if (IndicateSelectedButton && Focused && _arrowImage != null)
                PaintHelpers.
                DrawImageAligned(_arrowImage, gr, ClientRectangle, ContentAlignment.MiddleLeft);
            
            // The disabled colour replaces ForeColor for every text draw in this method.
            Color c = ForeColor;
            if (!Enabled)
                c = TextColorDisabled;

          
            string text = Text;
        
            // With mnemonics on, a doubled ampersand is shown as one; a single ampersand is kept
            // as a visible character.
            if (UseMnemonic)
                text = (Text ?? string.Empty).Replace("&&", "&");

            // Measured with the mnemonic-adjusted string; this size centres the text and also sets
            // the Image layout below.
            SizeF strSize = gr.MeasureString(text, Font);

            PointF strPoint;

            if (string.IsNullOrEmpty(TextTop))
            {
                // Centred in the client area. Example: Width 120, Height 40 and a text of 50 by 20
                // pixels start at (35, 10).
                strPoint = new PointF((Width - strSize.Width) / 2, (Height - strSize.Height) / 2);
            }
            else
            {
                SizeF strSizeTop = gr.MeasureString(TextTop, Font);

                // The taller of the two rows, truncated to whole pixels, so TextTop ends at the
                // vertical centre.
                int height = Math.Max((int)strSize.Height, (int)strSizeTop.Height);

                // Height / 2 is integer division, so an odd height such as 45 puts the dividing
                // line at 22.
                strPoint = new PointF((Width - strSizeTop.Width) / 2, (Height / 2) - height);
                using (Brush textBrush = new SolidBrush(c))
                {
                    gr.DrawString(TextTop, Font, textBrush, strPoint);

                    // The lower row measures and draws Text itself, not the mnemonic-adjusted
                    // string.
                    strSizeTop = gr.MeasureString(Text, Font);
                    strPoint = new PointF((Width - strSizeTop.Width) / 2, (Height / 2));
                 
                    gr.DrawString(Text, Font, textBrush, strPoint);
                }
               
            }

            // Stays at (0, 0) unless TextImageRelation is ImageBeforeText or TextBeforeImage.
            PointF ImgPoint = new PointF();

            if (Image != null)
            {
                // imgY is computed in integers and then converted, so a half-pixel remainder is
                // dropped, while txtY keeps the fraction.
                float imgY = (Height - Image.Size.Height) / 2;
                float txtY = (Height - strSize.Height) / 2;
                // Centres image, text and the left margin as one row, but the text starts right
                // after the image with no gap. Example: Width 200, an image 32 wide, a text 100
                // wide and Margin.Left 3 give (200 - 135) / 2 = 32.5.
                float xMargin = (Width - (Image.Size.Width + strSize.Width + Margin.Left)) / 2;
                // Any other relation leaves the image at the top-left corner and the text at its
                // centred position.
                switch (TextImageRelation)
                {
                    case TextImageRelation.ImageBeforeText:

                        ImgPoint = new PointF(xMargin, imgY);
                        strPoint = new PointF(xMargin + Image.Size.Width, txtY);
                        break;
                    case TextImageRelation.TextBeforeImage:

                        ImgPoint = new PointF(xMargin + strSize.Width, imgY);
                        strPoint = new PointF(xMargin, txtY);
                        break;
                }
            }

            // The image is drawn at its own pixel size, unscaled.
            if (Image != null)
                gr.DrawImage(Image, ImgPoint.X, ImgPoint.Y, Image.Width, Image.Height);

            // Text is what gets checked, but the string drawn is the mnemonic-adjusted copy.
            if (Text != null && Text.Length > 0)
            {
                using (Brush textBrush = new SolidBrush(c))
                    gr.DrawString(text, Font, textBrush, strPoint);
            }

            gr.SmoothingMode = oldSmoothingMode;
        }

        /// <summary>
        /// The first button with a new key pays the drawing cost; later paints of any button with
        /// an equal key reuse the same bitmap, so callers must neither dispose it nor draw into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual Bitmap GetBackgroundBitmap(Graphics gr)
        {
            BmpKey key = GetKey();
            Bitmap bmp;
            // The bitmap is cached under the key, which holds everything the drawing reads (size,
            // colour, state, style, CornerRadius, RoundedEdgePercent, the light and dark factors,
            // NumberOfSteps, IndicateSelectedButton).
            Bitmaps.TryGetValue(key, out bmp);
            if (bmp != null)
                return bmp;

            bmp = CreateBackgroundBitmap(key);
            // Uses indexer assignment rather than Add, so an entry already present under an equal
            // key is overwritten instead of throwing.
            Bitmaps[key] = bmp;
            return bmp;
        }

        /// <summary>
        /// Captures everything the background drawing reads; BackColor here is the class's own
        /// property, not the transparent base colour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual BmpKey GetKey()
        {
            ButtonState state;
            if (!Enabled)
                state = ButtonState.Disabled;
            else if (IsPressed)
                state = ButtonState.Pressed;
            else if (Focused)
                state = ButtonState.Focused;
            else
                state = ButtonState.NotFocused;
            // Tuple compares its six items by value, so separate buttons with equal settings share
            // one cache entry even though each call creates a new tuple.
            BmpKey key = new BmpKey(Width, Height, BackColor, state, Style) { Settings = Tuple.Create(CornerRadius, NumberOfSteps, RoundedEdgePercent, LightColorFactor, DarkColorFactor, IndicateSelectedButton) };
            return key;
        }

        /// <summary>
        /// Converts RGB to a hue in degrees from 0 to 360 and to saturation and lightness from 0 to
        /// 1, ignoring alpha. Example: pure red gives max 1, min 0 and L 0.5, then S = 1 / (2 - 1 -
        /// 0) = 1; red is the maximum, so H = h_ - _h = 0.6667 - 0.6667 = 0, which is hue 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetHSLFromColor(Color color, ref double hue, ref double sat, ref double lum)
        {
            float H, S, L;
            float r = color.R / 255.0f;
            float g = color.G / 255.0f;
            float b = color.B / 255.0f;
            float min = Math.Min(r, g);
            min = Math.Min(min, b);
            float max = Math.Max(r, g);
            max = Math.Max(max, b);
            float delta = max - min;
            L = (max + min) / 2;

            // Greys, with all channels equal, have no hue or saturation; returning here also
            // avoids dividing by a delta of zero below.
            if (delta == 0)
            {
                hue = 0;
                sat = 0;
                lum = L;
                return;
            }

            // The saturation denominator depends on which half of the lightness range the colour
            // falls in, which keeps S between 0 and 1.
            if (L < 0.5f)
                S = delta / (max + min);
            else
                S = delta / (2 - max - min);

            // Each term measures one channel's distance from the maximum, scaled to a sixth of the
            // hue circle.
            float h = ((max - r) / 6 + delta / 2) / delta;
            float _h = ((max - g) / 6 + delta / 2) / delta;
            float h_ = ((max - b) / 6 + delta / 2) / delta;

            if (r == max)
                H = h_ - _h;
            else if (g == max)
                H = 1.0f / 3 + h - h_;
            else
                H = 2.0f / 3 + _h - h;

            // Wraps H into 0..1 before it is scaled to degrees.
            if (H < 0)
                H += 1;
            if (H > 1)
                H -= 1;

            hue = H * 360;
            sat = S;
            lum = L;
        }

        /// <summary>
        /// l is used as the brightness value v, and p, q and t are the six-sector hue, saturation
        /// and value formulas, where v is the largest channel; CreateDefaultButtonBitmap converts
        /// its lightness and saturation into this form before calling. Example: (240, 0.749, 1.0)
        /// gives sector 4 with fraction 0 and p = t = 0.251, which is RGB (64, 64, 255).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Color GetColorFromHSL(double h, double s, double l)
        {
            double r = 0, g = 0, b = 0;
            double v = l;

            // Zero saturation means grey, with every channel equal to v.
            if (s == 0)
            {
                r = v;
                g = v;
                b = v;
            }
            else
            {
                double hPrime = h / 60;
                // The sector picks which channel is largest, which is smallest and which ramps.
                // Only hues from 0 up to but not including 360 land in cases 0 to 5; any other
                // sector leaves all channels at 0.
                int sector = (int)Math.Floor(hPrime);
                double fraction = hPrime - sector;
                double p = v * (1.0 - s);
                double q = v * (1.0 - s * fraction);
                double t = v * (1.0 - s * (1.0 - fraction));

                switch (sector)
                {
                    case 0:
                        r = v;
                        g = t;
                        b = p;
                        break;
                    case 1:
                        r = q;
                        g = v;
                        b = p;
                        break;
                    case 2:
                        r = p;
                        g = v;
                        b = t;
                        break;
                    case 3:
                        r = p;
                        g = q;
                        b = v;
                        break;
                    case 4:
                        r = t;
                        g = p;
                        b = v;
                        break;
                    case 5:
                        r = v;
                        g = p;
                        b = q;
                        break;
                }
            }

            // Channels are rounded to the nearest whole value from 0 to 255, and the resulting
            // colour is opaque.
            int R = (int)Math.Round((r) * 255);
            int G = (int)Math.Round((g) * 255);
            int B = (int)Math.Round((b) * 255);

            return Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// Scales each channel by factor, truncating and capping at 255, and drops alpha so the
        /// result is opaque. Example: (200, 100, 50) at 1.2 gives (240, 120, 60) and at 0.8 gives
        /// (160, 80, 40); a channel of 220 at 1.2 would be 264 and is capped to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Color BrightenColor(Color color, float factor)
        {
            int R = (int)(color.R * factor);
            int G = (int)(color.G * factor);
            int B = (int)(color.B * factor);

            R = Math.Min(255, R);
            G = Math.Min(255, G);
            B = Math.Min(255, B);

            return Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// Rounded and AlohaRounded (with its alias Style14) get their own drawings; Normal, Flat,
        /// ThreeDee, Rectangle and their aliases all use the default gradient drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual Bitmap CreateBackgroundBitmap(BmpKey key)
        {
            switch (key.Style)
            {
                case FancyButtonStyle.Rounded:
                    return CreateRoundedButtonBitmap(key);
                case FancyButtonStyle.AlohaRounded:
                    return CreateAlohaRoundedButtonBitmap(key);
                default:
                    return CreateDefaultButtonBitmap(key);
            }
        }

        /// <summary>
        /// Reads the live control state rather than the key; subclasses can override it to choose
        /// between the two-band gradient and the plain filled shape in CreateRoundedButtonBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool ShouldShowButtonAsRounded()
        {
            return Enabled && !IsPressed;
        }

        /// <summary>
        /// Hands the whole drawing to ShadowRenderer, using a DefaultEgiStyle whose back colour is
        /// the key colour, lightened for Disabled and darkened for Pressed; Focused and NotFocused
        /// use the colour unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Bitmap CreateAlohaRoundedButtonBitmap(BmpKey key)
        {
            Bitmap bmp = new Bitmap(key.Width, key.Height);
            Rectangle rect = new Rectangle(0, 0, Width, Height);

            using (Graphics gr = Graphics.FromImage(bmp))
            {
                ShadowRenderer style = new ShadowRenderer();
                DefaultEgiStyle props =  new DefaultEgiStyle();

                Color color = key.Color;

                switch (key.State)
                {
                    case ButtonState.Disabled:
                        color = BrightenColor(color, 1.2f);
                        break;
                    case ButtonState.Pressed:
                        color = BrightenColor(color, 0.8f);
                        break;
                }
                props.BackColor = color;

                style.DrawShadow(gr, rect, props);
            }

            return bmp;
        }

        /// <summary>
        /// Draws a rounded rectangle. When ShouldShowButtonAsRounded is true it draws a lighter
        /// gradient in the top band, a darker one in the bottom band and a flat fill of the base
        /// colour between them; otherwise it draws just the flat rounded shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Bitmap CreateRoundedButtonBitmap(BmpKey key)
        {
            Bitmap bmp = new Bitmap(key.Width, key.Height);
            Rectangle rect = new Rectangle(0, 0, Width, Height);

            using (Graphics gr = Graphics.FromImage(bmp))
            {
                gr.SmoothingMode = SmoothingMode.AntiAlias;

                Color Color;
              
                // A focused button with IndicateSelectedButton set is darkened to 70 percent,
                // which together with the arrow marks the selected key.
                if (key.State == ButtonState.Focused)
                    Color = IndicateSelectedButton
                        ? BrightenColor(key.Color, 0.7f)
                        : key.Color;
                else
                    Color = key.Color;
                var backgroundBrush = new SolidBrush(Color);

                if (ShouldShowButtonAsRounded())
                {
                    // The gradient runs from the top to half the height, starting at the colour
                    // Lighten returns for 1 + LightColorFactor (1.75 by default) and ending at the
                    // base colour.
                    using (
                        LinearGradientBrush lighterBrush = new LinearGradientBrush(
                            new Point(0, 0), new Point(0, (int)Math.Ceiling(Height / 2f)), 
                            Color.Lighten((float)(1.0 + LightColorFactor)), Color))
                    {
                        GraphicsPath path = CreateTopHalfRoundedRectangle(rect);

                        // The blend needs NumberOfSteps + 2 entries: a sine-eased ramp over the
                        // edge band, then points holding the full colour to the end. NumberOfSteps
                        // must be at least 1 so the first position is 0, as GDI+ blends require.
                        Blend blend = new Blend(NumberOfSteps + 2);

                        for (int i = 0; i < NumberOfSteps; i++)
                        {
                            // Example with the defaults, NumberOfSteps 1 and RoundedEdgePercent
                            // 20: entry 0 is factor 0 at position 0, entry 1 is factor 1 at 0.4,
                            // and entry 2 is factor 1 at 1. On a 50-pixel button the top ramp
                            // therefore ends at y = 10, which is 0.4 of the 25-pixel brush.
                            blend.Factors[i] =
                                (float)Math.Sin(((double)i / (double)NumberOfSteps) * (Math.PI / 2.0));
                            blend.Positions[i] =
                                (float)((2 * RoundedEdgePercent) / 100.0) * ((float)i / (float)NumberOfSteps);
                        }

                        blend.Factors[NumberOfSteps] = 1.0f;
                        // Positions stay within 0..1 only while RoundedEdgePercent is at most 50.
                        blend.Positions[NumberOfSteps] = (float)((2 * RoundedEdgePercent) / 100.0);

                        blend.Factors[NumberOfSteps + 1] = 1f;
                        blend.Positions[NumberOfSteps + 1] = 1f;
                        lighterBrush.Blend = blend;

                        gr.FillPath(lighterBrush, path);
                    }

                    // Covers the same top-to-half-height span as the lighter brush, running from
                    // the base colour to the darker colour. The bottom path lies below that span,
                    // where the brush repeats because its default wrap mode tiles.
                    using (
                        LinearGradientBrush darkerBrush = new LinearGradientBrush(
                            new Point(0, 0), new Point(0, (int)Math.Ceiling(Height / 2f)), Color, Color.Lighten((float) (1.0 - DarkColorFactor))))
                    {
                        GraphicsPath path = CreateBottomHalfRoundedRectangle(rect);

                        // Mirrors the top blend: factor 0 up to 1 - 2 * RoundedEdgePercent / 100
                        // of the span, then a sine ramp to 1 at the end. The defaults give (0 at
                        // 0), (0 at 0.6) and (1 at 1.0).
                        Blend blend1 = new Blend(NumberOfSteps + 2);

                        blend1.Factors[0] = 0;
                        blend1.Positions[0] = 0;

                        blend1.Factors[1] = 0;
                        blend1.Positions[1] = (float)(1.0 - ((2.0 * RoundedEdgePercent) / 100.0));

                        for (int i = 0; i < NumberOfSteps; i++)
                        {
                            blend1.Factors[i + 2] =
                                (float)Math.Sin(((double)(i + 1) / (double)NumberOfSteps) * (Math.PI / 2.0));
                            blend1.Positions[i + 2] =
                                (float)
                                (1.0 - ((2.0 * RoundedEdgePercent) / 100.0) +
                                 ((2.0 * RoundedEdgePercent) / 100.0) *
                                 ((float)(i + 1) / (float)NumberOfSteps));
                        }
                        darkerBrush.Blend = blend1;

                        gr.FillPath(darkerBrush, path);
                    }
                    // Covers the middle with the flat colour, so only bands of RoundedEdgePercent
                    // at the top and bottom keep their gradients. Example: Height 50 at 20 percent
                    // fills from y = 10 for 30 pixels, leaving 10-pixel bands.
                    gr.FillRectangle(backgroundBrush,
                                     new Rectangle(0, (int)(Height * (RoundedEdgePercent / 100.0)),
                                                   Width,
                                                   (int)(Height - (Height * ((2.0 * RoundedEdgePercent) / 100.0)))));
                }
                else
                {
                    // Pressed or disabled buttons get the flat shape with no gradient.
                    GraphicsPath roundRectanglePath = CreateRoundRectangle(rect);
                   
                    gr.FillPath(backgroundBrush, roundRectanglePath);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Fills the shape with a diagonal gradient from BackColor to a lighter tint of it, adds a
        /// white gloss over the top quarter for styles other than Flat, then makes black pixels
        /// transparent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Bitmap CreateDefaultButtonBitmap(BmpKey key)
        {
            double _hue = 0, _sat = 0, _lum = 0;
            GetHSLFromColor(BackColor, ref _hue, ref _sat, ref _lum);
            Color value = BackColor;
            // Lightness moves halfway to white, and the next two lines turn that lightness and the
            // saturation into the value and saturation that GetColorFromHSL reads. Example: navy
            // (0, 0, 128) has hue 240, S 1 and L 0.251; the end lightness is 0.6255, giving value
            // 1.0 and saturation 0.749, which is (64, 64, 255).
            double _endLum = _lum + (1.0 - _lum) / 2;
            double _endVal = _endLum + _sat * Math.Min(_endLum, 1.0 - _endLum);
            var colorEnd = GetColorFromHSL(_hue, _endVal == 0 ? 0 : 2 * (1 - _endLum / _endVal), _endVal);
            // Flat style drops the gradient by using one colour at both ends, darkened to 80
            // percent while pressed.
            if (key.Style == FancyButtonStyle.Flat)
            {
                Color col = key.State == ButtonState.Pressed
                                  ? BrightenColor(BackColor, 0.8f)
                                  : BackColor;
                colorEnd = col;
                value = col;
            }
            
            Rectangle rect = new Rectangle(0, 0, key.Width, key.Height);
            Bitmap bmp = new Bitmap(key.Width, key.Height);
            Graphics gr = Graphics.FromImage(bmp);
            gr.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath path;

            Rectangle rect2 = rect;
            // Flat buttons get square corners only when the configured POSVersion major number is
            // 6 or lower; every other case uses the rounded outline.
            if (key.Style == FancyButtonStyle.Flat 
                && AtgSettings.Instance.POSVersion.Major <= 6)
                path = CreateRectangle(rect2);
            else
                path = CreateRoundRectangle(rect2);

            LinearGradientBrush fillBrush = new LinearGradientBrush(
                rect2, value, colorEnd, LinearGradientMode.ForwardDiagonal);
            // Factor 0 up to 60 percent of the diagonal holds the start colour there, then the
            // fill blends to the end colour at the far corner.
            Blend blend = new Blend(3);
            blend.Factors = new float[] { 0f, 0f, 1f };
            blend.Positions = new float[] { 0f, 0.6f, 1f };
            fillBrush.Blend = blend;
            gr.FillPath(fillBrush, path);

            // The gloss area is the control inset by 2 pixels, with a quarter of its height. The
            // path's depth comes from the doubled corner size, and the brush fades from white at
            // alpha 160 at its top to transparent 2 pixels below that quarter.
            if (key.Style != FancyButtonStyle.Flat)
            {
                rect2 = rect;
                rect2.Inflate(-2, -2);
                rect2.Height /= 4;
                path = CreateHighlightPath(rect2);
                LinearGradientBrush lgbrush = new LinearGradientBrush(
                    new Point(0, rect2.Top), new Point(0, rect2.Bottom + 2),
                    Color.FromArgb(160, Color.White), Color.FromArgb(0, Color.White));
                gr.FillPath(lgbrush, path);
            }

            gr.Dispose();
            // Pixels that match Color.Black, such as a fill in that colour, become transparent in
            // the cached bitmap.
            bmp.MakeTransparent(Color.Black);

            return bmp;
        }

        /// <summary>
        /// Joins the two top arcs and the two bottom arcs into one closed outline; GraphicsPath
        /// links consecutive arcs with straight edges, and CloseFigure adds the left side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GraphicsPath CreateRoundRectangle(Rectangle rectangle)
        {
            GraphicsPath roundedRect = new GraphicsPath();
            AddTopArcs(rectangle, roundedRect);
            AddBottomArcs(rectangle, roundedRect);
            roundedRect.CloseFigure();
            return roundedRect;
        }

        /// <summary>
        /// Square-cornered outline, used for Flat buttons on POSVersion 6 or lower.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GraphicsPath CreateRectangle(Rectangle rectangle)
        {
            GraphicsPath rect = new GraphicsPath();
            rect.AddRectangle(rectangle);
            rect.CloseFigure();
            return rect;
        }

        /// <summary>
        /// Top arcs closed by a straight line across at half the height, rounded up; for a height
        /// of 51 the line lies at y = 26.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GraphicsPath CreateTopHalfRoundedRectangle(Rectangle rectangle)
        {
            GraphicsPath roundedRect = new GraphicsPath();
            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;

            int radius = CornerRadius;

            AddTopArcs(rectangle, roundedRect);
            roundedRect.AddLine(left + width, top + (int)Math.Ceiling((double)height / 2.0),
                                left, top + (int)Math.Ceiling((double)height / 2.0));
            roundedRect.CloseFigure();
            return roundedRect;
        }

        /// <summary>
        /// CornerRadius is passed as the arc's bounding width and height, so it is the corner's
        /// diameter: the default of 10 gives corners rounded over 5 pixels. The top-left arc sweeps
        /// from 180 to 270 degrees and the top-right from 270 to 360, going clockwise along the top
        /// edge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddTopArcs(Rectangle rectangle, GraphicsPath roundedRect)
        {
            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;

            int radius = CornerRadius;
            roundedRect.AddArc(left, top, radius, radius, 180.0f, 90.0f);
            roundedRect.AddArc(left + width - radius, top, radius, radius, 270.0f, 90.0f);
        }

        /// <summary>
        /// Bottom arcs closed by a line at half the height, rounded down, so for an odd height such
        /// as 51 this half starts at y = 25 and overlaps the top half by one row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GraphicsPath CreateBottomHalfRoundedRectangle(Rectangle rectangle)
        {
            GraphicsPath roundedRect = new GraphicsPath();
            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;

            int radius = CornerRadius;

            AddBottomArcs(rectangle, roundedRect);
            roundedRect.AddLine(left, top + height / 2, left + width, top + height / 2);
            roundedRect.CloseFigure();
            return roundedRect;
        }

        /// <summary>
        /// Adds the bottom-right arc and then the bottom-left, continuing clockwise, so
        /// CreateRoundRectangle can follow AddTopArcs with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddBottomArcs(Rectangle rectangle, GraphicsPath roundedRect)
        {
            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;

            int radius = CornerRadius;

            roundedRect.AddArc(left + width - radius, top + height - radius, radius, radius, 0, 90);
            roundedRect.AddArc(left, top + height - radius, radius, radius, 90, 90);
            
        }
        
        /// <summary>
        /// Uses double the corner size and only the top two arcs; CloseFigure draws the chord
        /// between their ends. The result is a band as deep as CornerRadius, 10 pixels by default,
        /// with rounded top corners, whatever the rectangle's height.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GraphicsPath CreateHighlightPath(Rectangle rectangle)
        {
            GraphicsPath roundedRect = new GraphicsPath();

            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;

            int radius = CornerRadius << 1;
            roundedRect.AddArc(left, top, radius, radius, 180.0f, 90.0f);
            roundedRect.AddArc(left + width - radius, top, radius, radius, 270.0f, 90.0f);

            roundedRect.CloseFigure();
            return roundedRect;
        }

        /// <summary>
        /// Number of sine-eased blend steps in the rounded style's edge bands; it is part of the
        /// cache key, but setting it does not repaint by itself.
        /// </summary>
        public int NumberOfSteps { get; set; }

        /// <summary>
        /// Depth of each gradient band as a percentage of the height.
        /// </summary>
        public double RoundedEdgePercent { get; set; }

        /// <summary>
        /// Added to 1 to give the factor for the top band's light colour.
        /// </summary>
        public double LightColorFactor { get; set; }

        /// <summary>
        /// Subtracted from 1 to give the factor for the bottom band's dark colour.
        /// </summary>
        public double DarkColorFactor { get; set; }

        /// <summary>
        /// Drawn centred beneath the text; unlike CornerRadius and BackColor, setting it does not
        /// repaint by itself.
        /// </summary>
        public Image ButtonImage { get; set; }

        /// <summary>
        /// Virtual so a subclass can hold the pressed look differently; GetKey and
        /// ShouldShowButtonAsRounded both read it.
        /// </summary>
        protected virtual bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                if (_isPressed != value)
                {
                    _isPressed = value;
                    Invalidate();
                }
            }
        }

        private int _cornerRadius;

        /// <summary>
        /// Used as the arc size for every corner path and stored in the cache key.
        /// </summary>
        public int CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                if (_cornerRadius != value)
                {
                    _cornerRadius = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// When false, OnPaint clips a disabled button away, and it is restored when the button is
        /// enabled again.
        /// </summary>
        public bool DrawWhenDisabled { get; set; }

        private Color _backColor;

        /// <summary>
        /// Hides the inherited BackColor behind a separate field; this is the colour the
        /// backgrounds and cache keys use, while the base control's colour stays transparent from
        /// Init.
        /// </summary>
        public virtual Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    Invalidate();
                }
            }
        }

        public FancyButtonStyle Style { get; set; }

        /// <summary>
        /// Shared by every instance and subclass in the process; nothing in this class removes
        /// entries, so each distinct combination of size, colour, state, style and settings keeps
        /// its bitmap.
        /// </summary>
        private static Dictionary<BmpKey, Bitmap> _bitmaps = new Dictionary<BmpKey, Bitmap>();

        public static Dictionary<BmpKey, Bitmap> Bitmaps
        {
            get { return AlohaFancyButton._bitmaps; }
        }

        public Color ActualBackColor { get; set; }

        /// <summary>
        /// Overrides both paint methods with empty bodies, so this control draws neither a
        /// background nor any content.
        /// </summary>
        public class TransparentControl : Control
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void OnPaintBackground(PaintEventArgs pevent)
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void OnPaint(PaintEventArgs e)
            {
            }
        }

        public Color BorderColor { get; set; }

        public Color EndColor { get; set; }
        public Color StartColor { get; set; }

        /// <summary>
        /// Darkens the focused button in the rounded style and shows the arrow on the focused
        /// button.
        /// </summary>
        public bool IndicateSelectedButton { get; set; }

        /// <summary>
        /// Key for the shared background cache; two keys are equal only when size, colour, state,
        /// style and the other drawing settings all match.
        /// </summary>
        public class BmpKey
        {
            /// <summary>
            /// Copies every field; Settings is copied as a reference to the same object.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BmpKey(BmpKey copy)
            {
                Width = copy.Width;
                Height = copy.Height;
                Color = copy.Color;
                State = copy.State;
                Style = copy.Style;
                Settings = copy.Settings;
            }

            /// <summary>
            /// Leaves Style at its first value, Normal, and Settings null; such a key equals only
            /// another key whose Settings is also null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BmpKey(int width, int height, Color color, ButtonState state)
            {
                Width = width;
                Height = height;
                Color = color;
                State = state;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public BmpKey(int width, int height, Color color, ButtonState state, FancyButtonStyle style)
            {
                Width = width;
                Height = height;
                Color = color;
                State = state;
                Style = style;
            }

            /// <summary>
            /// Leaves Settings out, which stays consistent because Equals only adds checks, so
            /// equal keys still hash alike. Fields share bits (Height and the red channel both land
            /// in the third byte), so collisions happen and Equals resolves them.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetHashCode()
            {
                int hash = Width << 24;
                hash += Height << 16;

                hash += Color.R << 16;
                hash += Color.G << 8;
                hash += Color.B;

                hash += (int)State * 70;
                hash += (int)Style * 90;

                return hash;
            }

            /// <summary>
            /// object.Equals on Settings treats two nulls as equal and otherwise defers to
            /// Settings.Equals, which for the Tuple built in GetKey compares the items by value.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool Equals(object obj)
            {
                var key = (BmpKey)obj;

                return Width == key.Width
                       && Height == key.Height
                       && Color == key.Color
                       && State == key.State
                       &&
                       Style == key.Style
                       && Equals(Settings, key.Settings);
            }
            
            public int Width, Height;
            public Color Color;
            public ButtonState State;
            public FancyButtonStyle Style;
            /// <summary>The other settings the drawing reads, compared by value.</summary>
            public object Settings;
        }

        /// <summary>
        /// The aliases share numbers: AlohaRectangle is Rectangle, Highlighted_And_Shaded and
        /// TwoColorSplitVertical are ThreeDee, and Style14 is AlohaRounded, so each draws and
        /// caches exactly as its target does.
        /// </summary>
        public enum FancyButtonStyle
        {
            Normal,
            Flat,
            Rounded,
            AlohaRounded,
            ThreeDee,
            Rectangle,
            AlohaRectangle = Rectangle, Highlighted_And_Shaded = ThreeDee,
            TwoColorSplitVertical = ThreeDee, Style14 = AlohaRounded
        }
    }
}
