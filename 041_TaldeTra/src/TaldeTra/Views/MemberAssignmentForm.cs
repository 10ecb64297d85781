/*
 * Implements a TeamCard assignment view whose logic lives in whoever subscribes to its events.
 * Callers push text and button state through properties whose setters run inside InvokeAction; the
 * text setters then recompute which info area is visible. Edits to the card number box restart a
 * one-shot timer, so TeamCardNumberChanged is raised once input has been quiet for the due time,
 * after which focus moves to OK. Button clicks are only relayed as events.
 */
using System;
using System.Windows.Forms;
using TelteBex;
using System.Threading;

namespace TaldeTra.Views
{
    public partial class MemberAssignmentForm : RalreTia.AtgFormBase
    {
        #region variables
        private readonly System.Threading.Timer m_TimerTeamCardNumberChange;
        /// <summary>
        /// Default quiet period in milliseconds, replaced in the constructor by the "InputDueTime"
        /// value of the TeamCard "Forms" settings when that section exists.
        /// </summary>
        private readonly int m_InputDueTime = 250;
        #endregion

        #region properties
        public string TeamCardNumber
        {
            get { return textBoxTeamCardNumber.Text; }
            set
            {
                InvokeAction(new MethodInvoker(() =>
                {
                    textBoxTeamCardNumber.Text = value;
                    // Must follow the assignment, because SetControlsVisibility reads the new text
                    // back through the getters.
                    SetControlsVisibility();
                }));
            }
        }

        public string CustomerName
        {
            get { return labelCustomerName.Text; }
            set
            {
                InvokeAction(new MethodInvoker(() =>
                {
                    labelCustomerName.Text = value;
                    SetControlsVisibility();
                }));
            }
        }

        public string Balance
        {
            get { return labelBalanceValue.Text; }
            set
            {
                InvokeAction(new MethodInvoker(() =>
                {
                    labelBalanceValue.Text = value;
                    SetControlsVisibility();
                }));
            }
        }

        public string ErrorDescription
        {
            get { return labelErrorDescription.Text; }
            set
            {
                InvokeAction(new MethodInvoker(() =>
                {
                    labelErrorDescription.Text = value;
                    SetControlsVisibility();
                }));
            }
        }

        /// <summary>
        /// Only the caller decides this; SetControlsVisibility never changes button state.
        /// </summary>
        public bool ButtonOkEnabled
        {
            get { return buttonOk.Enabled; }
            set
            {
                InvokeAction(new MethodInvoker(() =>
                    {
                        buttonOk.Enabled = value;
                    }
                ));
            }
        }

        public bool ButtonClearEnabled
        {
            get { return buttonClear.Enabled; }
            set
            {
                InvokeAction(new MethodInvoker(() =>
                {
                    buttonClear.Enabled = value;
                }
                ));
            }
        }

        public bool AllowTeamCardNumberChange
        {
            get{return textBoxTeamCardNumber.Enabled;}
            set
            {
                InvokeAction(new MethodInvoker(() =>
                {
                    textBoxTeamCardNumber.Enabled = value;
                }
                ));
            }
        }
        #endregion

        #region events
        public event EventHandler TeamCardNumberChanged;
        public event EventHandler ButtonOkClick;
        public event EventHandler ButtonClearClick;
        public event EventHandler ButtonCancelClick;
        #endregion

        #region ctor
        public MemberAssignmentForm(ILogWriter log, string createdBy) : base(log, createdBy)
        {
            InitializeComponent();

            var settings = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetSettingByKey("Forms");
            if (settings != null)
            {
                m_InputDueTime = settings.GetIntValue("InputDueTime", 250);
            }

            // Created without a due time, so it stays idle until Change is called. The callback
            // runs on a thread-pool thread, so TeamCardNumberChanged handlers are not on the UI
            // thread and should update the form through these properties.
            m_TimerTeamCardNumberChange = new System.Threading.Timer(state =>
            {
                if (TeamCardNumberChanged != null)
                    TeamCardNumberChanged(this, new EventArgs());

                InvokeAction(new MethodInvoker(() =>
                {
                    ActiveControl = buttonOk;
                }));
            });
        }

        #endregion

        #region event handlers
        void MemberAssignmentForm_Shown(object sender, EventArgs e)
        {
            ActiveControl = textBoxTeamCardNumber;
        }

        /// <summary>
        /// Example: number "123", empty error and name "Ann" shows the card info and hides the
        /// error; any error text instead shows the error and hides the info; an empty number hides
        /// both.
        /// </summary>
        private void SetControlsVisibility()
        {
            labelErrorDescription.Visible = !string.IsNullOrEmpty(TeamCardNumber) && 
                !string.IsNullOrEmpty(ErrorDescription);

            // Shown only if at least one of name or balance has text.
            panelTeamCardInfo.Visible = !string.IsNullOrEmpty(TeamCardNumber) && 
                string.IsNullOrEmpty(ErrorDescription) &&
                (!string.IsNullOrEmpty(CustomerName) || !string.IsNullOrEmpty(Balance));



        }

        private void textBoxTeamCardNumber_TextChanged(object sender, EventArgs e)
        {
            // Each change pushes the deadline back; with 250 ms, a barcode arriving as several
            // quick edits raises the event once, 250 ms after the last one. A period of Infinite
            // makes it fire at most once per restart.
            m_TimerTeamCardNumberChange.Change(m_InputDueTime, Timeout.Infinite);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if(ButtonOkClick != null) ButtonOkClick(this, new EventArgs());
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if(ButtonCancelClick != null) ButtonCancelClick(this, new EventArgs());
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            if (ButtonClearClick != null) ButtonClearClick(this, new EventArgs());
            
            // Runs after the Clear handlers, so focus returns to the number box for the next scan.
            ActiveControl = textBoxTeamCardNumber;
        }

        #endregion

        #region dispose/display methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
