/*
 * Relays clock-in calls across remoting to ClockIn subscribers. It passes the terminal and
 * employee ids, the employee name, and the job code id and name.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class ClockInWrapper : MarshalByRefObject
    {
        private ClockInDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event ClockInDelegate ClockIn
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// The strings are forwarded as received, including null.
        /// </summary>
        public void ClockInHandler(int termId, int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, EmpName, JobcodeId, JobName);
            }
        }

    }

}
