using System.Drawing;
using System.Windows.Forms;
using DaltaDex;
using RalreTia;

namespace RalriNix
{
    /// <summary>
    /// Applies a member's reward to the check: shows the balances the reward can come from and,
    /// when given, the free parking fee. OK applies, Cancel leaves the check (only OK with readOnly).
    /// </summary>
    public class MemberRewardApplication : AtgFormBase
    {
        public MemberRewardApplication(DalrorexCustomer customer, string checkId, AtgDialogOptions options, bool readOnly, FreeParkingFee parkingFee)
            : base(AppLogging.PosLogger.GetLogWriter(), "MemberRewardApplication")
        {
            string text = string.Format("{0} {1}\nCheck {2}\nComp balance {3:0.00}\nPromo balances {4:0.00} / {5:0.00}",
                customer.FirstName, customer.LastName, checkId, customer.CompBalance, customer.Promo1Balance, customer.Promo2Balance);
            if (parkingFee != null)
            {
                text += string.Format("\nFree parking {0:0.00}", parkingFee.Price);
            }
            Controls.Add(new Label { AutoSize = false, Bounds = new Rectangle(20, 20, 460, 200), Font = new Font("Arial", 14F), Name = "lblReward", Text = text });
            var ok = new Button { Name = "btnOk", Text = "OK", Bounds = new Rectangle(380, 240, 100, 50) };
            ok.Click += (s, e) => DialogOK();
            Controls.Add(ok);
            if (!readOnly)
            {
                var cancel = new Button { Name = "btnCancel", Text = "Cancel", Bounds = new Rectangle(20, 240, 100, 50) };
                cancel.Click += (s, e) => DialogCancel();
                Controls.Add(cancel);
            }
            ClientSize = new Size(500, 310);
            options.SetTextColorOnControl(Controls);
            BackColor = options.Background;
        }
    }
}
