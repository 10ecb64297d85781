/*
 * Supplies the in-memory pieces that the TelmeRix tests wire together. Fake<T> answers any
 * interface through a RealProxy and a handler delegate; PosAttributes is such a handler, keeping
 * POS object attributes in a dictionary. The small classes provide fixed terminal status, a master
 * terminal, a message source and a router, each raising events synchronously on the caller's
 * thread. BoardListener plays a display board over a loopback TCP socket, reading on its own
 * background thread and handing each complete record to the test through a blocking collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using AtgConnect;
using SybeDorAlohaActivityReceiver;
using TelmeRix;
using TelmeRix.Data;
using TelteBex;
using Xunit;

namespace TelmeRix.Tests
{
    /// <summary>
    /// An interface answered by a handler (name, arguments; out arguments are set in the array).
    /// Event subscriptions are kept by event name; other calls answer the return type's default.
    /// </summary>
    public class Fake<T> : RealProxy
    {
        /// <summary>
        /// Receives the method name and a copy of the arguments; whatever it writes into that array
        /// becomes the out parameter values.
        /// </summary>
        private readonly Func<string, object[], object> _handler;
        public readonly Dictionary<string, Delegate> Events = new Dictionary<string, Delegate>();

        public Fake(Func<string, object[], object> handler = null) : base(typeof(T))
        {
            // With no handler every call yields null, which Invoke then turns into a default where
            // the return type needs one.
            _handler = handler ?? ((name, args) => null);
        }

        /// <summary>
        /// Builds a transparent proxy on each get; every call on it goes through Invoke.
        /// </summary>
        public T Object { get { return (T)GetTransparentProxy(); } }

        public void Raise(string eventName, params object[] args)
        {
            // Throws KeyNotFoundException if nothing has subscribed under that name; the arguments
            // must match the event delegate's parameters.
            Events[eventName].DynamicInvoke(args);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // A copy, so the handler can set out values that are then returned to the caller.
            var args = call.Args.ToArray();
            object result;
            // Event subscriptions are calls to add_ followed by the event name; only those are
            // stored, so remove_ calls go to the handler like any other method.
            if (call.MethodName.StartsWith("add_"))
            {
                var name = call.MethodName.Substring(4);
                Delegate prior;
                Events.TryGetValue(name, out prior);
                // Delegate.Combine with a null prior returns the new delegate alone, so the first
                // subscription needs no special case.
                Events[name] = Delegate.Combine(prior, (Delegate)args[0]);
                result = null;
            }
            else
            {
                result = _handler(call.MethodName, args);
            }
            // A null result is replaced for value types, so an int method returns 0 and a bool
            // method false; AtgResult gets a new instance, while other reference types and void
            // stay null.
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            if (result == null && returnType == typeof(AtgResult))
            {
                result = new AtgResult();
            }
            else if (result == null && returnType.IsValueType && returnType != typeof(void))
            {
                result = Activator.CreateInstance(returnType);
            }
            // Passing args back as the out arguments is what gives the caller the values the
            // handler stored in the array.
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }
    }

    /// <summary>The POS's object attributes, in memory.</summary>
    public class PosAttributes
    {
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public object Handle(string name, object[] args)
        {
            // The key is built from the first three arguments, the first as an integer: arguments
            // 2, 10 and "Conn" give "2/10/Conn".
            var key = string.Format("{0}/{1}/{2}", Convert.ToInt32(args[0]), args[1], args[2]);
            if (name == "SetObjectAttribute")
            {
                // The fourth argument carries the value to store.
                Values[key] = (string)args[3];
            }
            else if (name == "GetObjectAttribute")
            {
                string value;
                Values.TryGetValue(key, out value);
                // For an unknown key TryGetValue leaves null, so the out parameter comes back
                // null.
                args[3] = value;
            }
            // The result is always null; Fake turns it into a new AtgResult when the method
            // returns one.
            return null;
        }
    }

    public class TestBoard : DisplayBoardData
    {
        public TestBoard(int id, DisplayBoardTypes type, params int[] controlTerminals)
        {
            Id = id;
            Type = type;
            IsActive = true;
            ControlTerminals.AddRange(controlTerminals);
        }

        /// <summary>
        /// Returns the same board, so calls can be chained onto the constructor.
        /// </summary>
        public TestBoard WithCheckIn(string summary)
        {
            CheckInSummary.Add(summary);
            return this;
        }
    }

    public class TerminalsOnline : ITerminalStatusMonitor
    {
        /// <summary>
        /// Empty at first, so every terminal reports offline until a test adds it.
        /// </summary>
        public readonly HashSet<int> Online = new HashSet<int>();

        public bool IsTerminalOnline(int termId)
        {
            return Online.Contains(termId);
        }
    }

    public class Master : IMasterTracker
    {
        /// <summary>
        /// Terminal 1 is always the master.
        /// </summary>
        public int MasterTermId { get { return 1; } }
        public string FileServer { get { return "localhost"; } }
    }

    public class SourceOfMessages : IDisplayBoardMessageSource
    {
        /// <summary>
        /// The empty initial delegate lets Send raise the event even when nobody has subscribed.
        /// </summary>
        public event DisplayBoardMessageDelegate DisplayBoardMessage = delegate { };

        public void Send(DisplayBoardMessages type, DisplayBoardMessageDto dto)
        {
            DisplayBoardMessage(this, new DisplayBoardMessageEventArgs(type, dto));
        }
    }

    /// <summary>
    /// A display board on a loopback port: collects each record it reads (ended by the end byte,
    /// or a whole JSON object when there is none) and answers each with the reply, if any.
    /// </summary>
    public class BoardListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; EndPoint reads it back once the listener has
        /// started.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly byte? _end;
        private readonly byte[] _reply;
        public readonly BlockingCollection<string> Records = new BlockingCollection<string>();

        public BoardListener(byte? end, byte[] reply)
        {
            _end = end;
            _reply = reply;
            _listener.Start();
            // A background thread does not keep the test process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public IPEndPoint EndPoint { get { return (IPEndPoint)_listener.LocalEndpoint; } }

        /// <summary>
        /// Waits up to 10 seconds, then fails the test with a message.
        /// </summary>
        public string Next()
        {
            string record;
            Assert.True(Records.TryTake(out record, 10000), "no record reached the board");
            return record;
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Serves one connection at a time and accepts the next once it closes.
                    using (var client = _listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var record = new StringBuilder();
                        int b;
                        while ((b = stream.ReadByte()) >= 0)
                        {
                            // Each byte becomes one char, so records are read as single-byte text.
                            record.Append((char)b);
                            var text = record.ToString();
                            // With an end byte a record ends at that byte; otherwise it ends when
                            // there is at least one '{' and equal counts of '{' and '}', so
                            // {"a":{}} completes at its last brace.
                            var complete = _end.HasValue ? b == _end.Value
                                : text.Count(x => x == '{') > 0 && text.Count(x => x == '{') == text.Count(x => x == '}');
                            if (complete)
                            {
                                Records.Add(text);
                                // Cleared so the next record on the same connection starts empty.
                                record.Clear();
                                if (_reply != null)
                                {
                                    // The reply goes after every complete record, on the same
                                    // stream.
                                    stream.Write(_reply, 0, _reply.Length);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        public void Dispose()
        {
            // Stopping makes the blocked AcceptTcpClient throw, which ends Serve through its
            // catch.
            _listener.Stop();
        }
    }
}

namespace TelmeRix.Tests
{
    public class RouterOfTest : IDisplayBoardRouter
    {
        public event RoutedMessageDelegate RoutedMessage = delegate { };

        /// <summary>
        /// The DTO is changed in place: terminal 1, the given check (10 unless stated) and always
        /// board 1.
        /// </summary>
        public void Send(DisplayBoardMessages type, DisplayBoardMessageDto dto, int checkId = 10)
        {
            dto.TermId = 1;
            dto.CheckId = checkId;
            RoutedMessage(this, new RoutedMessageEventArgs { DisplayBoardId = 1, MessageType = type, MessageData = dto });
        }
    }
}
