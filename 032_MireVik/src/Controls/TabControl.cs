using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SybeDorPayPalServer;

namespace MireVik.Controls
{
    /// <summary>
    /// One checked-in customer on the choose-tab screen: the customer's photo and name. A click
    /// anywhere on the tile is the control's Click.
    /// </summary>
    public class TabControl : UserControl
    {
        private readonly PictureBox picture = new PictureBox();
        private readonly Label name = new Label();

        public Tab Tab { get; private set; }

        public TabControl()
        {
            Size = new Size(150, 170);
            BackColor = Color.WhiteSmoke;
            picture.SetBounds(10, 5, 130, 130);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            name.SetBounds(0, 138, 150, 30);
            name.TextAlign = ContentAlignment.MiddleCenter;
            name.Font = new Font(@"Arial", 11F, FontStyle.Bold, GraphicsUnit.Point, 0);
            picture.Click += (s, e) => OnClick(e);
            name.Click += (s, e) => OnClick(e);
            Controls.Add(picture);
            Controls.Add(name);
        }

        /// <summary>Shows the tab; the photo is fetched from the server, and a tab without one shows only the name.</summary>
        public void Load(Tab tab, SybeDorPayPalServer.SybeDorPayPalServer server)
        {
            Tab = tab;
            name.Text = tab.customerName;
            byte[] image = server == null ? null : tab.GetSmallImage(server);
            if (image != null && image.Length > 0)
            {
                picture.Image = Image.FromStream(new MemoryStream(image));
            }
        }
    }
}
