using System;
using TelteBex;

namespace BraviRel
{
    /// <summary>Where the back-office loyalty remoting objects are: the BOH server of the settings (environment SERVER).</summary>
    internal static class RemotingHelper
    {
        public static string GetServerName(ILogWriter logger)
        {
            string serverName = AtgSettings.Instance.BohServerName;
            if (logger != null)
            {
                logger.Write(LogSeverityLevel.Debug, "RemotingHelper.GetServerName is {0}", serverName);
            }
            return serverName;
        }

        /// <summary>"tcp://" and the server's address, without port; empty when no server is set.</summary>
        public static string GetServerUri(ILogWriter logger)
        {
            try
            {
                if (string.IsNullOrEmpty(GetServerName(logger)))
                {
                    return string.Empty;
                }
                return "tcp://" + AtgSettings.Instance.ServerAddress;
            }
            catch (Exception e)
            {
                if (logger != null)
                {
                    logger.WriteException("GetServerUri", e);
                }
            }
            return string.Empty;
        }
    }
}
