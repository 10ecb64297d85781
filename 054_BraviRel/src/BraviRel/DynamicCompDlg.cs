/*
 * Runs the dynamic comp dialog as a reusable form. A card number arrives either typed (then
 * Reasons) or swiped (MagCardHandler). Both paths go through LoadReasons, which hands the trimmed
 * text to CardNumberEntered and lists what it returns. OK parses the amount, passes card and
 * amount to AmountEntered, and hides the form. Show resets every field, so the same instance can
 * be reopened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using AlohaFOHLib;
using RalreTia;
using TelteBex;

namespace BraviRel
{
    /// <summary>
    /// The dynamic comp dialog: a card number (typed or swiped) lists the comp reasons of its
    /// card series, the cashier picks one and enters the amount, and OK asks for the value to be
    /// added to the card. The controller answers both steps through the two events.
    /// </summary>
    public class DynamicCompDlg : AtgFormBase
    {
        /// <summary>
        /// Gets the card text and returns the reasons to list; LoadReasons adds them in the order
        /// returned.
        /// </summary>
        public delegate IList<ListBoxData> ListValues(string cardLabel);

        /// <summary>
        /// Receives the trimmed card text and the parsed amount; the handler fills balance.
        /// </summary>
        public delegate bool ProcessDollarEntered(string CardNumber, double amount, out double balance);

        public event ListValues CardNumberEntered;

        public event ProcessDollarEntered AmountEntered;

        /// <summary>
        /// Used only to show the invalid-amount message.
        /// </summary>
        private readonly AlohaActivityHandler activityHandler;
        private readonly TextBox txtCard = new TextBox();
        private readonly ListBox lstReasons = new ListBox();
        private readonly TextBox txtAmount = new TextBox();
        /// <summary>
        /// Taken from options.Default2 and written back into the amount box on each Show; null
        /// becomes empty.
        /// </summary>
        private readonly string defaultAmount;

        public DynamicCompDlg(NumberPadOptions options, ILogWriter log, InterceptAlohaPeripherals peripherals, IMagCardHelper validator, AlohaActivityHandler activityHandler)
            : base(log, "DynamicCompDlg")
        {
            this.activityHandler = activityHandler;
            defaultAmount = options.Default2;
            // Hooks peripheral card swipes to this form with the given validator; Show later sets
            // MagCardHelper anew.
            SetMagCardInterception(typeof(MagCardListener), new AtgLoyaltyInterceptor(peripherals), validator);

            Text = options.Message;
            BackColor = options.Background;
            ForeColor = options.TextColor;
            ClientSize = new Size(420, 330);
            var lblCard = new Label { Text = options.Label1, Location = new Point(12, 15), AutoSize = true };
            txtCard.SetBounds(130, 12, 270, 24);
            var btnReasons = new Button { Text = "Reasons", ForeColor = Color.Black, BackColor = SystemColors.Control };
            btnReasons.SetBounds(130, 42, 100, 28);
            lstReasons.SetBounds(12, 78, 388, 140);
            var lblAmount = new Label { Text = options.Label2, Location = new Point(12, 233), AutoSize = true };
            txtAmount.SetBounds(130, 230, 120, 24);
            var btnOK = new Button { Text = "OK", ForeColor = Color.Black, BackColor = SystemColors.Control };
            btnOK.SetBounds(200, 280, 95, 34);
            var btnCancel = new Button { Text = "Cancel", ForeColor = Color.Black, BackColor = SystemColors.Control };
            btnCancel.SetBounds(305, 280, 95, 34);
            Controls.AddRange(new Control[] { lblCard, txtCard, btnReasons, lstReasons, lblAmount, txtAmount, btnOK, btnCancel });

            // Reasons and OK first pass the click to OnResetLogoutTimerBtnClick; Cancel does not.
            btnReasons.Click += (s, e) => { OnResetLogoutTimerBtnClick(s, e); LoadReasons(); };
            btnOK.Click += (s, e) => { OnResetLogoutTimerBtnClick(s, e); EnterAmount(); };
            btnCancel.Click += (s, e) => DialogCancel(HideDontClose);
        }

        /// <summary>The card number entered or swiped.</summary>
        public string Value1
        {
            get { return txtCard.Text.Trim(); }
        }

        /// <summary>The comp reason picked; null while none is.</summary>
        public ListBoxData ListBoxSelectedData
        {
            get { return lstReasons.SelectedItem as ListBoxData; }
        }

        /// <summary>
        /// Clears the card, the reasons and the amount before showing, so nothing from the previous
        /// use carries over.
        /// </summary>
        public void Show(IMagCardHelper magCardValidator)
        {
            MagCardHelper = magCardValidator;
            txtCard.Text = string.Empty;
            txtAmount.Text = defaultAmount ?? string.Empty;
            lstReasons.Items.Clear();
            Show();
        }

        /// <summary>
        /// A swipe fills the card box and loads the reasons at once, with no button press.
        /// </summary>
        public override void MagCardHandler()
        {
            txtCard.Text = MagCardData.CardNumber;
            LoadReasons();
        }

        private void LoadReasons()
        {
            // Cleared before the subscriber check, so with no handler the list ends empty.
            lstReasons.Items.Clear();
            if (CardNumberEntered == null)
            {
                return;
            }
            foreach (ListBoxData reason in CardNumberEntered(Value1))
            {
                lstReasons.Items.Add(reason);
            }
            // The first reason is preselected. An empty list leaves ListBoxSelectedData null.
            if (lstReasons.Items.Count > 0)
            {
                lstReasons.SelectedIndex = 0;
            }
        }

        private void EnterAmount()
        {
            double amount;
            // With Currency style in the current culture, en-US "$12.50" gives 12.5 and "(5)"
            // gives -5. Text such as "abc" fails, shows the message and keeps the dialog open.
            if (!double.TryParse(txtAmount.Text, NumberStyles.Currency, CultureInfo.CurrentCulture, out amount))
            {
                activityHandler.ShowMessageBox("The amount entered is not a valid amount", null, null, null, null);
                return;
            }
            double balance;
            if (AmountEntered != null)
            {
                AmountEntered(Value1, amount, out balance);
            }
            // Hides the form whether or not a handler is attached.
            DialogOK(HideDontClose);
        }
    }
}
