// Stands in for the Windows service control manager behind System.ServiceProcess.ServiceController,
// which Mono does not implement on Linux. Compiled into 063_TelteBex only (internal types), in place
// of the framework's System.ServiceProcess reference. No Windows service is installed here: every
// service starts out Stopped; Stop and Start change the state that this process sees.
using System;
using System.Collections.Generic;

namespace System.ServiceProcess
{
    internal enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    internal class ServiceController
    {
        private static readonly Dictionary<string, ServiceControllerStatus> states = new Dictionary<string, ServiceControllerStatus>(StringComparer.OrdinalIgnoreCase);

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        public ServiceControllerStatus Status
        {
            get
            {
                lock (states)
                {
                    ServiceControllerStatus status;
                    return states.TryGetValue(ServiceName, out status) ? status : ServiceControllerStatus.Stopped;
                }
            }
        }

        public void Stop()
        {
            SetStatus(ServiceControllerStatus.Stopped);
        }

        public void Start()
        {
            SetStatus(ServiceControllerStatus.Running);
        }

        /// <summary>Returns once the service has the status; throws TimeoutException when it does not within the timeout.</summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            if (Status != desiredStatus)
            {
                throw new TimeoutException(string.Format("Service {0} did not reach {1} within {2}", ServiceName, desiredStatus, timeout));
            }
        }

        private void SetStatus(ServiceControllerStatus status)
        {
            lock (states)
            {
                states[ServiceName] = status;
            }
        }
    }
}
