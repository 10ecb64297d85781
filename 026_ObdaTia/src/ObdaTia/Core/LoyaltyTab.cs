/*
 * Pairs a tab caption with the UserControl shown for that tab; both are fixed at construction.
 */
using System.Windows.Controls;
using System.Xml.Serialization;

namespace ObdaTia.Core
{
    public class LoyaltyTab
    {
        public LoyaltyTab(string tabName, UserControl control)
        {
            TabName = tabName;
            Control = control;
        }
        public readonly string TabName;
        public readonly UserControl Control;
    }
}
