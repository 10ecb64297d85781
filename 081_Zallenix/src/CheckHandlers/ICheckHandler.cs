using CheckContexts;

namespace CheckHandlers
{
    /// <summary>
    /// Handles check processing, discounts and tenders, on top of the logout host's UI.
    /// </summary>
    internal interface ICheckHandler : LogoutHost.ILogoutHost
    {
        void ProcessCheck(CheckContext context);
        void ApplyDiscount(CheckContext context, string code);
        void ValidateCode(CheckContext context, string code);
        /// <summary>
        /// Takes a copy of the check context, not the live one.
        /// </summary>
        void HandleTender(CheckContextCopies.CheckContextCopy context);
    }
}
