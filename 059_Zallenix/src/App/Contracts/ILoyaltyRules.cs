using TelteBex;
using AtgConnect;
using App.Connection;
using Checkout.Status;

namespace App.LoyaltyRules
{
    internal interface ILoyaltyRules
    {
        bool IsLocked(int checkId);
        void ShowMemberSummary(int checkId, string customerLine, string pointsLine);
        IMemberEntryInfo FindDiscount(int checkId);
        void LoadAttributes(int checkId, System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.ObjectAttributeElement> list);
        void RemoveRule(IMemberEntryInfo entryInfo);
        bool TryAddRule(int checkId, IMemberEntryInfo memberInfo);
    }
}
