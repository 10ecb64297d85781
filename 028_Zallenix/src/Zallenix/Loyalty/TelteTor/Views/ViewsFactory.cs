/*
 * Builds the terminal's Windows Forms dialogs: message boxes, a Yes/No confirmation, a multi-field
 * input dialog, a web browser dialog and a wait screen. Each dialog except the wait screen starts
 * from one options object that takes the system's default control colours and up to five message
 * lines. Every dialog gets the shared log writer. The caller owns the returned dialog and disposes
 * it, as the states do with using.
 */
using System.Drawing;
using System.Windows.Forms;
using Zallenix.Loyalty.TelteTor.Helpers;
using RalreTia;
using RalreTia.Controls.MultiTypeInput;
using AtgConnect;

namespace Zallenix.Loyalty.TelteTor.Views
{
	public static class ViewsFactory
	{
		private static AtgMessageBoxOptions GetMessageBoxOptions(string message1 = null, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
		{
			// The options take colours as ARGB integers, so the system defaults are converted
			// here.
			var backColorAsArgb = Control.DefaultBackColor.ToArgb();
			Color defaultForeColor = Control.DefaultForeColor;

			var messageBoxOptions = new AtgMessageBoxOptions
				(backColorAsArgb,
				 defaultForeColor.ToArgb(),
				 string.Empty,
				 message1,
				 message2,
				 message3,
				 message4,
				 message5);

			return messageBoxOptions;
		}

		public static AtgMessageBox CreateMessageBox(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
		{
			var messageBoxOptions = GetMessageBoxOptions(message1, message2, message3, message4, message5);
			var messageBox = new AtgMessageBox(messageBoxOptions, Helpers.Log.GetWriter());
			return messageBox;
		}

        /// <summary>
        /// The one-line variant, and the only factory method here that sets EnableCancel.
        /// </summary>
        public static AtgMessageBox CreateMessageBox(string message1, bool enableCancel)
        {
            var messageBoxOptions = GetMessageBoxOptions(message1);
            messageBoxOptions.EnableCancel = enableCancel;
            var messageBox = new AtgMessageBox(messageBoxOptions, Helpers.Log.GetWriter());
            return messageBox;
        }
        
        public static AtgConfirmDlg CreateConfirmationMessageBox(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
		{
			var messageBoxOptions = GetMessageBoxOptions(message1, message2, message3, message4, message5);
			// Yes and No replace the confirm and cancel captions for this dialog only, since each
			// call builds fresh options.
			messageBoxOptions.ConfirmButtonText = "Yes";
			messageBoxOptions.CancelButtonText = "No";
			var confirmDlg = new AtgConfirmDlg(messageBoxOptions, Helpers.Log.GetWriter());
			return confirmDlg;
		}

		public static MultiTypeInputDlg CreateMultiTypeInputDlg(InputItemData[] inputData)
		{
			var messageBoxOptions = GetMessageBoxOptions();
			// Besides the questions, the input dialog gets a magnetic card interceptor and
			// validator set to the ID track.
			var magCardInterceptor = new MagCardInterceptor(AlohaEntitiesFactory.GetPeripheralInterceptorContainer(), Helpers.Log.GetWriter());
			var magcardValidator = new MagCardValidator(Helpers.Log.GetWriter());
			var multiTypeDlg = new MultiTypeInputDlg(inputData, 
													 messageBoxOptions, 
													 Helpers.Log.GetWriter(), 
													 magCardInterceptor, 
													 magcardValidator, 
													 MagcardDataFields.IdTrack);
			return multiTypeDlg;
		}

		public static WebBrowserDlg CreateWebBrowserDlg(string htmlMessage)
		{
			var messageBoxOptions = GetMessageBoxOptions();
			var webBrowserDlg = new WebBrowserDlg(messageBoxOptions, Helpers.Log.GetWriter(), htmlMessage);
			return webBrowserDlg;
		}

		public static WaitScreen CreateWaitScreen()
		{
			// Each call builds a new wait screen; its last argument works out to 35000.
			return new WaitScreen("TelteTor", Helpers.Log.GetWriter(), string.Empty, 35 * 1000);
		}
	}
}
