using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RalreTia
{
    [ComVisible(false)]
    public class GradientRadioButton : BorderGradientRadioButtonBase
    {
        private System.ComponentModel.IContainer components = null;

        public GradientRadioButton()
            : base()
        {
            InitializeComponent();
            // Off, so a quick second tap raises Click again instead of DoubleClick and each touch
            // toggles the button.
            this.SetStyle(ControlStyles.StandardDoubleClick, false);
            this.TextChanged += new EventHandler(OnTextChanged);

        }
        /// <summary>
        /// OnTextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextChanged(object sender, EventArgs e)
        {
            // The caption is drawn by hand in OnPaint, so changing Text must force a repaint or
            // the old caption stays on screen.
            this.Invalidate();
        }
        /// <summary>
        /// Creates a GraphicsPath with filleted edges. 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="radius"></param>
        /// <param name="RoundTopLeft"></param>
        /// <param name="RoundTopRight"></param>
        /// <param name="RoundBottomRight"></param>
        /// <param name="RoundBottomLeft"></param>
        /// <returns></returns>
        public GraphicsPath CreatePath(float x, float y, float width, float height, float radius, bool RoundTopLeft, bool RoundTopRight, bool RoundBottomRight, bool RoundBottomLeft)
        {
            // Assumes radius is at most half of width and height; otherwise xwr falls left of xr
            // and the straight edges run backwards. Example: x=0, y=0, width=100, height=40,
            // radius=5 gives r2=10, xwr=95, xwr2=90, yhr=35, yhr2=30.
            float xw = x + width;
            float yh = y + height;
            float xwr = xw - radius;
            float yhr = yh - radius;
            float xr = x + radius;
            float yr = y + radius;
            float r2 = radius * 2;
            float xwr2 = xw - r2;
            float yhr2 = yh - r2;

            GraphicsPath p = new GraphicsPath();

            #region If RTL == false
            // Each corner, arc or square, starts and ends at the same points (xr,y), (xw,yr),
            // (xw,yhr) and (x,yhr), so the joining lines stay the same whichever corners are
            // rounded.
            p.StartFigure();
            if (RoundTopLeft)
                p.AddArc(x, y, r2, r2, 180, 90);	//Top left arc  
            else
                {
                    p.AddLine(x, yr, x, y);         //Top border start
                    p.AddLine(x, y, xr, y);		    //Top left corner
                }
			#endregion

            p.AddLine(xr, y, xwr, y);	            //Top border

            #region If RTR == false
			if (RoundTopRight)
				p.AddArc(xwr2, y, r2, r2, 270, 90);	//Top right arc
			else
				{
					p.AddLine(xwr, y, xw, y);		//Top right corner
					p.AddLine(xw, y, xw, yr);		//Top border end
				}
			#endregion
			
			p.AddLine(xw, yr, xw, yhr);	            //Right border

            #region If RBR == false
            if (RoundBottomRight)
                p.AddArc(xwr2, yhr2, r2, r2, 0, 90);	//Bottom right arc
            else
            {
                p.AddLine(xw, yhr, xw, yh);		        //Bottom border start
                p.AddLine(xw, yh, xwr, yh);		        //Bottom right corner
            }
			#endregion
			
			p.AddLine(xwr, yh, xr, yh);				    //Bottom border

			#region If RBL == false
			if (RoundBottomLeft)
				p.AddArc(x, yhr2, r2, r2, 90, 90);		//Bottom left arc
			else
			{
				p.AddLine(xr, yh, x, yh);				//Bottom left corner
				p.AddLine(x, yh, x, yhr);				//Bottom border end
			}
			#endregion
			
			p.AddLine(x, yhr, x, yr);	                //Left border

			p.CloseFigure();				            //Close the figure

			return p;


			
		}//End CreatePath()

        /// <summary>
        /// OnPaint
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // The base draws the background and border first; the image and caption below are
            // painted over it.
            base.OnPaint(pe);

            // Only Button appearance is drawn here; other appearances keep the base drawing.
            if (this.Appearance == Appearance.Button)
            {
                // Draw the image for the button
                Image image = this.Image;

                if (this.Checked)
                {
                    if (this.CheckedImage != null)
                        image = this.CheckedImage;
                }
                else
                {
                    if (this.UncheckedImage != null)
                        image = this.UncheckedImage;
                }

                Brush brush = new SolidBrush(ForeColor);
                SizeF sizeText = pe.Graphics.MeasureString(Text, Font);

                // Default position, used when there is no image or TextImageRelation is not
                // handled below.
                PointF pointText = new PointF((this.Width - sizeText.Width - this.Margin.Top) / 2, (this.Height - sizeText.Height - this.Margin.Top) / 2);
                PointF pointImg = new PointF(0, 0);

                if (image != null)
                {
                    // Every operand is an int, so this divides as integers: Height 40, image 24,
                    // Margin.Top 3 gives 13/2 = 6, not 6.5.
                    float y = (this.Height - image.Size.Height - this.Margin.Top) / 2;
                    float yText = (this.Height - sizeText.Height - this.Margin.Top) / 2;
                    float x = (this.Width - (image.Size.Width + sizeText.Width) - this.Margin.Left) / 2;

                  
                    // Overlay and the above/below relations leave the image at (0,0) and the text
                    // centred.
                    switch (this.TextImageRelation)
                    {
                        case TextImageRelation.ImageBeforeText:
                            pointImg = new PointF(x, y);
                            pointText = new PointF(x + image.Size.Width, yText);
                            break;
                        case TextImageRelation.TextBeforeImage:
                            pointImg = new PointF(x + sizeText.Width, y);
                            pointText = new PointF(x, yText);
                            break;
                    }
                }
                // The 2-pixel offset is the only pressed cue for a checked button, so image and
                // text must move together.
                if (this.Checked)
                {
                    // shift image and text to the right and down, similiar to a button click

                    pointImg.X += 2;
                    pointImg.Y += 2;

                    pointText.X += 2;
                    pointText.Y += 2;
                }

                if (image != null)
                    pe.Graphics.DrawImage(image, pointImg.X, pointImg.Y, image.Width, image.Height);

                pe.Graphics.DrawString(Text, Font, brush, pointText);

                brush.Dispose(); 
            }
        }

        protected override void Dispose(bool disposing)
       {
           if (disposing && (components != null))
           {
               components.Dispose();
           }
           base.Dispose(disposing);
	    }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		#endregion
    }

}
