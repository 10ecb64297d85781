/*
 * Lets a remote caller raise AddTab on this object. AddTabHandler passes its four integers
 * straight to whatever delegates the add and remove accessors have combined.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class AddTabWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Null until the first subscriber is added, and null again after the last one is removed.
        /// </summary>
        private AddTabDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event AddTabDelegate AddTab
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void AddTabHandler(int termId, int EmployeeId, int FromTableId, int ToTableId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, FromTableId, ToTableId);
            }
        }

    }

}
