using System;
using System.IO;
using System.Timers;
using Microsoft.Win32.SafeHandles;
using Fenvivia.Ixtafen.Loyalty.Common.Events;
using Timer = System.Timers.Timer;

namespace Fenvivia.Ixtafen.Loyalty.Common.Threading.MailSlot
{
    /// <summary>
    /// 	<para>Class encapsulating a local mailslot server.</para>
    /// </summary>
    public class LocalServer: IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Raised when a message is received
        /// </summary>
        public event EventHandler<EventArgs<string>> MessageReceived;

        private Timer _pollingTimer;
        private SafeFileHandle _slotHandle;

        private LocalServer(string mailSlotName)
        {
            // The \\.\mailslot\ prefix puts the slot in the local-machine namespace. A max message
            // size of 0 allows messages of any size, and a read timeout of -1 makes reads wait
            // forever. A null name throws here.
            _slotHandle = ServerExternal.CreateMailslot("\\\\.\\mailslot\\" + mailSlotName.Trim(), 0,
                                                         -1, IntPtr.Zero);
        }

        /// <summary>
        /// True if a message is available for reading
        /// </summary>
        public bool MessageAvailable
        {
            get { return (MessageCount == 0) ? false : true; }
        }

        /// <summary>
        /// Number of messages available for reading
        /// </summary>
        public int MessageCount
        {
            get
            {
                int messageMaxSize, messageSize, numberOfMessages, readTimeOut;

                GetInfo(out messageMaxSize, out messageSize, out numberOfMessages, out readTimeOut);

                return numberOfMessages;
            }
        }

        /// <summary>
        /// Maximum size of an inbound message
        /// </summary>
        public int MessageMaxSize
        {
            get
            {
                int messageMaxSize, messageSize, numberOfMessages, readTimeOut;

                GetInfo(out messageMaxSize, out messageSize, out numberOfMessages, out readTimeOut);

                return messageMaxSize;
            }
        }

        /// <summary>
        /// Size of the next available inbound message
        /// </summary>
        public int NextMessageSize
        {
            get
            {
                int messageMaxSize, messageSize, numberOfMessages, readTimeOut;

                GetInfo(out messageMaxSize, out messageSize, out numberOfMessages, out readTimeOut);

                return messageSize;
            }
        }

        /// <summary>
        /// Timeout for read operations
        /// </summary>
        public int ReadTimeout
        {
            get
            {
                int messageMaxSize, messageSize, numberOfMessages, readTimeOut;

                GetInfo(out messageMaxSize, out messageSize, out numberOfMessages, out readTimeOut);

                return readTimeOut;
            }
        }

        /// <summary>
        /// 	<para>Creates a new mailslot in the local system.</para>
        /// </summary>
        /// <param name = "mailSlotName">
        /// 	<para>The name of the mailslot, without the \\.\mailslot\ prefix.</para>
        /// 	<para>This should use the form: [Path]Name</para>
        /// </param>
        /// <returns>
        /// 	<para>A <see cref = "LocalServer" /> object</para>
        /// </returns>
        public static LocalServer Create(string mailSlotName)
        {
            LocalServer server = new LocalServer(mailSlotName);

            // The constructor does not check the handle, so creation fails only at this point.
            if (server._slotHandle.IsInvalid)
                throw new Exception("Cannot create mailslot " + mailSlotName);

            return server;
        }

        /// <summary>
        /// 	<para>Creates a new mailslot in the local system with a polling timer.</para>
        /// </summary>
        /// <param name = "mailSlotName">
        /// 	<para>The name of the mailslot, without the \\.\mailslot\ prefix.</para>
        /// 	<para>This should use the form: [Path]Name</para>
        /// </param>
        /// <param name = "pollMS">The time in MS to wait between polling for the message</param>
        /// <param name = "messageReceivedEvent">An event handler that will fire every time there is a message</param>
        /// <returns>
        /// 	<para>A <see cref = "LocalServer" /> object</para>
        /// </returns>
        public static LocalServer Create(string mailSlotName, int pollMS, EventHandler<EventArgs<string>> messageReceivedEvent)
        {
            LocalServer server = Create(mailSlotName);
            // Timer rejects an interval of zero or less. Elapsed runs on thread-pool threads.
            server._pollingTimer = new Timer(pollMS);
            // Handlers are attached before Start so the first tick already has them.
            server._pollingTimer.Elapsed += server.OnTimedEvent;
            if (messageReceivedEvent != null)
                server.MessageReceived += messageReceivedEvent;
            server._pollingTimer.Start();

            return server;
        }

        /// <summary>
        /// 	<para>Reads the next available message.</para>
        /// </summary>
        /// <returns>
        /// 	<para>The message, if one was available.</para>
        /// 	<para>An empty string if no message is available.</para>
        /// </returns>
        public string GetNextMessage()
        {
            // When no message waits, this size is -1. The count check must come before the buffer
            // is sized from it.
            int size = NextMessageSize;

            if (MessageCount == 0)
                return "";

            // The stream does not own the handle, so disposing the reader leaves the slot open.
            FileStream slotStream = new FileStream(_slotHandle.DangerousGetHandle(), FileAccess.Read, false);

            using (StreamReader reader = new StreamReader(slotStream))
            {
                // The size is in bytes and the buffer gives one char per byte. If decoding yields
                // fewer chars, the unused tail stays '\0' in the returned string.
                char[] messageBuffer = new char[size];
                reader.Read(messageBuffer, 0, size);

                return new string(messageBuffer);
            }
        }

        /// <summary>
        /// Shuts down the server
        /// </summary>
        public void CloseMailSlot()
        {
            // The polling timer keeps running after this; only Dispose stops it.
            ServerExternal.CloseHandle(_slotHandle);
        }

        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            string msg = GetNextMessage();
            // Empty means no message, so an empty message never raises the event. The sender is
            // the timer, not this server.
            if (!string.IsNullOrEmpty(msg) && MessageReceived != null)
                MessageReceived(source, new EventArgs<string>(msg));
        }

        private void GetInfo(out int messageMaxSize, out int messageSize, out int numberOfMessages, out int readTimeOut)
        {
            IntPtr messageMaxSizePtr = new IntPtr();
            IntPtr messageSizePtr = new IntPtr();
            IntPtr numberOfMessagesPtr = new IntPtr();
            IntPtr readTimeOutPtr = new IntPtr();

            // Each property makes its own call here, so values read in turn may come from
            // different moments.
            ServerExternal.GetMailslotInfo(_slotHandle, out messageMaxSizePtr, out messageSizePtr,
                              out numberOfMessagesPtr, out readTimeOutPtr);

            messageMaxSize = messageMaxSizePtr.ToInt32();
            messageSize = messageSizePtr.ToInt32();
            numberOfMessages = numberOfMessagesPtr.ToInt32();
            readTimeOut = readTimeOutPtr.ToInt32();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The handle is already closed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// From the finalizer, disposing is false and the managed timer is left alone. The handle
        /// is closed on both paths. _disposed stops a second close.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_pollingTimer != null)
                        _pollingTimer.Dispose();
                }

                ServerExternal.CloseHandle(_slotHandle);

                _disposed = true;
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LocalServer()
        {
            Dispose(false);
        }

        #endregion
    }
}
