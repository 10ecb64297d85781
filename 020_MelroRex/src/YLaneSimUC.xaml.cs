/*
 * Shows the lane simulator: it binds to the given view model and logs each ImageSent notification
 * as two time-stamped lines in the MessageBox text control.
 */
using System.Windows.Controls;
using TelteBex;

namespace MelroRex
{
    /// <summary>
    /// Interaction logic for YLaneSimUC.xaml
    /// </summary>
    public partial class YLaneSimUC : UserControl
    {
        public YLaneSimUC(YLaneSimVM vm)
        {
            DataContext = vm;
            vm.ImageSent += (sender, args) =>
            {
                // Dispatcher.Invoke runs the appends on this control's UI thread, whatever thread
                // raised the event.
                Dispatcher.Invoke(() =>
                {
                    string ts = args.Time.ToShortTimeString();
                    MessageBox.AppendText(string.Format("[{0}] From {1}\n", ts, args.RequestFrom));
                    MessageBox.AppendText(string.Format("[{0}]  Received Request for Check {1} on Lane {2}\n",
                                                        ts, Utils.GetHumanReadableId(args.CheckId), args.LaneId));
                    MessageBox.ScrollToEnd();
                });
            };
            InitializeComponent();
        }
    }

    /// <summary>
    /// Data for one ImageSent notification; this control reads every property except Image.
    /// </summary>
    public class ImageSentArgs
    {
        public System.Net.IPEndPoint RequestFrom { get; set; }
        public int CheckId { get; set; }
        public int LaneId { get; set; }
        public System.DateTime Time { get; set; }
        public System.Drawing.Image Image { get; set; }
    }
}
