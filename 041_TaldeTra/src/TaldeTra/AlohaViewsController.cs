/*
 * Creates and shows the TeamCard windows, styling them from the TeamCard "Forms" setting when it
 * is present and falling back to control defaults otherwise. One form at a time is tracked as
 * active: ShowForm sets it, and CloseForm closes and clears it. Message and confirmation boxes are
 * only built here and are left to the caller to show.
 */
using System.Windows.Forms;
using System.Drawing;

using TelteBex;
using RalreTia;

namespace TaldeTra
{
    public class AlohaViewsController
    {
        /// <summary>
        /// Holds the last form passed to ShowForm; ShowForm overwrites it without closing the
        /// earlier one, and CloseForm sets it to null.
        /// </summary>
        private AtgFormBase m_ActiveForm;
        public AtgFormBase ActiveForm
        {
            get { return m_ActiveForm; }
        }

        public void ShowForm(AtgFormBase form)
        {
            Debout.Log.Write("AlohaViewsController: ShowForm");

            var formSettings = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetSettingByKey("Forms");
            if (formSettings != null)
            {
                form.ForeColor = formSettings.GetColorValue("ForeColor", Control.DefaultForeColor);
                form.BackColor = formSettings.GetColorValue("BackColor", Control.DefaultBackColor);

                // Each bound falls back to the form's current value, so a setting that gives only
                // Location.X moves the form sideways and keeps its size.
                form.SetWindowBounds(
                    formSettings.GetIntValue("Location.X", form.WindowBounds.X),
                    formSettings.GetIntValue("Location.Y", form.WindowBounds.Y),
                    formSettings.GetIntValue("Size.Width", form.WindowBounds.Width),
                    formSettings.GetIntValue("Size.Height", form.WindowBounds.Height));
            }

            m_ActiveForm = form;
            m_ActiveForm.Show();
        }

        public void CloseForm()
        {
            if (m_ActiveForm == null)
                return;

            Debout.Log.Write("AlohaViewsController: CloseForm");

            // Close goes through the form's InvokeAction rather than a direct call. The field is
            // cleared right after, so a second CloseForm returns early.
            m_ActiveForm.InvokeAction(new MethodInvoker(m_ActiveForm.Close));
            m_ActiveForm = null;
        }

        private AtgMessageBoxOptions GetMessageBoxOptions(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
        {
            var messageForeColor = Control.DefaultForeColor;
            var messageBackColor = Control.DefaultBackColor;

            // Get the message box forecolor and backcolor
            var formSettings = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetSettingByKey("Forms");
            if (formSettings != null)
            {
                messageForeColor = formSettings.GetColorValue("ForeColor", messageForeColor);
                messageBackColor = formSettings.GetColorValue("BackColor", messageBackColor);
            }

            // Colors are passed as ARGB integers, and unused message lines stay null.
            return new AtgMessageBoxOptions(messageBackColor.ToArgb(),
                messageForeColor.ToArgb(), string.Empty, message1, message2, message3, message4, message5);
        }

        public AtgMessageBox CreateMessageBox(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
        {
            var messageBoxOptions = GetMessageBoxOptions(message1, message2, message3, message4, message5);
            return new AtgMessageBox(messageBoxOptions, Debout.Log);
        }

        public AtgConfirmDlg CreateConfirmationMessageBox(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
        {
            var messageBoxOptions = GetMessageBoxOptions(message1, message2, message3, message4, message5);

            // Only the confirmation dialog gets Yes and No captions; CreateMessageBox keeps
            // whatever button text AtgMessageBoxOptions defaults to.
            messageBoxOptions.ConfirmButtonText = "Yes";
            messageBoxOptions.CancelButtonText = "No";

            return new AtgConfirmDlg(messageBoxOptions, Debout.Log);
        }
    }
}
