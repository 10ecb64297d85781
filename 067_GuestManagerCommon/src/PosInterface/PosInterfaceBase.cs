using System;
using System.ServiceModel;

namespace GuestManagerCommon.PosInterface
{
    /// <summary>
    /// Base class for POS interfaces
    /// </summary>
    public abstract class PosInterfaceBase
    {
        /// <summary>
        /// Event that's fired to log errors 
        /// </summary>
        public event Action<string> ErrorLog;
        
        /// <summary>
        /// Event that's fired to log warnings 
        /// </summary>
        public event Action<string> WarningLog;

        /// <summary>
        /// Event that's fired to log info messages 
        /// </summary>
        public event Action<string> InfoLog;
        
        /// <summary>
        /// Event that's fired to log debug messages 
        /// </summary>
        public event Action<string> DebugLog;


        /// <summary>
        /// Formatting runs only when a handler is attached. Only then does a null format, or too
        /// few Args for the placeholders, throw.
        /// </summary>
        protected void LogError(string Format, params object[] Args)
        {
            if (ErrorLog != null)
                ErrorLog(String.Format(Format, Args));
        }

        protected void LogWarning(string Format, params object[] Args)
        {
            if (WarningLog != null)
                WarningLog(String.Format(Format, Args));
        }

        protected void LogInfo(string Format, params object[] Args)
        {
            if (InfoLog != null)
                InfoLog(String.Format(Format, Args));
        }

        protected void LogDebug(string Format, params object[] Args)
        {
            if (DebugLog != null)
                DebugLog(String.Format(Format, Args));
        }
    }
}
