/*
 * A borderless view for redeeming card points: it shows the card number, customer, balance and
 * points to redeem in labels, and turns its four button clicks into public events for outside code
 * to handle. Each property setter routes its control change through InvokeAction from the base
 * class. RedeemPointsValid ties together a stored flag, the points label color and the information
 * message. OK starts disabled in the designer and changes only through ButtonOkEnabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelteBex;
using RalreTia;

namespace TaldeTra.Views
{
    public partial class RedemptionForm : AtgFormBase
    {
        private const string LabelInfoValidText = "Please select items to redeem.";
        private const string LabelInfoInvalidText = "Not enough points to redeem, please unselect some items.";

        /// <summary>
        /// Read once in the constructor so that a switch back from red restores the designer's
        /// color.
        /// </summary>
        private readonly Color m_LabelRedeemPointsValueDefaultForeColor;
        private readonly Color LabelRedeemPointsInvalidColor = Color.Red;

        /// <summary>
        /// Starts true, which matches the valid message the constructor sets.
        /// </summary>
        private bool m_RedeemPointsValid = true;

        public RedemptionForm(ILogWriter log, string createdBy)
            : base(log, createdBy)
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the label does not exist before it.
            m_LabelRedeemPointsValueDefaultForeColor = labelRedeemPointsValue.ForeColor;

            labelInformation.Text = LabelInfoValidText;
        }

        #region Public Properties

        public string TeamCardNumber
        {
            get { return labelTeamCardNumberValue.Text; }
            set { InvokeAction(() => { labelTeamCardNumberValue.Text = value; }); }
        }

        public string CustomerName
        {
            get { return labelCustomerName.Text; }
            set { InvokeAction(() => { labelCustomerName.Text = value; }); }
        }

        public string Balance
        {
            get { return labelBalanceValue.Text; }
            set { InvokeAction(() => { labelBalanceValue.Text = value; }); }
        }

        public string RedeemPoints
        {
            get { return labelRedeemPointsValue.Text; }
            set { InvokeAction(() => { labelRedeemPointsValue.Text = value; }); }
        }

        public bool RedeemPointsValid
        {
            get { return m_RedeemPointsValid; }
            set
            {
                InvokeAction(() =>
                {
                    m_RedeemPointsValid = value;
                    // Setting false turns the points red and shows the not-enough-points message,
                    // and setting true restores both. This setter leaves buttonOk alone, so
                    // callers must set ButtonOkEnabled themselves.
                    labelRedeemPointsValue.ForeColor = value ? m_LabelRedeemPointsValueDefaultForeColor : LabelRedeemPointsInvalidColor;
                    labelInformation.Text = value ? LabelInfoValidText : LabelInfoInvalidText;
                });
            }
        }

        public bool ButtonOkEnabled
        {
            get { return buttonOk.Enabled; }
            set { InvokeAction(() => { buttonOk.Enabled = value; }); }
        }

        #endregion Public Properties

        #region Events

        public event EventHandler ButtonOkClick;
        public event EventHandler ButtonCancelClick;
        public event EventHandler ButtonValidateSelectedClick;
        public event EventHandler ButtonValidateAllClick;

        #endregion Events

        /// <summary>
        /// Runs when the form is first displayed.
        /// </summary>
        private void RedemptionForm_Shown(object sender, EventArgs e)
        {
            // Set focus to the first button
            ActiveControl = buttonValidateSelected;
        }

        /// <summary>
        /// Re-raises the click with this form as sender and empty args. With no subscriber, the
        /// click does nothing, and the other three handlers work the same way.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (ButtonOkClick != null)
            {
                ButtonOkClick(this, new EventArgs());
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (ButtonCancelClick != null)
            {
                ButtonCancelClick(this, new EventArgs());
            }
        }

        private void buttonValidateSelected_Click(object sender, EventArgs e)
        {
            if (ButtonValidateSelectedClick != null)
            {
                ButtonValidateSelectedClick(this, new EventArgs());
            }
        }

        private void buttonValidateAll_Click(object sender, EventArgs e)
        {
            if (ButtonValidateAllClick != null)
            {
                ButtonValidateAllClick(this, new EventArgs());
            }
        }
    }
}
