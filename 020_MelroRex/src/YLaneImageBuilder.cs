/*
 * Draws 200×200 test images for a check and a lane, and converts an image to Base64 JPEG text.
 * Each CreateImage call takes the next background from a fixed cycle of eight colours and advances
 * a running image counter; both are static and shared by all callers. It then writes the check's
 * readable id, the lane, the current time and an "Image N" caption in white.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MelroRex
{
    class YLaneImageBuilder
    {
        static readonly Color[] backgrounds = new Color[]{ Color.FromArgb(255,51,0), 
                Color.FromArgb(0,0,255), 
                Color.FromArgb(0,204,255),
                Color.FromArgb(153,0,153), 
                Color.FromArgb(255,9,0),
                Color.FromArgb(0,153,51), 
                Color.FromArgb(102,51,0),
                Color.FromArgb(0,51,102)};

        /// <summary>
        /// Index of the colour to use next; GetNextColor keeps it within the array's bounds.
        /// </summary>
        static int nextColor = 0;
        static int imgCount = 0;
        
        internal static Image CreateImage(int checkId, int laneId)
        {

            int width = 200;
            int height = 200;
            // TextRenderer treats this point as the text's top-left corner, so the message starts
            // at the centre and runs right and down.
            Point location = new Point(width / 2, height / 2);

            
            var image = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(image))
            {

                // paint the background
                Color backgroundColor = GetNextColor();
                graphics.Clear(backgroundColor);
                string text = BuildMessage(checkId, laneId);
                // Create a drawing
                TextRenderer.DrawText(graphics, text, new Font("Arial", 18), location, Color.White, backgroundColor);
                // The counter is incremented before use, so the first image is captioned Image 1.
                text = string.Format("Image {0}", ++imgCount);
                TextRenderer.DrawText(graphics, text, new Font("Arial", 18), new Point(0, 0), Color.White, backgroundColor);
    
                // Returned from inside the using block: the Graphics object is disposed but the
                // Bitmap is not, so the caller owns it.
                return image;
            }
        }

        internal static string ConvertImage(Image bmp)
        {
            //convert to jpeg memory stream and then encode as b64
            MemoryStream ms = new MemoryStream();
            // JPEG is lossy, so decoding the Base64 gives a close copy of the image, not the exact
            // pixels.
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            return Convert.ToBase64String(ms.ToArray());
        }

        static string BuildMessage(int checkId, int laneId)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(TelteBex.Utils.GetHumanReadableId(checkId));
            sb.Append("\n");
            sb.Append("Lane ");
            sb.Append(laneId);
            sb.Append("\n");
            sb.Append(DateTime.Now.ToShortTimeString());
            return sb.ToString();
        }

        static Color GetNextColor()
        {
            Color c = backgrounds[nextColor];
            // Example: with nextColor 7, colour 7 is returned and the index wraps to 8 % 8 = 0.
            nextColor = ++nextColor % backgrounds.Length;
            return c;
        }

    }
}
