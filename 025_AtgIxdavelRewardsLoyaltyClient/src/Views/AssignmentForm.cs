using System;
using TelteBex;
using RalreTia;

namespace AtgIxdavelRewardsLoyaltyClient.Views
{
    /// <summary>
    /// The card number pad: a key-in, swipe or scan of the card number. OK and Cancel (and the
    /// time-out, which cancels) are handed to the activity, which processes the number and closes
    /// the form.
    /// </summary>
    public class AssignmentForm : NumberPad
    {
        public event EventHandler ButtonOkClick;
        public event EventHandler ButtonCancelClick;

        public AssignmentForm(NumberPadOptions options, ILogWriter log, IMagCardInterceptor magCardInterceptor, IMagCardHelper magCardHelper, string createdBy)
            : base(options, log, magCardInterceptor, magCardHelper, createdBy)
        {
        }

        protected override void DialogOK()
        {
            ButtonOkClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void DialogCancel()
        {
            ButtonCancelClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
