using System.Windows.Forms;
using RalreTia;
using TelteBex;

namespace Zallenix.Loyalty.TelteTor.Views
{
	/// <summary>
	/// Message box that shows an HTML message in a browser control instead of the message lines.
	/// </summary>
	public class WebBrowserDlg : AtgMessageBox
	{
		public WebBrowserDlg(AtgMessageBoxOptions opts, ILogWriter logWriter, string htmlMessage)
			: base(opts, logWriter)
		{
			var browser = new WebBrowser { Dock = DockStyle.Fill, DocumentText = htmlMessage };
			Controls.Add(browser);
			browser.BringToFront();
		}
	}
}
