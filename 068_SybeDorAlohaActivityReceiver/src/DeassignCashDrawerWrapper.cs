/*
 * Mirror of AssignCashDrawerWrapper for deassignment. A remote call forwards the terminal,
 * employee and drawer ids and the integer IsPublic flag to DeassignCashDrawer subscribers.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class DeassignCashDrawerWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Holds the combined subscriber list for this instance only.
        /// </summary>
        private DeassignCashDrawerDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event DeassignCashDrawerDelegate DeassignCashDrawer
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void DeassignCashDrawerHandler(int termId, int EmployeeId, int DrawerId, int IsPublic)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, DrawerId, IsPublic);
            }
        }

    }

}
