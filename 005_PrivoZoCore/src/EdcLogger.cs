/*
 * Sends log text to the host's debug-message function, tagged with the plugin name given at
 * construction. Each level is written one step lower on the host's scale: Severe goes to ERRORMSG,
 * Error to WARNINGMSG, Warning to INFOMSG, Info to TRACEMSG and Status to DETAILMSG. The Severe,
 * Error and Warning exception overloads then also write the exception's message, source and stack
 * trace at the same level, while Info and Status drop the exception.
 */
namespace PrivoZo.Core
{
    using EdcSvr.UpiClient.Interop;
    using System;

    public sealed class EdcLogger : IEDCLoggerEx
    {
        string pluginname;

        IEdcUPIFunctions edcUPIFuncs;

        /// <summary>
        /// Kept private so no instance exists without a plugin name and a host object.
        /// </summary>
        private EdcLogger()
        {
        }

        public EdcLogger(string str)
        {
            this.pluginname = str;
            // Each logger creates its own EdcClass and sends all output through it as
            // IEdcUPIFunctions.
            this.edcUPIFuncs = (IEdcUPIFunctions)new EdcClass();
        }

        public void Severe(string str)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.ERRORMSG, this.pluginname, str);
        }

        public void Error(string str)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.WARNINGMSG, this.pluginname, str);
        }

        public void Warning(string str)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.INFOMSG, this.pluginname, str);
        }

        /// <summary>
        /// Info is an explicit implementation, so unlike Severe, Error, Warning and Status it can
        /// only be called through the interface.
        /// </summary>
        void IEDCLogger.Info(string str)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.TRACEMSG, this.pluginname, str);
        }

        public void Status(string str)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.DETAILMSG, this.pluginname, str);
        }

        void IEDCLoggerEx.Severe(string str, Exception ex)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.ERRORMSG, this.pluginname, str);
            DumpException(DEBUGMESSAGELEVEL.ERRORMSG, this.pluginname, ex);
        }

        void IEDCLoggerEx.Error(string str, Exception ex)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.WARNINGMSG, this.pluginname, str);
            DumpException(DEBUGMESSAGELEVEL.WARNINGMSG, this.pluginname, ex);
        }

        void IEDCLoggerEx.Warning(string str, Exception ex)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.INFOMSG, this.pluginname, str);
            DumpException(DEBUGMESSAGELEVEL.INFOMSG, this.pluginname, ex);
        }

        /// <summary>
        /// The exception is not written at Info or Status level.
        /// </summary>
        void IEDCLoggerEx.Info(string str, Exception ex)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.TRACEMSG, this.pluginname, str);
        }

        void IEDCLoggerEx.Status(string str, Exception ex)
        {
            this.edcUPIFuncs.DebugMessage(DEBUGMESSAGELEVEL.DETAILMSG, this.pluginname, str);
        }

        private void DumpException(DEBUGMESSAGELEVEL level, string plugin, Exception ex)
        {
            this.edcUPIFuncs.DebugMessage(level, plugin, "<Exception       > : " + ex.Message);
            this.edcUPIFuncs.DebugMessage(level, plugin, "<Exception Source> : " + ex.Source);
            // StackTrace is null for an exception that was never thrown, so that case yields one
            // empty trace line. Splitting on '\n' alone leaves any '\r' at line ends.
            string[] stackTraceLines = (ex.StackTrace ?? string.Empty).Split('\n');
            foreach (string line in stackTraceLines)
            {
                this.edcUPIFuncs.DebugMessage(level, plugin, "<Stack Trace     > : " + line);
            }

            // An empty trailing trace line marks the end of the dump.
            this.edcUPIFuncs.DebugMessage(level, plugin, "<Stack Trace     > : ");
        }
    }
}
