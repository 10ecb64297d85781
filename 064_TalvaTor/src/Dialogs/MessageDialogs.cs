/*
 * Builds the AtgUX message box and yes/no confirmation dialog, each with the same burly-wood and
 * black colors and the shared log writer. ShowMessage displays its box at once.
 * CreateConfirmDialog returns its dialog unshown, so the caller can attach handlers and a tag
 * before calling Show.
 */
using RalreTia;
using AtgUX;
using Logging;
using System.Drawing;

namespace Dialogs
{
    internal class MessageDialogs
    {
        public static void ShowMessage(string errorMsg1, string errorMsg2 = "")
        {
            var msg = new AtgMessageBoxOptions(ColorBurlyWood, DarkColor, "", errorMsg1, errorMsg2, null, null, null);

            var confirmDlg = new AtgMessageBox(msg, LogProvider.GetLogWriter());
            confirmDlg.Show();
        }

        public static AtgConfirmDlg CreateConfirmDialog(string errorMsg1,
                                                        string errorMsg2,
                                                        string errorMsg3)
        {
            AtgConfirmDlg confirmDlg = null;
            // Three message lines are passed, and the buttons are relabelled Yes and No.
            confirmDlg = new AtgConfirmDlg(new AtgMessageBoxOptions(ColorBurlyWood, DarkColor, "", errorMsg1, errorMsg2, errorMsg3, null, null)
            {
                ConfirmButtonText = "Yes",
                CancelButtonText = "No",
            },
            LogProvider.GetLogWriter());
            return confirmDlg;
        }
        /// <summary>
        /// The colors are passed to the dialog options as packed ARGB integers from Color.ToArgb.
        /// </summary>
        private static int ColorBurlyWood
        { 
            get
            {
                return Color.BurlyWood.ToArgb();
            }
        }

        private static int DarkColor
        {
            get
            {
                return Color.Black.ToArgb();
            }
        }
    }
}
