/*
 * Stands in for a loyalty dialog that does nothing on screen. Show, CloseOK and Cancel each write
 * only one Info log line.
 */
using TelteBex;
using DrariRio;

namespace LoyaltyDialogs
{
    /// <summary>
    /// This is a null object stub implementation for the ILoyaltyDialog interface.
    /// </summary>
    internal class NullLoyaltyDialog : ILoyaltyDialog
    {
        /// <summary>
        /// Keeps the given writer for the log line each dialog method writes.
        /// </summary>
        public NullLoyaltyDialog(ILogWriter log)
        {
            mlog = log;
        }

        private ILogWriter mlog;
        #region ILoyaltyDialog Members

        public void Show()
        {
            mlog.Write(LogSeverityLevel.Info, "Show called on NullLoyaltyDialog");
        }

        public void CloseOK()
        {
            mlog.Write(LogSeverityLevel.Info, "CloseOK called on NullLoyaltyDialog");
        }

        public void Cancel()
        {
            mlog.Write(LogSeverityLevel.Info, "Cancel called on NullLoyaltyDialog");
        }

        #endregion

        /// <summary>
        /// Always false, even after Show is called.
        /// </summary>
        public bool Visible => false;
    }
}
