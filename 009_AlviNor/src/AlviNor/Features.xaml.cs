/*
 * Hosts a borderless WPF window that, when built with a rectangle, covers exactly that area and
 * shows a fixed stub message; the parameterless constructor leaves size and position to the XAML.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Timers;
using System.IO.IsolatedStorage;
using System.Windows.Markup;
using Microsoft.Win32;

using INTERCEPTACTIVITYLib;

using TelteBex;

using AlohaFOHLib;
#region BRARETEC Loyalty
using AlviNor;
#endregion
using System.Xml.Serialization;

namespace AlviNor
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class Features : Window
    {
        public Features()
        {
            InitializeComponent();
            WindowStyle = System.Windows.WindowStyle.None;

        }

        public Features(AlohaActivityHandler.RECT AlohaRect)
        {
            InitializeComponent();
            WindowStyle = System.Windows.WindowStyle.None;
            m_AlohaRect = AlohaRect;

            // Scale window to fit on top of Aloha Window
            Scale(AlohaRect);
        }

        /// <summary>
        /// Copies the rectangle's size and position one-to-one onto the window and resets the
        /// message text, so calling it again moves the window to follow a new rectangle.
        /// </summary>
        public void Scale(AlohaActivityHandler.RECT AlohaRect)
        {
            this.Height = AlohaRect.Height;
            this.Width = AlohaRect.Width;
            this.Left = AlohaRect.Left;
            this.Top = AlohaRect.Top;

            textBoxMessage.Text = "BRARETEC Loyalty Stubs";
        }

        void OnClick(object sender, RoutedEventArgs e)
        {
        }

        private AlohaActivityHandler.RECT m_AlohaRect;
    }
}
