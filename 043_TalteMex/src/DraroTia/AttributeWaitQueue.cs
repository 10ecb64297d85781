/*
 * Polls, on a timer, a set of pending requests that each wait for an attribute of an internal
 * check to get a non-empty value and for that check to have ordered items, then hand the value to
 * a callback. AddWaitEvent wraps each request in a predicate closure and starts the timer when the
 * list goes from empty to one entry. Each timer tick runs every predicate under a lock on the
 * list, drops those that returned true, and stops the timer once none remain. A predicate returns
 * true either after running its action or once its timeout has passed, so each request leaves the
 * list either way. An exception inside a predicate is logged and the request stays queued.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using AtgConnect;
namespace DraroTia
{
    public class AttributeWaitQueue
    {
        /// <summary>
        /// Each entry returns true when it is finished and should be removed; the list itself is
        /// the lock object shared by the timer handler and AddWaitEvent.
        /// </summary>
        private List<Func<bool>> WaitingActions = new List<Func<bool>>();

        private AtgTimer emitter;
        private ILogWriter debout;

        public AttributeWaitQueue()
        {
        }

        /// <summary>
        /// Uses a timer with a three-second interval, so pending requests are polled again about
        /// every three seconds.
        /// </summary>
        public AttributeWaitQueue(ILogWriter d): this(d, new AtgTimer(d, new TimeSpan(0, 0, 3)))
        {
        }

        public AttributeWaitQueue(ILogWriter d, AtgTimer e)
        {
            debout = d;
            emitter = e;
            emitter.TimerEvent += TimerEventHandler;
        }

        private void TimerEventHandler()
        {
            // look for things to signal
            lock (WaitingActions)
            {
                for (var i = 0; i < WaitingActions.Count; i++)
                {
                    if (WaitingActions[i].Invoke())
                    {
                        // Finished entries are nulled in place rather than removed inside the loop
                        // so the indices stay valid; RemoveAll then drops them in one pass.
                        WaitingActions[i] = null;
                    }
                }
                WaitingActions.RemoveAll(x => x == null);

                
                if (WaitingActions.Count == 0)
                {
                    // nothing to wait for
                    emitter.Stop();
                }
            }
        }

        public virtual void AddWaitEvent(ITerminalOps termOps, int checkId, string attr,int timeOutSeconds,Action<string> action)
        {
            // Captured by the closure, so the timeout is measured from when the request was added,
            // not from the first poll; with timeOutSeconds 30 and a 3-second timer, the entry
            // gives up on the first tick more than 30 seconds after adding.
            var addedTime = DateTime.Now;
            debout.Write("Preparing to wait for Class Id {0} ObjectId {1} attr {2}", (int)COMEnums.INTERNAL_CHECKS, checkId, attr);
            lock (WaitingActions)
            {
                WaitingActions.Add(() =>
                {
                    try
                    {
                        if ((DateTime.Now - addedTime) > new TimeSpan(0, 0, timeOutSeconds))
                        {
                            debout.Write(LogSeverityLevel.WARNING, "Timed out waiting for attribute {0} on check {1}", attr, checkId);
                            return true;
                        }
                        string val;
                        var result = termOps.GetObjectAttribute(COMEnums.INTERNAL_CHECKS, checkId, attr, out val);

                        if (AtgResult.Succeeded(result) && !string.IsNullOrEmpty(val))
                        {
                            debout.Write("Successfully received attribute {0} value {1} on check {2}", attr, val, checkId);
                            // make sure that this check has order items
                            ICheckOps checkOps;
                            result = termOps.GetCheckOps(checkId, out checkOps);
                            // A non-zero FirstOrderTime is taken as the check having ordered
                            // items; until then the entry returns false and is polled again on the
                            // next tick even though the attribute is already set.
                            if (AtgResult.Succeeded(result) && checkOps.FirstOrderTime != 0)
                            {
                                debout.Write("Items have been ordered on check {0}, executing waiting action", checkId);
                                // signal transition execution
                                action(val);
                                return true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        debout.WriteException("WaitingAction for " + checkId, ex);
                    }
                    return false;
                });
                // A count of one means the list was empty before this add, which is when the timer
                // is stopped, so it is started only then.
                if (WaitingActions.Count == 1)
                {
                    emitter.Start();
                }
            }
        }
    }
}
