/*
 * Covers the area given by a RECT with a borderless window and applies that geometry twice: once
 * in the constructor and again on every Loaded event.
 */
using System.Windows;
using AlviNor;
using AlviNor.Messages;
using LorroVel;
using TelteBex;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace AlviNor
{
    public partial class TransparentDialog : Window
    {
        private AlohaActivityHandler.RECT _alohaRect;

        public TransparentDialog(AlohaActivityHandler.RECT alohaRect)
        {
            InitializeComponent();
            
            WindowStyle = WindowStyle.None;

            _alohaRect = alohaRect;
            
            // Unlike MessageDialog, this handler stays subscribed, so each load applies the rect
            // again and undoes the one-unit nudge below.
            Loaded += DlgLoaded;
            Scale(alohaRect);

            //force WPF to redraw the whole canvas to mimic a deactivate (perturb the height or width very slightly)
            Height += 1;
            Width += 1;
        }

        private void DlgLoaded(object sender, RoutedEventArgs e)
        {
            Scale(_alohaRect);

            UpdateLayout();
        }

        private void Scale(AlohaActivityHandler.RECT alohaRect)
        {
            Height = alohaRect.Height;
            Width = alohaRect.Width;
            Left = alohaRect.Left;
            Top = alohaRect.Top;
        }
    }
}
