/*
 * Declares delegate types for payment-complete, payment-delete-complete and ready-state-changed
 * notifications, each taking its own argument type.
 */
using System;

namespace AtgConnect
{
    #region Payment Complete Events

    [Serializable]
    public delegate void PaymentCompleteDel(PaymentCompleteArgs args);
    public delegate void PaymentDeleteCompleteDel(PaymentDeleteCompleteArgs args);

    #endregion

    #region Ready State Changed Event

    [Serializable]
    public delegate void ReadyStateChangedDel(ReadyStateChangedArgs args);

    #endregion
}
