// Stand-in for the Automation Agent, the test-automation program (not in the project) beside a terminal that
// 078's automation client records to and plays back from. Built on 078's own server side: its local recorder
// (Remoting.Server on port 8197) answers the client's Ping and Record and keeps every recorded event in an
// activity log file (Serialization.ActivityLog); its publisher (Remoting.PublishingServer on port 8196) takes the
// products that subscribe for playback. The typed command "play" hands the kept activities back, decrypted, one at
// a time in the order they were recorded, to every subscribed product, whose registered players act on them; the
// next goes when the product has recorded a played activity (within the activity's timeout, else playback
// stops). What the client records while it plays back is shown, not kept; after playback it records again. Activities that are not played
// (product starts) stay in the log only.
// Usage: AutomationAgent.exe [recording file, default recording.log]; typed commands: play, quit.
// Under Mono the process name is the runtime's file name: run it as ./AutomationAgent AutomationAgent.exe
// (the build puts that copy of the runtime beside the exe).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Aloha.Automation.Integration;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Encryption;
using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Serialization;

namespace AutomationAgent
{
    public static class Program
    {
        private static readonly object Lock = new object();
        private static ActivityLog s_Recording;
        private static PublishingServer s_Publisher;
        private static bool s_Playing;
        private static readonly AutoResetEvent PlayedBack = new AutoResetEvent(false);

        public static int Main(string[] args)
        {
            var serializer = new CompositeSerializer();
            s_Recording = new ActivityLog(new FileBasedBinarySerializerFactory(), serializer)
            {
                SourcePath = Path.GetFullPath(args.Length > 0 ? args[0] : "recording.log")
            };
            s_Publisher = new PublishingServer(serializer);
            s_Publisher.Start();
            Server recorder = Server.CreateServer(serializer, PublishingServer.LocalRecorderPort);
            recorder.EntryReceived += OnEntryReceived;
            if (!recorder.Start())
            {
                Console.WriteLine("Automation agent: port {0} is in use", PublishingServer.LocalRecorderPort);
                return 1;
            }
            Console.WriteLine("Automation agent: recording to {0} (port {1}), playback on port {2}; commands: play, quit",
                s_Recording.SourcePath, PublishingServer.LocalRecorderPort, SocketCommunicator.PublisherServerPort);

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() == "play")
                    Play();
                else if (line.Trim().Length > 0)
                    Console.WriteLine("commands: play, quit");
            }
            s_Publisher.CloseAllConnections();
            recorder.Dispose();
            return 0;
        }

        private static void OnEntryReceived(object sender, EntryReceivedEventArgs e)
        {
            if (e.IsCommandNamed("Ping"))
                return;
            lock (Lock)
            {
                foreach (EventDto recorded in (IEnumerable)e.Entry.Value)
                {
                    if (s_Playing)
                    {
                        Console.WriteLine("played back: {0}", recorded);
                        if (!(recorded.Activity is NonPlayingActivityDto))
                            PlayedBack.Set();
                    }
                    else
                    {
                        s_Recording.Add(recorded);
                        Console.WriteLine("recorded: {0}", recorded);
                    }
                }
            }
        }

        private static void Play()
        {
            List<EventDto> recorded;
            List<Module> products;
            lock (Lock)
            {
                products = Enum.GetValues(typeof(Module)).Cast<Module>().Where(s_Publisher.CanSendMessageTo).ToList();
                if (products.Count == 0)
                {
                    Console.WriteLine("no product has subscribed for playback yet");
                    return;
                }
                s_Playing = true;
                PlayedBack.Reset();
                recorded = File.Exists(s_Recording.SourcePath) && s_Recording.IsSourceFileValidForReading()
                    ? s_Recording.FindAll<EventDto>().Where(r => !(r.Activity is NonPlayingActivityDto)).ToList() : new List<EventDto>();
            }
            new Thread(() =>
            {
                int played = 0;
                foreach (EventDto step in recorded)
                {
                    var encrypted = step.Activity as IEncryptable;
                    if (encrypted != null)
                        encrypted.Decrypt();
                    foreach (Module product in products)
                        s_Publisher.SendMessage(product, step);
                    Console.WriteLine("playing to {0}: {1}", string.Join(", ", products), step);
                    // The next step goes only once the product has recorded a played activity.
                    if (!PlayedBack.WaitOne(TimeSpan.FromSeconds(step.Activity.TimeoutSeconds)))
                    {
                        Console.WriteLine("not played back within {0} s: playback stopped", step.Activity.TimeoutSeconds);
                        break;
                    }
                    played++;
                }
                lock (Lock)
                    s_Playing = false;
                Console.WriteLine("played {0} of {1} recorded events", played, recorded.Count);
            }) { IsBackground = true }.Start();
        }
    }
}
