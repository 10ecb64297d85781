/*
 * Builds the member dialog in code: a fixed-size label with the member's text, an OK button, and a
 * Cancel button only when not readOnly. Each button calls the base class's DialogOK or
 * DialogCancel.
 */
using System.Drawing;
using System.Windows.Forms;
using DaltaDex;
using RalreTia;

namespace RalriNix
{
    /// <summary>
    /// Shows the chosen member's card, points and balances for the check; OK closes it. With
    /// readOnly there is only OK, otherwise Cancel goes back.
    /// </summary>
    public class MemberInformation : AtgFormBase
    {
        public MemberInformation(DalrorexCustomer customer, string checkId, AtgDialogOptions options, bool readOnly)
            : base(AppLogging.PosLogger.GetLogWriter(), "MemberInformation")
        {
            // The label's fixed bounds hold six lines, and balances show two decimals, so 12.5
            // appears as 12.50.
            var lines = new Label
            {
                AutoSize = false,
                Bounds = new Rectangle(20, 20, 460, 200),
                Font = new Font("Arial", 14F),
                Name = "lblMemberInfo",
                Text = string.Format("{0} {1}\nCard {2}\nPoints {3}\nComp balance {4:0.00}\nOpen awards {5:0.00}\nCheck {6}",
                    customer.FirstName, customer.LastName, customer.CardNumber, customer.PointsBalance, customer.CompBalance, customer.OpenAwardsBalance, checkId)
            };
            // OK sits at the right and Cancel at the left of the 500 by 310 client area.
            var ok = new Button { Name = "btnOk", Text = "OK", Bounds = new Rectangle(380, 240, 100, 50) };
            ok.Click += (s, e) => DialogOK();
            Controls.Add(lines);
            Controls.Add(ok);
            if (!readOnly)
            {
                var cancel = new Button { Name = "btnCancel", Text = "Cancel", Bounds = new Rectangle(20, 240, 100, 50) };
                cancel.Click += (s, e) => DialogCancel();
                Controls.Add(cancel);
            }
            ClientSize = new Size(500, 310);
            // Colors are applied after every control is added, so the Cancel button gets them too.
            options.SetTextColorOnControl(Controls);
            BackColor = options.Background;
        }
    }
}
