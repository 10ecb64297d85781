/*
 * Shows, styles and closes the plugin's single tracked form, and builds message boxes. ShowForm
 * applies the Forms settings group (colors and window bounds) and records the form as active.
 * CloseForm stops the form's timeout, closes it and clears the record; AssignmentActivity reads
 * that record through ActiveForm so it does not open a second form. Message boxes and confirmation
 * dialogs take their colors from GetMessageBoxOptions and are not tracked.
 */
using TelteBex;
using RalreTia;
using System.Drawing;
using System.Windows.Forms;

namespace AtgIxdavelRewardsLoyaltyClient.Controllers
{
    public class ViewController
    {
        #region Fields

        private readonly ILogWriter m_LogWriter;
        /// <summary>
        /// Null when no form is open. It is set only by ShowForm and cleared only by CloseForm.
        /// </summary>
        private AtgFormBase m_ActiveForm;

        #endregion

        #region Properties

        public AtgFormBase ActiveForm => m_ActiveForm;

        #endregion

        #region Constructors

        public ViewController()
        {
            m_LogWriter = DeboutWriter.ProvideLogWriter("ViewController", "WELVITRA.AtgIxdavelRewardsLoyaltyClient");
            m_LogWriter.Write("Initilize");
        }

        #endregion

        #region Methods

        public void ShowForm(AtgFormBase form)
        {
            m_LogWriter.Write(nameof(ShowForm));

            var formsSetting = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetSettingByKey("Forms");

            if (formsSetting != null)
            {
                form.ForeColor = formsSetting.GetColorValue("ForeColor", SystemColors.ControlText);
                form.BackColor = formsSetting.GetColorValue("BackColor", SystemColors.Control);                

                // Each bound falls back to the form's current value. For example, a group that
                // sets only Location.X moves the form sideways and keeps its other bounds.
                form.SetWindowBounds(
                    formsSetting.GetIntValue("Location.X", form.WindowBounds.X),
                    formsSetting.GetIntValue("Location.Y", form.WindowBounds.Y),
                    formsSetting.GetIntValue("Size.Width", form.WindowBounds.Width),
                    formsSetting.GetIntValue("Size.Height", form.WindowBounds.Height));
            }

            // Overwrites the reference; an earlier form is not closed here.
            m_ActiveForm = form;
            m_ActiveForm.Show();
        }

        public void CloseForm()
        {
            // Repeated calls, such as one from the OK handler followed by one on a check change,
            // do nothing after the first, because the reference is then null.
            if (m_ActiveForm == null)
            {
                return;
            }

            m_LogWriter.Write(nameof(CloseForm));

            m_ActiveForm.KillTimeOut();
            m_ActiveForm.InvokeAction(m_ActiveForm.Close);
            m_ActiveForm = null;
        }

        private AtgMessageBoxOptions GetMessageBoxOptions(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
        {
            Color foreColor = SystemColors.ControlText;
            Color backColor = SystemColors.Control;

            var formsSetting = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetSettingByKey("Forms");

            if (formsSetting != null)
            {
                foreColor = formsSetting.GetColorValue("ForeColor", foreColor);
                backColor = formsSetting.GetColorValue("BackColor", backColor);
            }
            
            // Colors are passed as ARGB integers. They are the system control colors unless the
            // Forms group overrides them.
            return new AtgMessageBoxOptions(backColor.ToArgb(), foreColor.ToArgb(), string.Empty, message1, message2, message3, message4, message5);
        }

        public AtgMessageBox CreateMessageBox(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
        {
            var options = GetMessageBoxOptions(message1, message2, message3, message4, message5);

            return new AtgMessageBox(options, m_LogWriter);
        }

        public AtgConfirmDlg CreateConfirmationMessageBox(string message1, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
        {
            var options = GetMessageBoxOptions(message1, message2, message3, message4, message5);
            options.ConfirmButtonText = "Yes";
            options.CancelButtonText = "No";

            return new AtgConfirmDlg(options, m_LogWriter);
        }
        #endregion
    }
}
