/*
 * Draws text and images inside rectangles with System.Drawing, fills plain or rounded rectangles,
 * and converts or blends colours. Every text overload passes its choices to DrawStringCore, which
 * may shorten the text with an ellipsis or wrap it through WrapText, then measures it and places
 * it by alignment, padding and margin before drawing. Images are placed by GetAlignedLocation,
 * which applies the same alignment rules as the text path. Gradient fills briefly shift the brush
 * by a top offset and then put it back, so the same brush object is left as it was found.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace GraphicsHelpers
{
	/// <summary>
	/// Helper class for doing various items
	/// </summary>
	internal class PaintHelpers
	{
		/// <summary>
		/// Private so the class cannot be created; every member is static.
		/// </summary>
		private PaintHelpers()
		{
		}

		#region DrawText Overloads

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DrawString(string text, Graphics graphics, Font font, Brush brsh, Rectangle r, ContentAlignment al)
		{
		    // A padding of 3 pixels from the aligned edges, no extra margin, and neither trimming
		    // nor wrapping.
		    DrawStringCore(text, graphics, font, brsh, r, al, 3, 0, 0, false, false);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStringWithEllipsis(string text, Graphics graphics, Font font, Brush brsh, Rectangle r, ContentAlignment al)
		{
            // Same spacing as DrawString, but text wider than the rectangle is cut down and ends
            // in "...".
            DrawStringCore(text, graphics, font, brsh, r, al, 3, 0, 0, true, false);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStringWrapped(string text, Graphics graphics, Font font, Brush brsh, Rectangle r, ContentAlignment al)
		{
            // Same spacing as DrawString, but text wider than the rectangle is broken onto several
            // lines at spaces.
            DrawStringCore(text, graphics, font, brsh, r, al, 3, 0, 0, false, true);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStringWrappedWithPadding(string text, Graphics graphics, Font font, Brush brsh, Rectangle r, ContentAlignment al, int padtl, int marginadjx, int marginadjy)
		{
            // The caller's padding and margins are used, with wrapping on.
            DrawStringCore(text, graphics, font, brsh, r, al, padtl, marginadjx, marginadjy, false, true);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStringWithPadding(string text, Graphics graphics, Font font, Brush brsh, Rectangle r, ContentAlignment al, int padtl, int marginadjx, int marginadjy)
		{
            // The caller's padding and margins are used, with the text drawn on one line as given.
            DrawStringCore(text, graphics, font, brsh, r, al, padtl, marginadjx, marginadjy, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawStringCore(string text, Graphics graphics, Font font, Brush brsh, Rectangle r, ContentAlignment al, int padtl, int marginadjx, int marginadjy, bool isTrim, bool isWrap)
		{
			// Empty text draws nothing and skips the measuring calls.
			if (text.Length == 0)
				return;

			Rectangle layout = new Rectangle();
			SizeF size = graphics.MeasureString(text, font);
			
			if(isTrim)
			{
				bool first = false;
				// The first pass drops one character and adds "...", and later passes drop four
				// characters, which are the dots plus one more. For example "Hello" becomes
				// "Hell...", then "Hel...". The loop stops when the text fits or only "..." is
				// left.
				while(size.Width > r.Width && text.Length > 0)
				{
					if(!first)
						text = text.Substring(0, text.Length - 1);
					else
						text = text.Substring(0, text.Length - 4);

					text += "...";
					first = true;
					size = graphics.MeasureString(text, font);
					if(text.Length == 3)
						break;
				}
			}
			else if(isWrap && (size.Width > r.Width))
			{
				// Wrapping happens only when the one-line width is too wide. Outer spaces are
				// trimmed first so they do not count as break points, and the wrapped result is
				// measured again to size the layout.
				text = text.Trim();
				text = WrapText(graphics, font, r.Width, text);
				size = graphics.MeasureString(text, font);
			}
			
			// Rounds the measured size up to whole pixels, so 10.2 becomes 11 while 10.0 stays 10,
			// and the layout box is never smaller than the text.
			layout.Width = (int)(size.Width + .9999f);
			layout.Height = (int)(size.Height + .9999f);

			// adjust text horizontally according to alignment
			StringAlignment sa;
			switch(al)
			{
				case ContentAlignment.TopLeft: 
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					layout.X = r.Left + padtl; 
					sa = StringAlignment.Near;
					break;
				case ContentAlignment.TopRight: 
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					layout.X = r.Right - layout.Width - padtl; 
					sa = StringAlignment.Far;
					break;
				// TopCenter, MiddleCenter, BottomCenter and any other value are centred. For
				// example, with r.Left 0, r.Width 100 and a text width of 40, X is 30.
				default: 
					layout.X = r.Left + (r.Width - layout.Width) / 2;
					sa = StringAlignment.Center;
					break;
			}

			// adjust text vertically according to alignment
			if(al == ContentAlignment.TopLeft || al == ContentAlignment.TopCenter || al == ContentAlignment.TopRight)
				layout.Y = r.Top + padtl;			
			else if(al == ContentAlignment.BottomLeft || al == ContentAlignment.BottomCenter || al == ContentAlignment.BottomRight)
				layout.Y = r.Bottom - layout.Height - padtl;
			else
				layout.Y = r.Top + (r.Height - layout.Height) / 2;

			// Additional Margin
			layout.X += marginadjx;
			// Margins are added after alignment, so they move the text by a fixed amount whatever
			// the alignment is.
			layout.Y += marginadjy;
					
			// The layout box is as wide as the widest line, so this alignment mostly affects how
			// the shorter lines of wrapped text sit against the widest one.
			StringFormat sf = new StringFormat(StringFormat.GenericDefault);		
			sf.Alignment = sa;
			graphics.DrawString(text, font, brsh, layout, sf);
		}

		/// <summary>
		/// Uses the same left, right, centre and top, bottom, middle rules as DrawStringCore, but
		/// for a size that is already known. Padding is counted from the edge the item is aligned
		/// to, and has no effect when the item is centred on that axis.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Point GetAlignedLocation(ContentAlignment alignment, Rectangle rect, Size sz, int padding)
		{
			Point p = new Point();
			if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.BottomLeft)
				p.X = rect.Left + padding;
			else if(alignment == ContentAlignment.TopRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.BottomRight)
				p.X = rect.Right - sz.Width - padding;
			else
				p.X = rect.Left + (rect.Width - sz.Width) / 2;

			if(alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopRight)
				p.Y = rect.Top + padding;			
			else if(alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomRight)
				p.Y = rect.Bottom - sz.Height - padding;
			else
				p.Y = rect.Top + (rect.Height - sz.Height) / 2;
			
			return p;
		}

		#endregion

		#region DrawImage Overloads

		/// <summary>
		/// Draws the whole image scaled into the bounding rectangle
		/// </summary>
		/// <param name="img">image to be shown</param>
		/// <param name="graphics">Graphics object to draw with</param>
		/// <param name="r">bounding rectnangle for the image</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawImageToRectangle(Image img, Graphics graphics, Rectangle r)
		{
			// The source is the whole image in pixels, so the image is stretched or shrunk to fill
			// r without keeping its aspect ratio.
			Rectangle imgRect = new Rectangle(0, 0, img.Width, img.Height);
			graphics.DrawImage(img, r, imgRect, GraphicsUnit.Pixel);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawImageTopLeft(Image img, Graphics graphics, Rectangle r)
		{
            // No padding and no offset, so the image starts at the top-left corner of r.
            DrawImageAlignedWithOffset(img, graphics, r, ContentAlignment.TopLeft, 0, 0, 0);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawImageAligned(Image img, Graphics graphics, Rectangle r, ContentAlignment align)
		{
            DrawImageAlignedWithOffset(img, graphics, r, align, 0, 0, 0);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawImageAlignedWithOffset(Image img, Graphics graphics, Rectangle r, ContentAlignment align, int pad, int xoffset, int yoffset)
		{
			// A null image draws nothing.
			if (img == null) return;
			Point ptImage = GetAlignedLocation(align, r, img.Size, pad) ;
			// The offset is added after alignment and padding, so it moves the image by a fixed
			// amount.
			ptImage.Offset(xoffset, yoffset);
			graphics.DrawImage(img, ptImage.X, ptImage.Y);
		}

		#endregion

		#region Graphic Image Convertions

		/// <summary>
		/// Create GrayScale Image from the original color image
		/// </summary>
		/// <param name="img">color image</param>
		/// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap ToGrayscale(Bitmap img)
		{
			Bitmap bmp = null;
			// Works on a clone, so the bitmap passed in is left as it was.
			bmp = (Bitmap) img.Clone();

			// y runs over the columns and x over the rows, and GetPixel and SetPixel take them in
			// that order, so every pixel is visited once.
			for (int y = 0 ; y < bmp.Width ; ++y)
			{
				for (int x = 0 ; x < bmp.Height ; ++x)
				{
					Color originalColor = bmp.GetPixel(y, x);

					// Weighted luminance sum. For example, pure red (255,0,0) gives 0.299 × 255 ≈
					// 76.2, which the cast truncates to 76. The weights add up to 1, so the result
					// stays within 0 to 255.
					byte newR = (byte)((0.299 * originalColor.R) 
						+ (0.587 * originalColor.G) 
						+ (0.114 * originalColor.B));

					// The three-argument FromArgb makes the pixel fully opaque, so the source
					// alpha is not carried over.
					Color newColor = Color.FromArgb(newR, newR, newR);
					bmp.SetPixel(y, x, newColor);
				}//for
			}//for

			return bmp;
		}

		/// <summary>
		/// Create in between color / middle of two color
		/// </summary>
		/// <param name="color1">color1</param>
		/// <param name="color2">color2</param>
		/// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Color BlendColors(Color color1, Color color2)
		{
			// Integer average that rounds down, so 255 and 0 give 127. Alpha is not blended, and
			// the result is opaque.
			byte newR = (byte)((color1.R + color2.R) / 2);
			byte newG = (byte)((color1.G + color2.G) / 2);
			byte newB = (byte)((color1.B + color2.B) / 2);

			return Color.FromArgb(newR, newG, newB);
		}

		#endregion
        
		#region Rich Text Wrapping

		/// <summary>
		/// Wraps text to fit into specific width
		/// </summary>
		/// <param name="g">Graphics object to draw with</param>
		/// <param name="f">font used to draw the text</param>
		/// <param name="width">text width</param>
		/// <param name="s">text to format</param>
		/// <returns>string with wrapped text</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string WrapText(Graphics g, Font f, int width, string s)
		{
			// start is where the current line begins. last_break is the last space at which the
			// line still fit, or -1 when there is none.
			int start = 0, last_break = -1;
			
			int pos = s.IndexOf(" ");
            while (pos >= 0)
            {
                // Extract the next word candidate
                string line = s.Substring(start, pos - start);
                
                // Is this new string too long?
                SizeF sz = g.MeasureString(line, f);
                // Checks the text from the start of the line up to the current space. If it is too
                // wide, the line is broken at the last space that still fit, or at the current
                // space when no such space exists. One word that is wider than the limit is never
                // split.
                if (sz.Width > width)
                {
                    // insert a line break if there's a previous word break candidate, 
                    if (last_break > 0)
                    {
                        // Replacing a space with "\n" keeps the string the same length, so pos and
                        // the later IndexOf searches still point to the right place.
                        s = s.Substring(0, last_break) + "\n" + s.Substring(last_break + 1);
                        start = last_break + 1;
                        last_break = -1;
                    }
                    else
                    {
                        // There's no word to break before this guy, so just insert a line break after the current word
                        s = s.Substring(0, pos) + "\n" + s.Substring(pos + 1);
                        start = pos + 1;
                        last_break = -1;
                    }
                }
                else
                    last_break = pos;

                // Searching from pos + 1 also finds spaces that come after an inserted newline,
                // because the newline took the place of a space.
                pos = s.IndexOf(" ", pos + 1);
            }//while

            // Measure what's left after the last line break, because we'll still need to insert a break there if the last line is too long.
            String strFormattingLoopString = s.Substring(start);
			// The text after the last space is never checked inside the loop, so the tail is
			// measured here. For example, "aa bb cc" with room only for "aa bb" reaches this point
			// with last_break at 5 and becomes "aa bb\ncc".
			if (g.MeasureString(strFormattingLoopString, f).Width > width && last_break > 0)
                s = s.Substring(0, last_break) + "\n" + s.Substring(last_break + 1);

			return s;
		}

		#endregion

		#region Shapes Routines

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRectangleWithBrush(System.Drawing.Graphics g, GradientFills.GradientFill sp, System.Drawing.Rectangle r)
		{
            // Same as FillRectangleWithOffset with no shift.
            FillRectangleWithOffset(g, sp, r, 0);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRectangleWithOffset(System.Drawing.Graphics g, GradientFills.GradientFill sp, System.Drawing.Rectangle r, int topadjust)
        {
			// A fill that is not a gradient is drawn with its brush as is. Otherwise the brush is
			// cast to LinearGradientBrush, so that is the only gradient type handled here.
			if (!sp.IsGradient())
			{	
				System.Drawing.Brush b = sp.GetBrush();
				g.FillRectangle(b, r);
			}
			else
			{
				System.Drawing.Drawing2D.LinearGradientBrush l = sp.GetBrush() as System.Drawing.Drawing2D.LinearGradientBrush;
				System.Drawing.Drawing2D.Matrix transform = null;
				if (topadjust != 0)
				{
                    // Keeps the current transform so it can be put back after the fill.
                    transform = l.Transform;
					// With Append, the translation is applied after the existing transform, which
					// moves the gradient up by topadjust pixels. The fill then shades as though
					// the rectangle began topadjust pixels higher.
					l.TranslateTransform(0, -topadjust, System.Drawing.Drawing2D.MatrixOrder.Append);
				}
				g.FillRectangle(l, r);
                // Putting the saved transform back leaves the brush unshifted for later fills.
                // This is needed when GetBrush hands back the same brush again.
                if (transform != null)
                    l.Transform = transform;
			}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleWithBrush(System.Drawing.Graphics g, GradientFills.GradientFill sp, FancyButton.RoundedRectangle rnd)
		{
            FillRoundedRectangleWithOffset(g, sp, rnd, 0);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleWithOffset(System.Drawing.Graphics g, GradientFills.GradientFill sp, FancyButton.RoundedRectangle rnd, int topadjust)
		{
			if (!sp.IsGradient())
			{
				System.Drawing.Brush b = sp.GetBrush();
				g.FillPath(b, rnd.Path);
			}
			else
			{
                System.Drawing.Drawing2D.LinearGradientBrush l = sp.GetBrush() as System.Drawing.Drawing2D.LinearGradientBrush;
				// Does the same shift as FillRectangleWithOffset, but undoes it by translating
				// back by the opposite amount instead of saving the matrix. An appended
				// translation followed by its inverse cancels out.
				if (topadjust != 0)
					l.TranslateTransform(0, -topadjust, System.Drawing.Drawing2D.MatrixOrder.Append);
				g.FillPath(l, rnd.Path);
				if (topadjust != 0)
					l.TranslateTransform(0, topadjust, System.Drawing.Drawing2D.MatrixOrder.Append);
			}
		}

		#endregion

		#region Pen Routines

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangleOutline(System.Drawing.Graphics g, System.Drawing.Pen pn, FancyButton.RoundedRectangle rnd)
		{
			// The outline follows the same path that the rounded fills use, so the edge lines up
			// with the filled shape.
			g.DrawPath(pn, rnd.Path);
		}

		#endregion

        /// <summary>
        /// Static and writable, so any assignment changes the value that all code reading it sees.
        /// It starts as magenta.
        /// </summary>
        public static Color TransparentKeyColor = Color.Magenta;
    }

}
