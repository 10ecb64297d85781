/*
 * Runs a polling loop on the thread that calls WorkerMethod. Each pass checks ServiceStop, sends a
 * heartbeat through AlohaEntities.Instance when the timer built with 5000 reports an iteration,
 * then processes the connection queue through AlohaActivityHandler when the timer built with 500
 * does, and sleeps 100 ms. The activity handler is held in a static field that takes only its
 * first non-null value.
 */
using TelteBex;
using AtgConnect.Serialization;
using SybeDorServiceProxy;
using System;
using System.Threading;

namespace AtgConnect
{
    internal class AtgConnectService : SybeDorServiceProxy.SybeDorServiceProxy
    {
        private static AlohaActivityHandler _activityHander;
        private TelteBex.IterationTimer _HeartbeatTimer;
        private TelteBex.IterationTimer _ConnectionTimer;

        public static AlohaActivityHandler ActivityHandler
        {
            get { return _activityHander; }
            set
            {
                // Once a handler is stored, later sets are ignored, null included. A null set
                // while the field is still empty leaves it open for the next set.
                if (_activityHander == null)
                {
                    _activityHander = value; //_activityHander may get reset incertain cases - we want to keep it static.
                }
            }
        }

        public void WorkerMethod()
        {
            try
            {
                AlohaEntities.Debout.Write("AtgConnectService.WorkerMethod started");

                _HeartbeatTimer = new IterationTimer(5000);
                _ConnectionTimer = new IterationTimer(500);

                // The loop ends only when ServiceStop returns true or a call throws. Either way,
                // the finally block logs the exit.
                while (true)
                {
                    // Stop is checked once per pass, so after ServiceStop is set the loop ends
                    // after at most one 100 ms sleep plus any heartbeat or queue call already
                    // running.
                    if (ServiceStop)
                        return;

                    if (_HeartbeatTimer.Iterate())
                    {
                        AlohaEntities.Instance.SendHeartBeat();
                    }

                    if (_ConnectionTimer.Iterate())
                    {
                            AlohaActivityHandler.ProcessConnectionQueueStatic();
                    }
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // An exception from either call ends the worker for good: it is logged and the
                // loop does not restart.
                AlohaEntities.Debout.WriteException("AtgConnectService.WorkerMethod", ex, "WorkerMethod", 65);
            }
            finally
            {
                AlohaEntities.Debout.Write("AtgConnectService.WorkerMethod exiting");
            }
        }

        public bool ServiceStop { get; set; }

        public AtgConnectService()
        {
        }
    }
}
