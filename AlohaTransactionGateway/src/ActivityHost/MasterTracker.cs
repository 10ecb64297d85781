using SybeDorAlohaActivityReceiver;
using TelteBex;

namespace AlohaTransactionGateway.ActivityHost
{
    /// <summary>
    /// Follows the master terminal and the file server as the terminals report them: IAmMaster and
    /// SetMasterTerminal name the master, MasterDown clears it; FileServer names the file server,
    /// FileServerDown clears it. Each change is written to the tracker's log.
    /// </summary>
    public class MasterTracker : IMasterTracker
    {
        private readonly ILogWriter m_Debout;

        public MasterTracker(SybeDorAlohaActivityEvents activity, ILogWriter debout)
        {
            m_Debout = debout;
            activity.IAmMasterEvent += termId => SetMaster(termId);
            activity.SetMasterTerminalEvent += (termId, terminalId) => SetMaster(terminalId);
            activity.MasterDownEvent += termId => SetMaster(0);
            activity.FileServerEvent += (termId, serverName) => SetFileServer(serverName);
            activity.FileServerDownEvent += termId => SetFileServer(null);
        }

        public int MasterTermId { get; private set; }

        public string FileServer { get; private set; }

        private void SetMaster(int termId)
        {
            MasterTermId = termId;
            if (m_Debout != null)
            {
                m_Debout.Write("Master terminal: {0}", termId);
            }
        }

        private void SetFileServer(string serverName)
        {
            FileServer = serverName;
            if (m_Debout != null)
            {
                m_Debout.Write("File server: {0}", serverName ?? "(down)");
            }
        }
    }
}
