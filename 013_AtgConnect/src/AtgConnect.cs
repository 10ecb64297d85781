/*
 * Keeps a single remotable instance that records which user interface process is registered and
 * for which events, and on each on-top event grants that process the right to take the foreground
 * before notifying subscribers. CreateObject supplies the log writer that the register,
 * unregister, send and foreground methods all write through, so it is expected to run before them.
 * Registration replaces any earlier one, so at most one process is held. Subscribers to
 * UserInterfaceOnTopEvent are called one by one, and any that throws is unsubscribed, so one
 * failing client does not stop the others.
 */
using System;
using System.Runtime.InteropServices;
using Aloha.Automation.Integration.AlohaTransactionGateway;
using TelteBex;
using AlohaEvent = TelteBex.AlohaEvent;

namespace AtgConnect
{
    /// <summary>
    /// Holds the details of the currently registered process; UserInterfaceHelper keeps at most one
    /// instance and discards it on a matching unregister.
    /// </summary>
    internal class UserInterfaceHelperData
    {
        private AlohaEvent[] Events { get; set; }

        /// <summary>
        /// Copies the caller's array into a new one, so later changes to the caller's array do not
        /// reach the stored events. If events is null, reading Length throws and the catch swallows
        /// it, leaving Events as it was (null on a fresh instance).
        /// </summary>
        public void SetAlohaEvents(AlohaEvent[] events)
        {
            try
            {
                Events = new AlohaEvent[events.Length];
                events.CopyTo(Events, 0);
            }
            catch
            {
                // ignored
            }
        }

        public int TerminalId { get; set; }
        public int ProcessId { get; set; }
        public string ProcessName { get; set; }
    }

    public class UserInterfaceHelper : MarshalByRefObject, IUserInterfaceHelper
    {
        private static UserInterfaceHelper _instance = null;
        private DeboutWriter _deboutObj;
        private UserInterfaceHelperData _uiHelperData;
        private static object syncObject = new object();

        /// <summary>
        /// Win32 call that lets the given process id set the foreground window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "AllowSetForegroundWindow")]
        private static extern bool AllowSetForegroundWindow(int dwProcessId);

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both passed the outer test from each creating an
        /// instance.
        /// </summary>
        public static UserInterfaceHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new UserInterfaceHelper();
                        }
                    }
                }

                return _instance;
            }
        }

        private UserInterfaceHelper()
        {
        }

        /// <summary>
        /// A null lease means .NET Remoting never expires this object, so remote clients keep a
        /// working proxy for the life of the process.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null; //lifetime should be infinite
        }

        /// <summary>
        /// Sets the log writer on the shared instance each time it is called, so the last writer
        /// passed in is the one used, and returns the singleton as object.
        /// </summary>
        public static object CreateObject(DeboutWriter deboutwriter)
        {
            Instance._deboutObj = deboutwriter;
            return Instance;
        }

        public static DeboutWriter Debout
        {
            get { return Instance._deboutObj; }
        }

        /// <summary>
        /// Maps an event to the name written in the registration log; any value not listed in the
        /// switch yields "None".
        /// </summary>
        private string GetEventName(TelteBex.AlohaEvent eventVal)
        {
            string eventName = "None";
            switch (eventVal)
            {
                case AlohaEvent.TenderScreenEnter:
                    eventName = "WP_TENDER_SCREEN_ENTER";
                    break;
                case AlohaEvent.TenderScreenExit:
                    eventName = "WP_TENDER_SCREEN_EXIT";
                    break;
                case AlohaEvent.CloseScreenEnter:
                    eventName = "WP_CLOSE_SCREEN_ENTER";
                    break;
                case AlohaEvent.CloseScreenExit:
                    eventName = "WP_CLOSE_SCREEN_EXIT";
                    break;
                case AlohaEvent.Login:
                    eventName = "WP_LOGIN";
                    break;
                case AlohaEvent.ClockIn:
                    eventName = "WP_CLOCKIN";
                    break;
                case AlohaEvent.ClockOut:
                    eventName = "WP_CLOCKOUT";
                    break;
                case AlohaEvent.CustomActivity:
                    eventName = "WP_CUSTOMACTIVITY";
                    break;
            }

            return eventName;
        }

        /// <summary>
        /// Clears the registration only when processId matches the registered one; a mismatch or no
        /// registration still returns true. False is returned only when an exception was caught and
        /// logged.
        /// </summary>
        public bool UnRegisterUserInterfaceDetails(int processId)
        {
            try
            {
                _deboutObj.Write("UnRegisterUserInterfaceDetails called with processId={0}", processId);
                if ((_uiHelperData != null) && (_uiHelperData.ProcessId == processId))
                {
                    _uiHelperData = null;
                }

                return true;
            }
            catch (Exception ex)
            {
                _deboutObj.Write(LogSeverityLevel.ALOHA_ERROR, "UnRegisterUserInterfaceDetails error :" + ex.Message);
            }

            return false;
        }

        public bool RegisterUserInterfaceDetails(int processId, string processName, AlohaEvent[] alohaEvents)
        {
            try
            {
                _deboutObj.Write("RegisterUserInterfaceDetails called with processId={0}, processName={1}",
                    processId, processName);
                // An empty array is rejected with false. A null array passes this test, but the
                // foreach below then throws, which is caught and logged, so the method also
                // returns false.
                if ((alohaEvents != null) && (alohaEvents.Length < 1))
                {
                    return false;
                }

                // Builds a log line of event names; for {Login, ClockIn} it becomes
                // "WP_LOGIN,WP_CLOCKIN, ...".
                string evlist = "";
                foreach (AlohaEvent togui in alohaEvents)
                {
                    evlist += GetEventName(togui) + ",";
                }

                evlist += " ...";
                _deboutObj.Write("Events=" + evlist);
                // A new registration replaces any previous one, whatever its process id.
                _uiHelperData = new UserInterfaceHelperData();
                _uiHelperData.ProcessId = processId;
                _uiHelperData.ProcessName = processName;
                _uiHelperData.SetAlohaEvents(alohaEvents);

                return true;
            }
            catch (Exception ex)
            {
                _deboutObj.Write(LogSeverityLevel.ALOHA_ERROR, "RegisterUserInterfaceDetails error :" + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Subscribers, possibly remote clients, that are told when a user interface should come to
        /// the front.
        /// </summary>
        public event UserInterfaceOnTopDel UserInterfaceOnTopEvent;

        /// <summary>
        /// Does nothing when no one is subscribed. Otherwise it first grants foreground rights to
        /// the registered process, then builds one argument object and passes it to every
        /// subscriber.
        /// </summary>
        public void SendUIOnTopEvent(int termId, TelteBex.AlohaEvent alohaevent, TelteBex.NameValuePair[] eventData)
        {
            try
            {
                if (UserInterfaceOnTopEvent != null)
                {
                    SetUIOnTop(alohaevent);
                    UserInterfaceInfoArgs uiEventArgs = new UserInterfaceInfoArgs(termId, alohaevent, eventData);

                    // Calling each delegate separately, rather than raising the event as one call,
                    // lets a throwing subscriber be caught on its own while the rest are still
                    // called.
                    Delegate[] invocationList = UserInterfaceOnTopEvent.GetInvocationList();
                    if (invocationList != null)
                    {
                        foreach (Delegate del in invocationList)
                        {
                            UserInterfaceOnTopDel onTopDel = (UserInterfaceOnTopDel) del;
                            try
                            {
                                onTopDel(uiEventArgs);
                            }
                            catch (Exception ex)
                            {
                                // Removes the failing subscriber so later events do not call it
                                // again; the foreach keeps going over the copy taken from
                                // GetInvocationList.
                                UserInterfaceOnTopEvent -= onTopDel;
                                _deboutObj.Write("Exception in SendUIOnTopEvent call: {0}", ex.Message);
                                _deboutObj.Write("Likely client disconnected from server");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("Exception in SendUIOnTopEvent", ex, "SendUIOnTopEvent", 222);
            }
        }

        /// <summary>
        /// Acts only when a process is registered and its id is greater than zero; otherwise
        /// nothing is done.
        /// </summary>
        void SetUIOnTop(AlohaEvent eventValue)
        {
            try
            {
                if ((_uiHelperData != null) && (_uiHelperData.ProcessId > 0))
                {
                    AllowSetForegroundWindow(_uiHelperData.ProcessId);
                }
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("SetUIOnTop exception ", ex, "SetUIOnTop", 251);
            }
        }
    }
}
