using System.Collections.Generic;
using System.Windows.Controls;
using ObdaTia.Core;

namespace ObdaTia.LoyaltyProviders.Givex.ViewModel
{
    /// <summary>
    /// The Givex provider (ZallenixPlugIns.ZallenixGivexLoyalty). This host has no Givex service to
    /// offer: it shows no tabs, and a start request is answered with an error in the host log.
    /// </summary>
    public class GivexLoyaltyVM : LoyaltyVM
    {
        public GivexLoyaltyVM(MainWindowVM mainWindow) : base(mainWindow)
        {
        }

        public override IEnumerable<LoyaltyTab> LoyaltyTabs
        {
            get { return new LoyaltyTab[0]; }
        }

        public override UserControl ConnectionDetails
        {
            get { return null; }
        }

        public override bool IsRunning { get; internal set; }

        public override void StartListening()
        {
            AddHostMessage(HostMessageVM.HostMessageType.Error, "", "Givex loyalty host is not available");
        }

        public override void StopListening()
        {
            IsRunning = false;
        }
    }
}
