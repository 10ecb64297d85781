namespace RalreTia.POS.UI
{
    using TelteBex;

    /// <summary>
    /// A message shown on the POS screen with only its OK button; the caller goes on at once and
    /// learns through the callback when the message has been dismissed.
    /// </summary>
    public class POSMessageForm : AtgMessageBox
    {
        private POSMessageForm(AtgMessageBoxOptions options, ILogWriter logWriter)
            : base(options, logWriter)
        {
        }

        public static void Show(ILogWriter logWriter, string createdBy, string message, AtgDialogDoneDel dismissed = null)
        {
            logWriter.Write("POSMessageForm.Show for {0}: {1}", createdBy, message);
            var form = new POSMessageForm(new AtgMessageBoxOptions { MessageLine1 = message }, logWriter);
            if (dismissed != null)
            {
                form.DialogDone += dismissed;
            }
            form.Show();
        }
    }
}
