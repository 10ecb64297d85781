using System;
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Called periodically from the background heartbeat thread of IAlohaEntities.
    /// </summary>
    public delegate void HeartBeatDel();

    /// <summary>
    /// Raised with the configuration objects that changed on the POS.
    /// </summary>
    public delegate void ConfigurationObjectChangedDel(ConfigurationObjectChangedArgs[] args);

    /// <summary>
    /// A payment that was applied to a check.
    /// </summary>
    [Serializable]
    public class PaymentCompleteArgs : EventArgs
    {
        public PaymentCompleteArgs(Payment payment, int checkId)
        {
            Payment = payment;
            CheckId = checkId;
        }

        public Payment Payment { get; set; }
        public int CheckId { get; set; }
    }

    /// <summary>
    /// A payment that was deleted from a check.
    /// </summary>
    [Serializable]
    public class PaymentDeleteCompleteArgs : EventArgs
    {
        public PaymentDeleteCompleteArgs(long paymentId)
        {
            PaymentId = paymentId;
        }

        public long PaymentId { get; set; }
    }

    /// <summary>
    /// A POS screen event on a terminal that brings a registered user interface to the top.
    /// </summary>
    [Serializable]
    public class UserInterfaceInfoArgs : EventArgs
    {
        public UserInterfaceInfoArgs(int termId, AlohaEvent alohaEvent, NameValuePair[] eventData)
        {
            TermId = termId;
            AlohaEvent = alohaEvent;
            EventData = eventData;
        }

        public int TermId { get; set; }
        public AlohaEvent AlohaEvent { get; set; }
        public NameValuePair[] EventData { get; set; }
    }

    /// <summary>
    /// Lets a client receive IAlohaEntities.ReadyStateChanged over remoting: the client subscribes
    /// ReadyStateChangedHander to the remote event, and the wrapper raises its own
    /// ReadyStateChanged in the client.
    /// </summary>
    public class ReadyStateChangedWrapper : MarshalByRefObject
    {
        public event ReadyStateChangedDel ReadyStateChanged;

        public void ReadyStateChangedHander(ReadyStateChangedArgs args)
        {
            ReadyStateChangedDel handler = ReadyStateChanged;
            if (handler != null)
            {
                handler(args);
            }
        }

        // The remote side holds this object for as long as the subscription lasts.
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Lets a client receive ICheckOps.PaymentComplete over remoting, as ReadyStateChangedWrapper does.
    /// </summary>
    public class PaymentCompleteWrapper : MarshalByRefObject
    {
        public event PaymentCompleteDel PaymentComplete;

        public void PaymentCompleteHander(PaymentCompleteArgs args)
        {
            PaymentCompleteDel handler = PaymentComplete;
            if (handler != null)
            {
                handler(args);
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Lets a client receive ICheckOps.PaymentDeleteComplete over remoting.
    /// </summary>
    public class PaymentDeleteCompleteWrapper : MarshalByRefObject
    {
        public event PaymentDeleteCompleteDel PaymentDeleteComplete;

        public void PaymentDeleteCompleteHander(PaymentDeleteCompleteArgs args)
        {
            PaymentDeleteCompleteDel handler = PaymentDeleteComplete;
            if (handler != null)
            {
                handler(args);
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Lets a client receive IAlohaEntities.ConfigurationObjectChanged over remoting.
    /// </summary>
    public class ConfigurationObjectChangedWrapper : MarshalByRefObject
    {
        public event ConfigurationObjectChangedDel configObjectChanged;

        public void ConfigurationObjectChangedHandler(ConfigurationObjectChangedArgs[] args)
        {
            ConfigurationObjectChangedDel handler = configObjectChanged;
            if (handler != null)
            {
                handler(args);
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
