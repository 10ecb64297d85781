/*
 * Receives lifecycle events for the plug-in. Start and stop are only logged; end of day logs and
 * then calls FenviviaStopped with null on the AlohaEntities singleton. Remote start and end set a
 * static RemotingEnabled flag. Exceptions from the logging and stop calls are caught and written
 * to the same Debout log instead of reaching the caller.
 */
using SybeDorServiceProxy;
using TelteBex;

namespace AtgConnect
{
    class AtgConnectFenviviaEventHandler : SybeDorPlugInFenviviaEventHandler
    {
        /// <summary>
        /// False until RemoteStarted runs; being static, it is shared by all instances.
        /// </summary>
        public static bool RemotingEnabled { get; private set; }

        public void FenviviaStarted()
        {
          try
          {
            AlohaEntities.Debout.Write(LogSeverityLevel.Info, "FenviviaStarted Called");
          }
          catch (System.Exception ex)
          {
            AlohaEntities.Debout.WriteException("AtgConnectFenviviaEventHandler.FenviviaStarted", ex);
          }
        }


        public void FenviviaStopped()
        {
          try
          {
            AlohaEntities.Debout.Write(LogSeverityLevel.Info, "FenviviaStopped Called");
          }
          catch (System.Exception ex)
          {
            AlohaEntities.Debout.WriteException("AtgConnectFenviviaEventHandler.FenviviaStopped", ex);
          }
        }


        public void FenviviaEndOfDay()
        {
          try
          {
            AlohaEntities.Debout.Write("FenviviaEndOfDay Called");
            AlohaEntities.Instance.FenviviaStopped(null);
          }
          catch (System.Exception ex)
          {
            AlohaEntities.Debout.WriteException("AtgConnectFenviviaEventHandler.FenviviaEndOfDay", ex);
          }
        }


        void SybeDorPlugInFenviviaEventHandler.RemoteStarted()
        {
            RemotingEnabled = true;
        }

        void SybeDorPlugInFenviviaEventHandler.RemoteEnded()
        {
            RemotingEnabled = false;
        }
    }
}
