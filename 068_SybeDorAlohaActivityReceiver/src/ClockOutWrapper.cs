/*
 * Remoting relay for clock-out calls. ClockOutHandler forwards the terminal id, employee id and
 * employee name to whatever ClockOut subscribers are attached.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class ClockOutWrapper : MarshalByRefObject
    {
        private ClockOutDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        /// <summary>
        /// Subscriptions are per instance, so a listener must attach to the same object that the
        /// remote side calls.
        /// </summary>
        public event ClockOutDelegate ClockOut
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void ClockOutHandler(int termId, int EmployeeId, string EmpName)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, EmpName);
            }
        }

    }

}
