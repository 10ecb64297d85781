// Stand-in members of FenviviaFuncsClass that the POS front-of-house stand-in does not carry out: each fails
// with E_NOTIMPL, as a COM object does for a member it does not implement.
using System;

namespace AlohaFOHLib
{
    public partial class FenviviaFuncsClass
    {
        string IFenviviaFuncs.AddDeliveryCustomer(int TermId, string DataXML)
        {
            throw FohState.NotSupported("AddDeliveryCustomer");
        }

        int IFenviviaFuncs.AddRefundTable(int TermId, int QueueId, int TableNum, string TableNameAsBSTR, int NumGuests, uint Reason, int ManagerId)
        {
            throw FohState.NotSupported("AddRefundTable");
        }

        void IFenviviaFuncs.AdjustPayment(int TermId, int CheckId, int PaymentId, double amount, double Tip)
        {
            throw FohState.NotSupported("AdjustPayment");
        }

        int IFenviviaFuncs.ApplyMemberPayment(int TermId, int CheckId, string MemberNumber, string MagcardData, double amount)
        {
            throw FohState.NotSupported("ApplyMemberPayment");
        }

        void IFenviviaFuncs.AssignDeliveryCustomer(int TermId, int CheckId, int QueueId, string DataXML)
        {
            throw FohState.NotSupported("AssignDeliveryCustomer");
        }

        void IFenviviaFuncs.AssignDeliveryDriver(int TermId, int DriverId, int TableId)
        {
            throw FohState.NotSupported("AssignDeliveryDriver");
        }

        void IFenviviaFuncs.AssignEFreqMember(int TermId, int EmpId, int TableId, int CheckId, string EFreqMemberId, string EFreqTrackInfo, int MgrIdOverrideMaxChecks, int MgrIdOverrideMagCardOnly, int MgrIdOverrideSeriesUse)
        {
            throw FohState.NotSupported("AssignEFreqMember");
        }

        void IFenviviaFuncs.AssignPriceChangeToTable(int terminalId, int TableId, int QueueId, int priceChangeId)
        {
            throw FohState.NotSupported("AssignPriceChangeToTable");
        }

        string IFenviviaFuncs.Authenticate(string Input)
        {
            throw FohState.NotSupported("Authenticate");
        }

        void IFenviviaFuncs.ChangePassword(int TermId, string Password, int bIsMagcard, int bClearOtherEmpsWithSameMagcard)
        {
            throw FohState.NotSupported("ChangePassword");
        }

        void IFenviviaFuncs.ChangePromiseTime(int TermId, int CheckId, int PromiseMinutes)
        {
            throw FohState.NotSupported("ChangePromiseTime");
        }

        int IFenviviaFuncs.CheckCategoryRequirements(int TermId, int CheckId)
        {
            throw FohState.NotSupported("CheckCategoryRequirements");
        }

        void IFenviviaFuncs.ClearDanglingOrderLock(int TermId)
        {
            throw FohState.NotSupported("ClearDanglingOrderLock");
        }

        void IFenviviaFuncs.ClearPassword(int TermId, int EmpId)
        {
            throw FohState.NotSupported("ClearPassword");
        }

        int IFenviviaFuncs.ConfirmDrawerBalance(int TermId, int EmployeeId, double dBalance)
        {
            throw FohState.NotSupported("ConfirmDrawerBalance");
        }

        void IFenviviaFuncs.DeleteCheckout(int TermId, int EmpId)
        {
            throw FohState.NotSupported("DeleteCheckout");
        }

        void IFenviviaFuncs.DeleteClockout(int TermId, int EmpId)
        {
            throw FohState.NotSupported("DeleteClockout");
        }

        void IFenviviaFuncs.DeleteDeliveryCustomer(int TermId, string DataXML)
        {
            throw FohState.NotSupported("DeleteDeliveryCustomer");
        }

        void IFenviviaFuncs.DeleteEFreqMember(int TermId, int EmpId, int TableId, int CheckId)
        {
            throw FohState.NotSupported("DeleteEFreqMember");
        }

        void IFenviviaFuncs.DeselectEntryAndChildren(int TermId, int CheckId, int EntryId)
        {
            throw FohState.NotSupported("DeselectEntryAndChildren");
        }

        void IFenviviaFuncs.EditDeliveryCustomer(int TermId, string DataXML)
        {
            throw FohState.NotSupported("EditDeliveryCustomer");
        }

        void IFenviviaFuncs.EndBreak(int TermId)
        {
            throw FohState.NotSupported("EndBreak");
        }

        int IFenviviaFuncs.EnterItem(int CheckId, int ItemNum, double Price)
        {
            throw FohState.NotSupported("EnterItem");
        }

        int IFenviviaFuncs.ExceptionModItem(int TermId, int ParentEntryId, int ExceptionModGroupId, int ItemId, string ItemName, double Price, int ModCodeId)
        {
            throw FohState.NotSupported("ExceptionModItem");
        }

        void IFenviviaFuncs.HoldUnorderedEntriesOnCheck(int TermId, int CheckId, int SelectedOnly)
        {
            throw FohState.NotSupported("HoldUnorderedEntriesOnCheck");
        }

        int IFenviviaFuncs.IsDrawerConfirmationNeeded(int TermId, int EmployeeId)
        {
            throw FohState.NotSupported("IsDrawerConfirmationNeeded");
        }

        int IFenviviaFuncs.IsPivotSeating(int EmpId, int RevId)
        {
            throw FohState.NotSupported("IsPivotSeating");
        }

        /// <summary>
        /// This stub always reports table service, whatever the site is set up for. The real FOH
        /// library reports which service type the site is actually configured for.
        /// </summary>
        bool IFenviviaFuncs.IsTableService()
        {
            return true;
        }

        void IFenviviaFuncs.LogDeboutMessage(string Text)
        {
            throw FohState.NotSupported("LogDeboutMessage");
        }

        string IFenviviaFuncs.LookupDeliveryCustomer(int TermId, string QueryXML)
        {
            throw FohState.NotSupported("LookupDeliveryCustomer");
        }

        void IFenviviaFuncs.LookupEFreqMember(int TermId, int EmpId, string LookupText)
        {
            throw FohState.NotSupported("LookupEFreqMember");
        }

        void IFenviviaFuncs.ManagerVoidSelectedItems(int TermId, int ManagerId, int CheckId, int VoidReasonId)
        {
            throw FohState.NotSupported("ManagerVoidSelectedItems");
        }

        int IFenviviaFuncs.ModItem(int TermId, int ParentEntryId, int ItemId, string ItemName, double Price, int ModCodeId)
        {
            throw FohState.NotSupported("ModItem");
        }

        int IFenviviaFuncs.ModItemEx(int TermId, int ParentEntryId, int ModGroupId, int ItemId, string ItemName, double Price, int ModCodeId)
        {
            throw FohState.NotSupported("ModItemEx");
        }

        void IFenviviaFuncs.MoveSelectedEntries(int TermId, int ManagerId, int FromCheckId, int ToCheckId)
        {
            throw FohState.NotSupported("MoveSelectedEntries");
        }

        void IFenviviaFuncs.PerformCashDrawerPaidInOut(int TermId, int EmpId, int MgrId, int DrawerId, double dAmount, int PetId, int bPrintChit)
        {
            throw FohState.NotSupported("PerformCashDrawerPaidInOut");
        }

        void IFenviviaFuncs.PerformCheckout(int TermId, double DeclaredCash)
        {
            throw FohState.NotSupported("PerformCheckout");
        }

        void IFenviviaFuncs.PerformCheckoutPaidInOut(int TermId, int EmpId, int MgrId, double dAmount, int PetId, int bPrintChit, int DrawerId, int TipEmpId, double dSales)
        {
            throw FohState.NotSupported("PerformCheckoutPaidInOut");
        }

        void IFenviviaFuncs.ReassignEFreqMember(int TermId, int EmpId, int TableId, int CheckId)
        {
            throw FohState.NotSupported("ReassignEFreqMember");
        }

        void IFenviviaFuncs.RecallOrder(int TermId, int QueueId, int TableId)
        {
            throw FohState.NotSupported("RecallOrder");
        }

        void IFenviviaFuncs.ReportOnEFreqMember(int TermId, int EmpId, string EFreqMemberId)
        {
            throw FohState.NotSupported("ReportOnEFreqMember");
        }

        void IFenviviaFuncs.ReportOnEFreqMemberOnCheck(int TermId, int EmpId, int CheckId)
        {
            throw FohState.NotSupported("ReportOnEFreqMemberOnCheck");
        }

        void IFenviviaFuncs.SelectAllEntriesOnCheckWithValue(int TermId, int CheckId, int Value)
        {
            throw FohState.NotSupported("SelectAllEntriesOnCheckWithValue");
        }

        void IFenviviaFuncs.SelectEntryAndChildren(int TermId, int CheckId, int EntryId)
        {
            throw FohState.NotSupported("SelectEntryAndChildren");
        }

        void IFenviviaFuncs.SelectEntryAndChildrenWithValue(int TermId, int CheckId, int EntryId, int Value)
        {
            throw FohState.NotSupported("SelectEntryAndChildrenWithValue");
        }

        void IFenviviaFuncs.SelectEqualPayGuest(int TermId, int CheckId, int GuestToSelect)
        {
            throw FohState.NotSupported("SelectEqualPayGuest");
        }

        void IFenviviaFuncs.SendStringToHardware(int TermId, DEVICE_IDS TypeOfDevice, int DeviceID, string StringToSend)
        {
            throw FohState.NotSupported("SendStringToHardware");
        }

        void IFenviviaFuncs.SetExpiredPassword(int TermId, int EmployeeId, string Password, int bIsMagcard)
        {
            throw FohState.NotSupported("SetExpiredPassword");
        }

        void IFenviviaFuncs.SetSeatName(int TermId, int TableId, int CheckId, int SeatNumber, string SeatName)
        {
            throw FohState.NotSupported("SetSeatName");
        }

        void IFenviviaFuncs.StartBreak(int TermId, int bIsBreakPaid, int TypeOfBreak)
        {
            throw FohState.NotSupported("StartBreak");
        }

        void IFenviviaFuncs.StartBreakEx(int TermId, int BreakRuleId, int BreakDetailIndex)
        {
            throw FohState.NotSupported("StartBreakEx");
        }

        void IFenviviaFuncs.TaxExemptCheck(int TermId, int CheckId, string TaxId, bool Exempt)
        {
            throw FohState.NotSupported("TaxExemptCheck");
        }

        int IFenviviaFuncs.TransferEFreqMember(int TermId, int EmpId, int TableId, int OldCheckId, int NewCheckId, DateTime OldDOB, DateTime NewDOB)
        {
            throw FohState.NotSupported("TransferEFreqMember");
        }

        void IFenviviaFuncs.UnassignDeliveryCustomer(int TermId, int CheckId, int QueueId, string DataXML)
        {
            throw FohState.NotSupported("UnassignDeliveryCustomer");
        }

        void IFenviviaFuncs.UnassignEFreqMember(int TermId, int EmpId, int TableId, int CheckId)
        {
            throw FohState.NotSupported("UnassignEFreqMember");
        }

        void IFenviviaFuncs.VoidSelectedItems(int TermId, int CheckId, int VoidReasonId)
        {
            throw FohState.NotSupported("VoidSelectedItems");
        }

        void IFenviviaFuncs.AddSavedCardToTable(int TermId, int TableId, string TrackInfo)
        {
            throw FohState.NotSupported("AddSavedCardToTable");
        }

        int IFenviviaFuncs.AddTableSavedCard(int TermId, int QueueId, string trackInfoForTableName, int NumGuests)
        {
            throw FohState.NotSupported("AddTableSavedCard");
        }

        int IFenviviaFuncs.ApplyPaymentSavedCard(int TermId, int CheckId, int TenderId, double amount, double Tip)
        {
            throw FohState.NotSupported("ApplyPaymentSavedCard");
        }

        void IFenviviaFuncs.DenyPaymentForFiscalCheck(int TermId, int CheckId)
        {
            throw FohState.NotSupported("DenyPaymentForFiscalCheck");
        }

        void IFenviviaFuncs.DisableHoldFunctionOnFOH(int TermId, int TableId, bool disableFeature)
        {
            throw FohState.NotSupported("DisableHoldFunctionOnFOH");
        }

        string IFenviviaFuncs.GetCheckEntriesNew(int TermId, int CheckId)
        {
            throw FohState.NotSupported("GetCheckEntriesNew");
        }

        int IFenviviaFuncs.IsSavedCardAttached(int TermId, int TableId)
        {
            throw FohState.NotSupported("IsSavedCardAttached");
        }

        void IFenviviaFuncs.LockTable(int TermId, int TableId)
        {
            throw FohState.NotSupported("LockTable");
        }

        void IFenviviaFuncs.PerformTipOut(int TermId, int EmpId, int MgrId, double amount, int PetId, int empReceivingTipId, int DrawerId, int printChit)
        {
            throw FohState.NotSupported("PerformTipOut");
        }

        void IFenviviaFuncs.SwitchAndDisplayFOHScreen(int TermId, int CheckId, int screenID)
        {
            throw FohState.NotSupported("SwitchAndDisplayFOHScreen");
        }

        void IFenviviaFuncs.TransferATOOrderToServer(int TermId, int TableId)
        {
            throw FohState.NotSupported("TransferATOOrderToServer");
        }

        void IFenviviaFuncs.UnlockTable(int TermId, int TableId)
        {
            throw FohState.NotSupported("UnlockTable");
        }

        double IFenviviaFuncs.GetDrawerBalance(int DrawerId)
        {
            throw FohState.NotSupported("GetDrawerBalance");
        }

        int[] IFenviviaFuncs.GetDrawersAssignedToEmployee(int EmpId)
        {
            throw FohState.NotSupported("GetDrawersAssignedToEmployee");
        }

        int IFenviviaFuncs.GetEFreqStatus(int TermId, int CheckId)
        {
            throw FohState.NotSupported("GetEFreqStatus");
        }

        int[] IFenviviaFuncs.GetEmployeesAssignedToDrawer(int DrawerId)
        {
            throw FohState.NotSupported("GetEmployeesAssignedToDrawer");
        }

        void IFenviviaFuncs.GetEqualPaySplitGuestCount(int TermId, int CheckId, out int NumberOfSplits)
        {
            throw FohState.NotSupported("GetEqualPaySplitGuestCount");
        }

        string IFenviviaFuncs.GetExtendedEFreqError(int TermId)
        {
            throw FohState.NotSupported("GetExtendedEFreqError");
        }

        int IFenviviaFuncs.GetMenuID(int TermId)
        {
            throw FohState.NotSupported("GetMenuID");
        }

        int IFenviviaFuncs.GetNewOrder(int TermId)
        {
            throw FohState.NotSupported("GetNewOrder");
        }

        int IFenviviaFuncs.GetPaymentStatus(int TermId, int PaymentId)
        {
            throw FohState.NotSupported("GetPaymentStatus");
        }

        void IFenviviaFuncs.TransferTable(int TermId, int TableId, int FromEmployeeId, int ToEmployeeId)
        {
            throw FohState.NotSupported("TransferTable");
        }

        void IFenviviaFuncs.AcceptTable(int TermId, int EmpId, int SourceTableId, int TargetTableId)
        {
            throw FohState.NotSupported("AcceptTable");
        }

        int IFenviviaFuncs.ModItemEx2(int TermId, int ParentEntryId, int ModGroupId, int ItemId, string ItemName, double Price, int ModCodeId, uint Unit)
        {
            throw FohState.NotSupported("ModItemEx2");
        }

        void IFenviviaFuncs.LockOrderMode(int TermId, int CheckId)
        {
            throw FohState.NotSupported("LockOrderMode");
        }

        void IFenviviaFuncs.UnlockOrderMode(int TermId, int CheckId)
        {
            throw FohState.NotSupported("UnlockOrderMode");
        }

        int IFenviviaGiftCardActivation.GetGiftCardActivationStatus(int TermId, int GiftCardId, out string Reason)
        {
            throw FohState.NotSupported("GetGiftCardActivationStatus");
        }

        void IFenviviaGiftCardActivation.QueryGiftCardBalance(int TermId, string GiftCardData, bool IsSwipe)
        {
            throw FohState.NotSupported("QueryGiftCardBalance");
        }

        int IFenviviaGiftCardActivation.SaleGiftCard(int TermId, int TableId, int CheckId, int ItemId, string GiftCardData, bool IsSwipe, double amount)
        {
            throw FohState.NotSupported("SaleGiftCard");
        }

        int IFenviviaGiftCardActivation.SaleGiftCardRange(int TermId, int TableId, int CheckId, int ItemId, double amount, int Quantity, string GiftCardDataStart, string GiftCardDataEnd, bool IsSwipe)
        {
            throw FohState.NotSupported("SaleGiftCardRange");
        }

        void IFenviviaGiftCardActivation.VoidGiftCard(int TermId, int TableId, int CheckId, int EntryId)
        {
            throw FohState.NotSupported("VoidGiftCard");
        }
    }
}
