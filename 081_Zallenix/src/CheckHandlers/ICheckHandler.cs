using CheckContexts;

namespace CheckHandlers
{
    /// <summary>
    /// Shows the mobile ID pads for redeem and void and the payment confirmation, on top of the
    /// logout host's UI.
    /// </summary>
    internal interface ICheckHandler : LogoutHost.ILogoutHost
    {
        void ShowMobileIdPad(CheckContext context);
        void ShowRedeemMobileIdPad(CheckContext context, string mobileId);
        void ShowVoidMobileIdPad(CheckContext context, string mobileId);
        /// <summary>
        /// Takes a copy of the check context, not the live one.
        /// </summary>
        void ShowPaymentConfirmation(CheckContextCopies.CheckContextCopy context);
    }
}
