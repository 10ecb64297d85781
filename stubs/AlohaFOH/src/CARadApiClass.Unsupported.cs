// Stand-in members of CARadApiClass that the POS front-of-house stand-in does not carry out: each fails
// with E_NOTIMPL, as a COM object does for a member it does not implement.
using System;

namespace AlohaFOHLib
{
    public partial class CARadApiClass : IARadApi10, IARadApi11, IARadApi13, IARadApi4, IARadApi7, IARadApi9, IARadApiEmployeeMagneticCard, IARadApiFutureOrder, IARadApiGetTable, IARadApiGetTable2, IARadApiSeats2, IARadCheckItems, IARadCheckRounding, IARadCombineTables, IARadCustomReport, IARadFenviviaFuncs21, IARadFenviviaFuncs22, IARadFenviviaFuncs23, IARadFenviviaFuncs24, IARadFenviviaFuncs25, IARadFenviviaFuncs26, IARadGiftCardBalance, IARadIncludedModifiers, IARadObjectAttribute, IARadPackagePromo, IARadQuantityCheckItem, IARadRit, IARadStoreItems, IARadSurcharge, IARadTableTransfer2, IARadTenderDialog, IARadTenderGroups, IARadTippablePayments, SybeDorAlohaBusinessObjects, SybeDorAlohaBusinessObjects2, SybeDorAlohaBusinessObjects3, SybeDorBeginItems, SybeDorCashDrawer, SybeDorCashDropStatus, SybeDorCheckInteraction, SybeDorClockInMessages, SybeDorEFreqHelper, SybeDorFenviviaHelper, SybeDorGetAlohaLicense, SybeDorGetCheckData, SybeDorLoyaltyHelper, SybeDorLoyaltyHelper2, SybeDorLoyaltyHelper4, SybeDorLoyaltyHelper5, SybeDorManagerConfirmDialog, SybeDorMessaging, SybeDorModifiers, SybeDorRefreshDisplay, IARadApi, IARadApi2, IARadApi3, IARadApi5, IARadApi6, IARadApi8, IARadApi12, IARadApiAddRefundTable, IARadApiClearDanglingOrderLock, IARadApiSetSeatName, IARadApiSuspendOrderingOnTable, IARadGetExtendedCheckData
    {
        void IARadApi10.AddGratuity(int p0, int p1, double p2)
        {
            throw FohState.NotSupported("AddGratuity");
        }

        void IARadApi9.SetHoldTime(int p0, int p1, int p2, int p3)
        {
            throw FohState.NotSupported("SetHoldTime");
        }

        void IARadApi9.SplitSeatMoveSelection(int p0, int p1, int p2, int p3, int p4)
        {
            throw FohState.NotSupported("SplitSeatMoveSelection");
        }

        void IARadApi4.QuantityPriceItem(int p0, int p1, double p2, bool p3)
        {
            throw FohState.NotSupported("QuantityPriceItem");
        }

        void IARadApi11.AddEqualPay(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("AddEqualPay");
        }

        string IARadApi13.GetExtendedEFreqError(int p0)
        {
            throw FohState.NotSupported("GetExtendedEFreqError");
        }

        int IARadApiEmployeeMagneticCard.IsEmployeeMagneticCardEnabled()
        {
            throw FohState.NotSupported("IsEmployeeMagneticCardEnabled");
        }

        void IARadApiFutureOrder.InjectingCachedOrder(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("InjectingCachedOrder");
        }

        void IARadApiGetTable.BeginGetTable(int p0, int p1, string p2)
        {
            throw FohState.NotSupported("BeginGetTable");
        }

        void IARadApiGetTable.EndGetTable(int p0)
        {
            throw FohState.NotSupported("EndGetTable");
        }

        void IARadApiGetTable2.BeginGetTable2(int p0, int p1)
        {
            throw FohState.NotSupported("BeginGetTable2");
        }

        void IARadApiSeats2.ChangeCurrentlySelectedSeat(int p0, int p1)
        {
            throw FohState.NotSupported("ChangeCurrentlySelectedSeat");
        }

        void IARadCheckItems.ChangeSize(int p0, int p1, int p2, int p3)
        {
            throw FohState.NotSupported("ChangeSize");
        }

        double IARadCheckItems.GetMenuItemPrice(int p0, int p1, int p2, out bool p3)
        {
            throw FohState.NotSupported("GetMenuItemPrice");
        }

        void IARadCheckRounding.GetCheckTotals(int p0, out double p1, out double p2, out double p3)
        {
            throw FohState.NotSupported("GetCheckTotals");
        }

        bool IARadCheckRounding.IsRoundingAdjustmentDisplayed(int p0)
        {
            throw FohState.NotSupported("IsRoundingAdjustmentDisplayed");
        }

        void IARadCombineTables.CombineTables(int p0, int p1, int[] p2)
        {
            throw FohState.NotSupported("CombineTables");
        }

        void IARadCombineTables.DetachTables(int p0, int p1, int p2, int[] p3)
        {
            throw FohState.NotSupported("DetachTables");
        }

        CombinedTableGroupDetails[] IARadCombineTables.GetAllCombinedTableGroups(int p0)
        {
            throw FohState.NotSupported("GetAllCombinedTableGroups");
        }

        void IARadCustomReport.PrintCustomReport(int p0, string p1)
        {
            throw FohState.NotSupported("PrintCustomReport");
        }

        void IARadFenviviaFuncs21.SwitchAndDisplayFOHScreen(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("SwitchAndDisplayFOHScreen");
        }

        void IARadFenviviaFuncs22.AddSavedCardToTable(int p0, int p1, string p2)
        {
            throw FohState.NotSupported("AddSavedCardToTable");
        }

        int IARadFenviviaFuncs22.ApplyPaymentSavedCard(int p0, int p1, int p2, double p3, double p4)
        {
            throw FohState.NotSupported("ApplyPaymentSavedCard");
        }

        int IARadFenviviaFuncs22.IsSavedCardAttached(int p0, int p1)
        {
            throw FohState.NotSupported("IsSavedCardAttached");
        }

        void IARadFenviviaFuncs22.LockTable(int p0, int p1)
        {
            throw FohState.NotSupported("LockTable");
        }

        void IARadFenviviaFuncs22.UnlockTable(int p0, int p1)
        {
            throw FohState.NotSupported("UnlockTable");
        }

        void IARadFenviviaFuncs24.AcceptTable(int p0, int p1, int p2, int p3)
        {
            throw FohState.NotSupported("AcceptTable");
        }

        void IARadFenviviaFuncs24.TransferTable(int p0, int p1, int p2, int p3)
        {
            throw FohState.NotSupported("TransferTable");
        }

        void IARadFenviviaFuncs25.ForcedLockTable(int p0, int p1)
        {
            throw FohState.NotSupported("ForcedLockTable");
        }

        int IARadFenviviaFuncs26.AddTableForcedLocked(int p0, int p1, int p2, string p3, int p4)
        {
            throw FohState.NotSupported("AddTableForcedLocked");
        }

        void IARadGiftCardBalance.GetGiftCardBalance(int p0, string p1, int p2)
        {
            throw FohState.NotSupported("GetGiftCardBalance");
        }

        IncludedModifier[] IARadIncludedModifiers.GetIncludedModifiers()
        {
            throw FohState.NotSupported("GetIncludedModifiers");
        }

        void IARadPackagePromo.ApplyPackagePromo(int p0, int p1, int p2, int p3)
        {
            throw FohState.NotSupported("ApplyPackagePromo");
        }

        void IARadPackagePromo.DeletePackagePromo(int p0, int p1, int p2, int p3, int p4)
        {
            throw FohState.NotSupported("DeletePackagePromo");
        }

        void IARadQuantityCheckItem.RepeatSelectedEntries(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("RepeatSelectedEntries");
        }

        void IARadStoreItems.StoreItems(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("StoreItems");
        }

        double IARadSurcharge.GetTenderSurcharge(int p0, int p1, double p2)
        {
            throw FohState.NotSupported("GetTenderSurcharge");
        }

        int IARadTableTransfer2.AcceptTransfer(int p0, int p1, int p2, int p3, int p4, string p5)
        {
            throw FohState.NotSupported("AcceptTransfer");
        }

        void IARadTenderDialog.SetTenderDialogIdentField(int p0, string p1)
        {
            throw FohState.NotSupported("SetTenderDialogIdentField");
        }

        TenderGroupTender[] IARadTenderGroups.GetTenderGroupTenders()
        {
            throw FohState.NotSupported("GetTenderGroupTenders");
        }

        TenderGroup[] IARadTenderGroups.GetTenderGroups()
        {
            throw FohState.NotSupported("GetTenderGroups");
        }

        TippablePaymentObject[] IARadTippablePayments.GetTippablePayments(int p0)
        {
            throw FohState.NotSupported("GetTippablePayments");
        }

        ItemInfoObject[] SybeDorAlohaBusinessObjects.GetCurrentLocalStateItemInfo(int p0)
        {
            throw FohState.NotSupported("GetCurrentLocalStateItemInfo");
        }

        EntryObject3[] SybeDorAlohaBusinessObjects3.GetEntryObject3(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("GetEntryObject3");
        }

        int[] SybeDorAlohaBusinessObjects3.GetPromoItemIds(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("GetPromoItemIds");
        }

        int SybeDorBeginItems.BeginItem(int p0, int p1, int p2, string p3, double p4, int p5, int p6, int p7)
        {
            throw FohState.NotSupported("BeginItem");
        }

        void SybeDorCashDrawer.AtgAssignDrawer(int p0, int p1, int p2, int p3)
        {
            throw FohState.NotSupported("AtgAssignDrawer");
        }

        void SybeDorCashDrawer.AtgOpenDrawer(int p0)
        {
            throw FohState.NotSupported("AtgOpenDrawer");
        }

        int SybeDorCashDropStatus.GetCashDropStatus(int p0, int p1)
        {
            throw FohState.NotSupported("GetCashDropStatus");
        }

        void SybeDorCheckInteraction.AtgOrderItems(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("AtgOrderItems");
        }

        void SybeDorClockInMessages.AcknowledgeClockInMessage(int p0, string p1)
        {
            throw FohState.NotSupported("AcknowledgeClockInMessage");
        }

        int SybeDorClockInMessages.GetClockInMessage(int p0, string p1, out string[] p2)
        {
            throw FohState.NotSupported("GetClockInMessage");
        }

        void SybeDorClockInMessages.GetPendingClockInMessageIds(int p0, int p1, int p2, out string[] p3)
        {
            throw FohState.NotSupported("GetPendingClockInMessageIds");
        }

        void SybeDorEFreqHelper.ApplyRealTimeDiscountsFromEFreq(int p0, int p1, int p2, int p3, int p4, int p5, ref eFreqPriceChange[] p6)
        {
            throw FohState.NotSupported("ApplyRealTimeDiscountsFromEFreq");
        }

        void SybeDorEFreqHelper.RemoveRealTimeEFrequencyDiscounts(int p0, int p1)
        {
            throw FohState.NotSupported("RemoveRealTimeEFrequencyDiscounts");
        }

        SeatDataObject[] SybeDorGetCheckData.AtgGetSeatData(int p0)
        {
            throw FohState.NotSupported("AtgGetSeatData");
        }

        void SybeDorLoyaltyHelper.AssignLoyaltyCards(int p0, int p1, int p2, int p3, ref LoyaltyMemberInfo[] p4)
        {
            throw FohState.NotSupported("AssignLoyaltyCards");
        }

        int[] SybeDorLoyaltyHelper.GetEntriesForCard(int p0, int p1, int p2, string p3)
        {
            throw FohState.NotSupported("GetEntriesForCard");
        }

        string[] SybeDorLoyaltyHelper.GetLoyaltyCardsOnCheck(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("GetLoyaltyCardsOnCheck");
        }

        void SybeDorLoyaltyHelper.SetLoyaltyPrintText(int p0, int p1, int p2, string p3, string p4, string p5, string p6)
        {
            throw FohState.NotSupported("SetLoyaltyPrintText");
        }

        int SybeDorLoyaltyHelper2.GetNumberOfVisitsForCard(string p0, int p1)
        {
            throw FohState.NotSupported("GetNumberOfVisitsForCard");
        }

        void SybeDorLoyaltyHelper4.ApplyProposeDiscountForLoyaltyCardEx(int p0, int p1, int p2, int p3, int p4, int p5, ref eFreqPriceChange[] p6, string p7, out string p8)
        {
            throw FohState.NotSupported("ApplyProposeDiscountForLoyaltyCardEx");
        }

        void SybeDorLoyaltyHelper4.DeleteLoyaltyMemberFromCheck(int p0, int p1, int p2, ref LoyaltyMemberInfo[] p3)
        {
            throw FohState.NotSupported("DeleteLoyaltyMemberFromCheck");
        }

        void SybeDorLoyaltyHelper5.RemoveEFrequencyDiscounts(int p0, int p1, int p2, int p3, int p4, int p5, ref LoyaltyMemberInfo[] p6)
        {
            throw FohState.NotSupported("RemoveEFrequencyDiscounts");
        }

        void SybeDorLoyaltyHelper5.SetLoyaltyStoreAttributes(int p0, ref IKeyValuePair[] p1)
        {
            throw FohState.NotSupported("SetLoyaltyStoreAttributes");
        }

        void SybeDorManagerConfirmDialog.BeginManagerConfirmDialog(int p0, string p1, int p2, SybeDorManagerConfirmDialogCallback p3)
        {
            throw FohState.NotSupported("BeginManagerConfirmDialog");
        }

        void SybeDorMessaging.ProcessMessage(int p0, int p1, int p2, byte[] p3)
        {
            throw FohState.NotSupported("ProcessMessage");
        }

        int SybeDorModifiers.AddModifier(int p0, int p1, int p2, int p3, int p4, string p5, double p6, int p7)
        {
            throw FohState.NotSupported("AddModifier");
        }

        void SybeDorModifiers.DeleteModifier(int p0, int p1, int p2)
        {
            throw FohState.NotSupported("DeleteModifier");
        }

        void SybeDorModifiers.ReplaceModifier(int p0, int p1, int p2, int p3, string p4, double p5, int p6)
        {
            throw FohState.NotSupported("ReplaceModifier");
        }
    }
}
