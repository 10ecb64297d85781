using System;
using System.IO;
using System.Threading;
using TelteBex;

namespace TelmeRix
{
    /// <summary>
    /// Each terminal's TelmeRix touches its own file, EXTDATA/TelmeRix/Term{n}.alive in the shared
    /// POS folder, every 10 seconds; a terminal counts as online while its file is younger than
    /// 30 seconds.
    /// </summary>
    public class TerminalStatusMonitor : ITerminalStatusMonitor
    {
        private static readonly TimeSpan Beat = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan OnlineWindow = TimeSpan.FromSeconds(30);
        private readonly string _folder;
        private readonly Timer _timer;

        public TerminalStatusMonitor()
        {
            _folder = Path.Combine(AtgSettings.Instance.ExtDataDir, "TelmeRix");
            var termId = AtgSettings.Instance.TermNum;
            _timer = new Timer(state => Touch(termId), null, TimeSpan.Zero, Beat);
        }

        public bool IsTerminalOnline(int termId)
        {
            var file = GetFile(termId);
            return File.Exists(file) && DateTime.UtcNow - File.GetLastWriteTimeUtc(file) < OnlineWindow;
        }

        private void Touch(int termId)
        {
            try
            {
                Directory.CreateDirectory(_folder);
                File.WriteAllText(GetFile(termId), DateTime.UtcNow.ToString("o"));
            }
            catch (Exception)
            {
                // A missed beat only makes this terminal look offline to the others for a while.
            }
        }

        private string GetFile(int termId)
        {
            return Path.Combine(_folder, string.Format("Term{0}.alive", termId));
        }
    }
}
