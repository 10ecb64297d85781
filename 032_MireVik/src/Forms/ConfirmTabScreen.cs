using System.Drawing;
using TelteBex;
using SybeDorPayPalServer;

namespace MireVik.Forms
{
    /// <summary>
    /// Confirms the payment from a chosen tab: the amount and tip are entered on the payment
    /// screen, starting from the check total and the tab's own gratuity.
    /// </summary>
    public class ConfirmTabScreen : AdjustPaymentScreen
    {
        private readonly SybeDorPayPalServer.SybeDorPayPalServer server;

        public Tab Tab;

        public ConfirmTabScreen(ILogWriter l, string createdBy, Rectangle rect, SybeDorPayPalServer.SybeDorPayPalServer server)
            : base(l, createdBy, rect)
        {
            this.server = server;
        }

        public void Load(Tab tab, double checkTotal, double? maxTipAmount)
        {
            Tab = tab;
            MaxTipAmount = maxTipAmount;
            InitLabels(checkTotal, tab.gratuity == null ? 0 : tab.gratuity.CalculateGratuity(checkTotal));
            Text = tab.customerName;
        }
    }
}
