/*
 * Discovers peers by UDP multicast. A MulticastSender<T> repeatedly sends a list of
 * JSON-serialized T packages to a fixed group and port from each local interface address. A
 * MulticastReciever<T> on the same group and port raises MulticastRecievedEvent for each package
 * that passes its checks. Both start one background thread per address from
 * MulticastSender<T>.GetInterfaceAddresses, join the group on that interface, and stop by aborting
 * those threads. The sender stamps each package with its NetworkIdent and its interface address;
 * the receiver keeps only packages whose Address is on its interface's subnet and whose
 * NetworkIdent matches its own.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

using TelteBex;
using Newtonsoft.Json;

namespace SyveTix.Multicast
{
    /// <summary>
    /// The sender overwrites Address and NetworkIdent before each send, and the receiver filters on
    /// them. Derived types add the fields that are serialized alongside.
    /// </summary>
    public abstract class MulticastDataPackage
    {
        public string Address { get; set; }
        public string NetworkIdent { get; set; }

        protected MulticastDataPackage()
        {}
    }
    public class MulticastReciever<T> : IDisposable
        where T:MulticastDataPackage
    {
        /// <summary>
        /// Raised on the receiver's worker threads, one per interface, so handlers can run
        /// concurrently and never on the thread that called Start.
        /// </summary>
        public virtual event MulticastRecievedDelegate<T> MulticastRecievedEvent;

        private readonly ILogWriter _debout;
        private readonly List<Thread> _workerThreads;
        private readonly string _networkIdent;
        private bool _disposed;

        public MulticastReciever(string networkIdent, int port, ILogWriter debout)
        {
            _debout = debout;
            Port = port;
            _networkIdent = networkIdent;
            // IPAddresses is static, so every new receiver of this T resets it to an empty list
            // for all of them until Start refills it.
            IPAddresses = new List<IPAddress>();
            _workerThreads = new List<Thread>();
        }

        public int Port { get; private set; }
        /// <summary>
        /// Static per closed generic type, so it is shared by every MulticastReciever&lt;T&gt; with
        /// the same T.
        /// </summary>
        public static List<IPAddress> IPAddresses { get; private set; }

        public virtual void Start()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("MulticastReciever is disposed");
            }
            // The address list is refreshed on each Start, even when threads are already running.
            IPAddresses = MulticastSender<T>.GetInterfaceAddresses();

            // The empty-list check stops a second Start from creating duplicate threads. Stop
            // clears the list, so Start after Stop launches fresh threads.
            if (_workerThreads.Count == 0)
            {
                foreach (IPAddress localAddress in IPAddresses)
                {
                    Thread workerThread = new Thread(WorkerMethod) {IsBackground = true};
                    workerThread.Start(localAddress);
                    _workerThreads.Add(workerThread);
                }
            }
        }

        /// <summary>
        /// Receive blocks, so aborting the thread is how a worker leaves its loop. The
        /// ThreadAbortException is caught inside WorkerMethod.
        /// </summary>
        public virtual void Stop()
        {
            foreach (Thread workerThread in _workerThreads)
            {
                if (workerThread.IsAlive)
                {
                    workerThread.Abort();
                }
            }
            _workerThreads.Clear();
        }

        private void WorkerMethod(object localAddressObj)
        {
            try
            {
                using (UdpClient udpclient = new UdpClient())
                {
                    IPAddress localAddress = (IPAddress) localAddressObj;
                    IPAddress subnetMask = AtgNetworkUtils.GetSubnetMask(localAddress);
                    if (subnetMask == null)
                    {
                        _debout.Write(LogSeverityLevel.Warning, "Could not find subnet for ip address {0}", localAddress);
                        // With no subnet mask the address cannot be filtered, so this thread ends
                        // without listening.
                        return;
                    }
                    IPAddress multicastaddress = IPAddress.Parse(MulticastSender<T>.MulticastIPAddress);
                    // Bound to any address: on Linux a socket bound to a unicast address gets no
                    // multicast; the group is joined on localAddress's interface only.
                    IPEndPoint localep = new IPEndPoint(IPAddress.Any, Port);

                    // Reuse is enabled so the sockets of all receiver threads, and the sender's
                    // sockets, can bind the same port.
                    udpclient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    udpclient.ExclusiveAddressUse = false;

                    udpclient.Client.Bind(localep);
                    udpclient.JoinMulticastGroup(multicastaddress, localAddress);

                    while (true)
                    {
                        // Receive overwrites localep with the sender's endpoint; that endpoint is
                        // not used afterwards.
                        Byte[] receivebytes = udpclient.Receive(ref localep);
                        string receiveString = Encoding.UTF8.GetString(receivebytes);
                        _debout.WriteCustom("MulticastTracking", "MulticastReciever got {0}", receiveString);

                        try
                        {
                            // Try to deserlize as a single object
                            T receivedObject = default(T);
                            try
                            {
                                // On a parse failure receivedObject stays null. The JSON text
                                // "null" also yields null.
                                receivedObject = JsonConvert.DeserializeObject<T>(receiveString);
                                _debout.WriteCustom("MulticastTracking", "MulticastReciever got object {0}", receivedObject);
                            }
                            catch
                            {}

                            if (receivedObject != null)
                            {
                                // Ipaddress object source is the same net
                                try
                                {
                                    // Make sure this object came from the same subnet mask
                                    IPAddress sourceAddress = IPAddress.Parse(receivedObject.Address);
                                    // Address is the value the sender stamped, not the datagram's
                                    // source. An unparseable or missing Address throws and is
                                    // dropped by the catch below.
                                    if (!AtgNetworkUtils.IsInSameSubnet(localAddress, sourceAddress, subnetMask))
                                    {
                                        receivedObject = null;
                                    }
                                }
                                catch (Exception)
                                {
                                    receivedObject = null;
                                }
                            }

                            // The comparison ignores case, and string.Compare treats two nulls as
                            // equal.
                            if (receivedObject != null && string.Compare(receivedObject.NetworkIdent, _networkIdent, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                receivedObject = null;
                            }
                            // Fire event
                            if (MulticastRecievedEvent != null && receivedObject != null)
                            {
                                _debout.WriteCustom("MulticastTracking", "MulticastReciever sending event");
                                // An exception thrown by a handler is caught and logged below, and
                                // the loop keeps receiving.
                                MulticastRecievedEvent(receivedObject);
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            return;
                        }
                        catch (Exception ex)
                        {
                            _debout.WriteException("MulticastReciever.MulticastRecievedCallback", ex);
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            { }
            catch (Exception ex)
            {
                _debout.WriteException("MutlicastReciever.WorkerMethod", ex);
            }
        }  

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Safe to call more than once: later calls return at once. Start on a disposed instance
        /// throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                Stop();
            }
            _disposed = true;
        }
        #endregion
    }

    public class MulticastSender<T> : IDisposable 
        where T:MulticastDataPackage
    {
        /// <summary>
        /// Static per closed generic type. MulticastReciever&lt;T&gt; reads the same field, so
        /// senders and receivers of one T use the same group.
        /// </summary>
        public static string MulticastIPAddress = "230.134.226.241";

        /// <summary>
        /// The one local address senders and receivers of T work on; null for all of this
        /// machine's addresses.
        /// </summary>
        public static string InterfaceAddress;

        internal static List<IPAddress> GetInterfaceAddresses()
        {
            // A set InterfaceAddress must parse as an IP address and yields a one-element list, so
            // only one worker thread starts.
            return InterfaceAddress != null ? new List<IPAddress> { IPAddress.Parse(InterfaceAddress) } : AtgNetworkUtils.GetLocalIPAddresses();
        }

        private readonly ILogWriter _debout;
        private readonly List<Thread> _workerThreads;
        private readonly string _networkIdent;
        /// <summary>
        /// Loop flag for the worker threads, set by Start and cleared by Stop.
        /// </summary>
        protected bool IsSending;
        private bool _disposed;
        // Object for multiple thread sync'ing
        private readonly object _sendObjectLock = new object();

        public MulticastSender(string networkIdent, int port, int sendTimeout, ILogWriter debout)
        {
            _debout = debout;
            _networkIdent = networkIdent;
            Port = port;
            SendTimeout = sendTimeout;
            // Callers fill this list. Each send round works on a copy taken at its start.
            ObjectsToSend = new List<T>();
            IPAddresses = new List<IPAddress>();
            _workerThreads = new List<Thread>();
        }

        
        public List<T> ObjectsToSend { get; private set; }
        public int Port { get; private set; }
        public int SendTimeout { get; private set; }
        /// <summary>
        /// Static and shared, like the receiver's list, and replaced on each Start.
        /// </summary>
        public static List<IPAddress> IPAddresses { get; private set; } 

        public void Start()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("MulticastSender is disposed");
            }
            IPAddresses = GetInterfaceAddresses();

            if (_workerThreads.Count == 0)
            {
                // Set before the threads start so their loops do not exit immediately.
                IsSending = true;
                foreach (IPAddress localAddress in IPAddresses)
                {
                    Thread workerThread = new Thread(WorkerMethod) {IsBackground = true};
                    workerThread.Start(localAddress);
                    _workerThreads.Add(workerThread);
                }
            }
        }

        public void Stop()
        {
            IsSending = false;
            // The loops check IsSending every 100 ms, so 300 ms lets idle threads finish. A thread
            // still inside SendObjectList is aborted.
            Thread.Sleep(300);
            foreach (Thread workerThread in _workerThreads)
            {
                if (workerThread.IsAlive)
                {
                    workerThread.Abort();
                }
            }
            _workerThreads.Clear();
        }

        protected virtual void WorkerMethod(object localAddressObj)
        {
            try
            {
                IPAddress localAddress = (IPAddress)localAddressObj;
                string localAddressString = localAddress.ToString();
                using (UdpClient udpclient = new UdpClient())
                {
                    IPAddress multicastAddress = IPAddress.Parse(MulticastIPAddress);
                    IPEndPoint remoteep = new IPEndPoint(multicastAddress, Port);

                    udpclient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    udpclient.ExclusiveAddressUse = false;

                    // Bound to this interface's address on Port itself, so datagrams leave from
                    // Port. ReuseAddress lets this coexist with receivers on the same port.
                    IPEndPoint localep = new IPEndPoint(localAddress, Port);

                    udpclient.Client.Bind(localep);
                    udpclient.JoinMulticastGroup(multicastAddress, localAddress);
                    // Sends leave through the interface of localAddress, not the default route's.
                    udpclient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, localAddress.GetAddressBytes());

                    IterationTimer sendTimer = new IterationTimer(SendTimeout);

                    // The loop polls every 100 ms and sends a round whenever sendTimer.Iterate()
                    // returns true.
                    while (IsSending)
                    {
                        // Write out Data if its time
                        if (sendTimer.Iterate())
                        {
                            // Send the current ObjectList
                            SendObjectList(udpclient, remoteep, localAddressString);
                        }
                        Thread.Sleep(100);
                    }
                }
            }
            catch (ThreadAbortException)
            { }
            catch (SocketException sex)
            {
                // Any SocketException ends up here, bind failures included, and the thread then
                // ends.
                _debout.Write(LogSeverityLevel.Error, "Cannot start MulitcastSender, port {0} is in use", Port);
                _debout.WriteException("WorkerMethod.SocketException", sex);
            }
            catch (Exception ex)
            {
                _debout.WriteException("WorkerMethod", ex);
            }
        }

        private void SendObjectList(UdpClient udpclient, IPEndPoint remoteep, string localAddress)
        {
            _debout.WriteFunctionStartCustom("MulticastTracking", "SendObjectList", udpclient, remoteep);
            try
            {
                // Copy the list so we don't mess with it visting the other class
                List<T> objectList = new List<T>(ObjectsToSend);
                foreach (T objectToSend in objectList)
                {
                    // Serlize to send
                    string serializedObject;
                    // Lock to make sure two thread arent sending at the same time
                    lock (_sendObjectLock)
                    {
                        objectToSend.NetworkIdent = _networkIdent;
                        objectToSend.Address = localAddress;
                        serializedObject = JsonConvert.SerializeObject(objectToSend);
                    }

                    // Send it off as a string
                    Byte[] sendbytes = Encoding.UTF8.GetBytes(serializedObject);
                    udpclient.Send(sendbytes, sendbytes.Length, remoteep);
                    // Packages go out 100 ms apart, so a round of 5 objects takes about half a
                    // second.
                    Thread.Sleep(100);
                }
            }
            catch (ThreadAbortException)
            { return;}
            catch (Exception ex)
            {
                // An exception ends this round for the remaining objects; the next timed round
                // tries the whole list again.
                _debout.WriteException("SendObjectList", ex);
            }
            _debout.WriteFunctionEndCustom("MulticastTracking", "SendObjectList");
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                Stop();
            }
            _disposed = true;
        }
        #endregion
    }
}
