// Stand-in members of CUpiFohUtilClass that the POS front-of-house stand-in does not carry out: each fails
// with E_NOTIMPL, as a COM object does for a member it does not implement.
using System;

namespace AlohaFOHLib
{
    public partial class CUpiFohUtilClass : IUpiFohUtil5
    {
        int IUpiFohUtil.ApplyDebitPayment(int TermId, int CheckId, int TenderId, double amount, double Tip, string TrackInfo, string PinBlock)
        {
            throw FohState.NotSupported("ApplyDebitPayment");
        }

        int IUpiFohUtil.ApplyGiftCardPayment(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo)
        {
            throw FohState.NotSupported("ApplyGiftCardPayment");
        }

        int IUpiFohUtil.PMSInquiry(int TermId, string AccountID, out string xmlResponse)
        {
            throw FohState.NotSupported("PMSInquiry");
        }

        int IUpiFohUtil.PMSPostTxn(int TermId, int CheckId, int TenderId, int PostType, int PaymentId, string AccountID, string Selection, int SelectionNum, double amount, double Tip, out string xmlResponse)
        {
            throw FohState.NotSupported("PMSPostTxn");
        }

        int IUpiFohUtil.PMSPreauth(int TermId, string AccountID, double amount, out string xmlResponse)
        {
            throw FohState.NotSupported("PMSPreauth");
        }

        int IUpiFohUtil.ApplyPreAuth(int TermId, int CheckId, int TenderId, double amount, string CardId, string ExpDate, string TrackInfo, string startDate, string securityCode, string AVS)
        {
            throw FohState.NotSupported("ApplyPreAuth");
        }

        void IUpiFohUtil.ClosePreAuth(int TermId, int CheckId, double amount, double Tip, int PaymentId)
        {
            throw FohState.NotSupported("ClosePreAuth");
        }

        int IUpiFohUtil.GetTenderIDFromCardNumber(int TermId, string CardNumber)
        {
            throw FohState.NotSupported("GetTenderIDFromCardNumber");
        }

        void IUpiFohUtil.IncreasePreAuth(int TermId, int CheckId, double amount, int PaymentId)
        {
            throw FohState.NotSupported("IncreasePreAuth");
        }

        void IUpiFohUtil.PrintPreAuth(int TermId, int CheckId, double amount, int PaymentId)
        {
            throw FohState.NotSupported("PrintPreAuth");
        }

        int IUpiFohUtil.ApplyGiftCardPaymentEx(int TermId, int ManagerId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo)
        {
            throw FohState.NotSupported("ApplyGiftCardPaymentEx");
        }

        int IUpiFohUtil.ApplyGiftCardPaymentEx2(int TermId, int ManagerId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string validationCode, uint cvvPresenceIndicator)
        {
            throw FohState.NotSupported("ApplyGiftCardPaymentEx2");
        }
    }
}
