/*
 * Adapts both logger interfaces to a log4net logger named after the plugin. Severe maps to Fatal
 * and Status shares Info, and the exception overloads pass the exception through to log4net. Every
 * member is an explicit interface implementation, so callers reach them only through IEDCLogger or
 * IEDCLoggerEx.
 */
using System;
using log4net;

namespace PrivoZo.Core
{
    public sealed class Log4NetLogger : IEDCLoggerEx
    {
        string pluginname;

        /// <summary>
        /// Leaves logger null, so the public field must be assigned before any log call or that
        /// call throws NullReferenceException.
        /// </summary>
        public Log4NetLogger()
        {
        }

        public Log4NetLogger(string str)
        {
            pluginname = str;
            // log4net returns the same logger for the same name, so instances with one plugin name
            // share its configuration.
            logger = LogManager.GetLogger(pluginname);
        }

        public ILog logger;


        void IEDCLoggerEx.Severe(string str, Exception ex)
        {
            logger.Fatal(str, ex);
        }

        void IEDCLoggerEx.Error(string str,Exception ex)
        {
            logger.Error(str, ex);
        }

        void IEDCLoggerEx.Warning(string str, Exception ex)
        {
            logger.Warn(str, ex);
        }

        void IEDCLoggerEx.Info(string str, Exception ex)
        {
            logger.Info(str, ex);
        }

        void IEDCLoggerEx.Status(string str, Exception ex)
        {
            logger.Info(str, ex);
        }

        void IEDCLogger.Severe(string str)
        {
            logger.Fatal(str);
        }

        void IEDCLogger.Error(string str)
        {
            logger.Error(str);
        }

        void IEDCLogger.Warning(string str)
        {
            logger.Warn(str);
        }

        void IEDCLogger.Info(string str)
        {
            logger.Info(str);
        }

        void IEDCLogger.Status(string str)
        {
            logger.Info(str);
        }

    }

}
