/*
 * Manages the member entry on a check. It can read, set or remove the entry, clear an invalid
 * account, show customer and points lines, and load attribute elements.
 */
using TelteBex;
using AtgConnect;
using App.Connection;
using Checkout.Status;

namespace App.MemberEntries
{
    internal interface IMemberEntries
    {
        bool ClearInvalidMemberAccount(int checkId);
        void ShowMemberSummary(int checkId, string customerLine, string pointsLine);
        IMemberEntryInfo GetMemberEntry(int checkId);
        void LoadAttributes(int checkId, System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.ObjectAttributeElement> list);
        void RemoveMemberEntry(IMemberEntryInfo entryInfo);
        bool TrySetMemberAccount(int checkId, IMemberEntryInfo memberInfo);
    }
}
