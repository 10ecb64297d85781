using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AlohaFOHLib;

namespace AtgConnect
{
    /// <summary>
    /// The COM callback that the POS manager confirmation dialog calls when it closes: passes the
    /// dialog result and the confirming manager on to the part's callback.
    /// </summary>
    [ComVisible(true)]
    internal class ManagerConfirmationDialogCallbackWrapper : MarshalByRefObject, SybeDorManagerConfirmDialogCallback
    {
        private readonly IManagerConfirmationDialogCallback _callback;

        public ManagerConfirmationDialogCallbackWrapper(IManagerConfirmationDialogCallback callback)
        {
            _callback = callback;
        }

        public bool OnDialogClosed(int result, int managerId)
        {
            return _callback.OnDialogClosed((DialogResult)result, managerId);
        }
    }
}
