using System;
using System.Threading;
using System.Xml;
using Aloha.Databus;

namespace TelteBex.Databus
{
    /// <summary>One databus message, as the XML document it carries.</summary>
    public delegate void DatabusMessageDelegate(XmlDocument message);

    /// <summary>A source of databus messages.</summary>
    public interface IDatabusManager
    {
        event DatabusMessageDelegate Receive;
    }

    /// <summary>
    /// A subscriber of one databus conversation and application (AlohaDatabus's DatabusSubscriber,
    /// discovery on the given UDP port). It runs on its own thread, since the subscriber is used
    /// only from the thread that made it, and raises every message it receives through Receive.
    /// </summary>
    public class DatabusClientManager : IDatabusManager, IDisposable
    {
        private readonly int port;
        private readonly string conversation;
        private readonly string application;
        private readonly ILogWriter log;
        private Thread thread;
        private volatile bool running;

        public event DatabusMessageDelegate Receive;

        public DatabusClientManager(int port, string conversation, string application, ILogWriter log)
        {
            this.port = port;
            this.conversation = conversation;
            this.application = application;
            this.log = log ?? new NullLogWriter();
        }

        public void Start()
        {
            if (thread != null)
            {
                return;
            }
            running = true;
            thread = new Thread(Run) { IsBackground = true, Name = "DatabusClientManager" };
            thread.Start();
        }

        private void Run()
        {
            DatabusSubscriber subscriber = new DatabusSubscriber(conversation, application, port, OnMessage);
            try
            {
                subscriber.Start();
                while (running)
                {
                    subscriber.ProcessMessages();
                    Thread.Sleep(50);
                }
            }
            catch (Exception ex)
            {
                log.WriteException("DatabusClientManager.Run", ex);
            }
            finally
            {
                subscriber.Shutdown();
            }
        }

        private DatabusMessage OnMessage(DatabusMessage message)
        {
            DatabusMessageDelegate receive = Receive;
            if (receive != null)
            {
                receive(message.Xml);
            }
            return null;
        }

        public void Dispose()
        {
            running = false;
            if (thread != null)
            {
                thread.Join();
                thread = null;
            }
        }
    }
}
