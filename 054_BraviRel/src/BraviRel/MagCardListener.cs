/*
 * Receives card swipes and barcode scans from an interceptor object, asks a helper whether to
 * accept each one, keeps the accepted data in read-only properties, and posts the matching handler
 * method to a registered form's message loop. SetListener must run first, because every later
 * method writes to Logger and registration calls InterceptObject without a null check.
 * RegisterListenerClass then stores the handler and subscribes to both kinds of input, and
 * UnRegisterListenerClass reverses this. UIEventFired is the flag shared by both intercept paths:
 * once an event is posted, further swipes and scans are ignored until something sets it back to
 * false.
 */
using System;
using System.Windows.Forms;
using AlohaFOHLib;
using TelteBex;
using RalreTia;

namespace BraviRel
{
    public class MagCardListener : IInterceptMagcard, IMagCardData, IInterceptBarcode
    {
        /// <summary>
        /// Target whose form receives posted events. It is null before RegisterListenerClass and
        /// after UnRegisterListenerClass, and barcode input is ignored while it is null.
        /// </summary>
        private IPeripherHandler _eventsHandlerRef;
        private string _cardNumber;
        private string _customerName;
        private string _expirationDate;
        private string _track1Info;
        private string _track2Info;
        private string _track3Info;
        private string _trackData;
        private IMagCardHelper _magCardHelper;
        private IMagCardInterceptor _interceptObj;
        private ILogWriter _writer;
        private string _createdBy;
        /// <summary>
        /// Set true once an event has been posted to the form and false again if posting fails.
        /// While it is true, both intercept methods return 0 without asking the helper.
        /// </summary>
        private bool _uiEventFired;
        /// <summary>
        /// Turns a handler into a MethodInvoker for one of its methods, so InvokeIntercept serves
        /// both the magcard and barcode paths.
        /// </summary>
        private delegate MethodInvoker HandlerFactory(IPeripherHandler form);
        private static readonly HandlerFactory CreateMagCardInvoker = delegate(IPeripherHandler handler)
        {
            return new MethodInvoker(handler.MagCardHandler);
        };
        private static readonly HandlerFactory CreateBarCodeInvoker = delegate(IPeripherHandler handler)
        {
            return new MethodInvoker(handler.BarCodeHandler);
        };

        public string CardNumber
        {
            get { return _cardNumber; }
            private set { _cardNumber = value; }
        }

        public string CustomerName
        {
            get { return _customerName; }
            private set { _customerName = value; }
        }

        public string ExpirationDate
        {
            get { return _expirationDate; }
            private set { _expirationDate = value; }
        }

        public string Track1Info
        {
            get { return _track1Info; }
            private set { _track1Info = value; }
        }

        public string Track2Info
        {
            get { return _track2Info; }
            private set { _track2Info = value; }
        }

        public string Track3Info
        {
            get { return _track3Info; }
            private set { _track3Info = value; }
        }

        public string TrackData
        {
            get { return _trackData; }
            private set { _trackData = value; }
        }

        public IMagCardHelper MagCardHelper
        {
            get { return _magCardHelper; }
            set { _magCardHelper = value; }
        }

        public IMagCardInterceptor InterceptObject
        {
            get { return _interceptObj; }
            set { _interceptObj = value; }
        }

        public ILogWriter Logger
        {
            get { return _writer; }
            set { _writer = value; }
        }

        public string CreaterName
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }

        public bool UIEventFired
        {
            get { return _uiEventFired; }
            set { _uiEventFired = value; }
        }

        public MagCardListener()
        {
            UIEventFired = false;
        }

        public void SetTrackData(string trackData)
        {
            TrackData = trackData;
        }

        /// <summary>
        /// Must be called before registering or intercepting. Those methods use Logger and
        /// InterceptObject without checking for null.
        /// </summary>
        public void SetListener(IMagCardHelper magCardHelper, IMagCardInterceptor interceptObj, ILogWriter debout,
            string createdBy)
        {
            MagCardHelper = magCardHelper;
            InterceptObject = interceptObj;
            Logger = debout;
            CreaterName = createdBy;

            Logger.Write("MagCardListener is created by : " + CreaterName);
        }

        /// <summary>
        /// Returns the helper's result, or 0 when there is no helper or an event is still pending.
        /// Only a positive result stores the swipe and posts MagCardHandler. For example, a result
        /// of 1 fills all seven properties and posts, while 0 leaves the previous values untouched.
        /// A handler is not required here; InvokeIntercept logs an error when none is registered.
        /// </summary>
        public int InterceptMagcard(string bstrAccountNumber, string bstrCustomerName, string bstrExpirationDate,
            string bstrTrack1Info, string bstrTrack2Info, string bstrTrack3Info, string bstrRawMagcardData)
        {
            int result = 0;
            if (MagCardHelper != null && UIEventFired == false)
            {
                result = MagCardHelper.InterceptMagcard(bstrAccountNumber, bstrCustomerName, bstrExpirationDate,
                    bstrTrack1Info, bstrTrack2Info, bstrTrack3Info, bstrRawMagcardData);
                if (result > 0)
                {
                    Logger.Write(LogSeverityLevel.LOG_CRITICAL, "InterceptMagcard notifying the listener - {0}",
                        CreaterName);
                    CardNumber = bstrAccountNumber;
                    CustomerName = bstrCustomerName;
                    ExpirationDate = bstrExpirationDate;
                    Track1Info = bstrTrack1Info;
                    Track2Info = bstrTrack2Info;
                    Track3Info = bstrTrack3Info;
                    TrackData = bstrRawMagcardData;

                    InvokeIntercept("InterceptMagcard", CreateMagCardInvoker);
                }
            }

            return result;
        }

        public bool RegisterListenerClass(IPeripherHandler form)
        {
            _eventsHandlerRef = form;

            return RegisterListenerWithAloha();
        }

        /// <summary>
        /// Registers for magcards first and barcodes second, so if the first call throws, the
        /// second is never attempted. Any exception is logged and reported as false rather than
        /// rethrown.
        /// </summary>
        public bool RegisterListenerWithAloha()
        {
            try
            {
                InterceptObject.RegisterMagcardInterceptor(this);
                Logger.Write("RegisterMagCardClassWithAloha, registered the MagcardListener,{0}", CreaterName);

                InterceptObject.RegisterBarCodeInterceptor(this);
                Logger.Write("RegisterBarCodeClassWithAloha, registered the BarCodeListener,{0}", CreaterName);
            }
            catch (Exception ex)
            {
                Logger.Write(LogSeverityLevel.LOG_ERROR, "Unable to register this app for intercept listening");
                Logger.WriteException("MagCardListener.RegisterListenerWithAloha", ex, "RegisterListenerWithAloha",
                    115);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The handler reference is cleared before releasing. Even when a release call throws and
        /// false is returned, later barcode scans are ignored and swipes only log an error.
        /// </summary>
        public bool UnRegisterListenerClass()
        {
            try
            {
                _eventsHandlerRef = null;

                InterceptObject.ReleaseMagcardInterceptor(this);
                Logger.Write("UnRegisterMagCardClass, unregistered the MagcardListener,{0}", CreaterName);

                InterceptObject.ReleaseBarCodeInterceptor(this);
                Logger.Write("UnRegisterBarCodeInterceptor, unregistered the BarCodeListener,{0}", CreaterName);
            }
            catch (Exception ex)
            {
                Logger.Write(LogSeverityLevel.LOG_ERROR, "Unable to unregister this app after listening");
                Logger.WriteException("MagCardListener.UnRegisterListenerClass", ex, "UnRegisterListenerClass", 134);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike swipes, scans also require a registered handler. The scan is stored in
        /// CardNumber, and the other card fields are set to null, so readers never mix it with data
        /// from an earlier swipe.
        /// </summary>
        public int InterceptBarcode(string bstrBarcodeData)
        {
            int result = 0;
            if (MagCardHelper != null && UIEventFired == false && _eventsHandlerRef != null)
            {
                result = MagCardHelper.InterceptBarcode(bstrBarcodeData);
                if (result > 0)
                {
                    CardNumber = bstrBarcodeData;
                    CustomerName = ExpirationDate = Track1Info = Track2Info = Track3Info = TrackData = null;

                    // Only forms derived from AtgFormBase also receive the raw barcode string
                    // directly. For any other form, only CardNumber carries the scan.
                    var atgBase = _eventsHandlerRef.Form as AtgFormBase;
                    if (_eventsHandlerRef != null && atgBase != null)
                    {
                        atgBase.BarcodeDataString = bstrBarcodeData;
                    }

                    InvokeIntercept("InterceptBarcode", CreateBarCodeInvoker);
                }
            }

            return result;
        }

        /// <summary>
        /// Posts the handler's method asynchronously with BeginInvoke, so the intercept call
        /// returns without waiting for the UI to handle the event.
        /// </summary>
        private void InvokeIntercept(string interceptType, HandlerFactory createInvoker)
        {
            Logger.Write(LogSeverityLevel.LOG_CRITICAL, "{0} notifying the listener - {1}",
                interceptType, CreaterName);

            if (_eventsHandlerRef != null)
            {
                try
                {
                    Logger.Write("Getting the form handle so we can invoke");
                    // Reading Handle creates the form's window handle if it does not exist yet,
                    // and BeginInvoke needs that handle to post the call.
                    IntPtr handle = _eventsHandlerRef.Form.Handle;
                    Logger.Write("Handle is: {0}", handle);
                    // The flag is set before posting, so a second swipe that arrives before the
                    // handler runs is ignored. The catch clears the flag so a failed post does not
                    // block input for good.
                    UIEventFired = true;
                    _eventsHandlerRef.Form.BeginInvoke(createInvoker(_eventsHandlerRef));
                }
                catch (Exception exc)
                {
                    UIEventFired = false;
                    Logger.WriteException("MagCardListener." + interceptType + ".Invoke", exc,
                        "InvokeForm", 194);
                }
            }
            else
            {
                Logger.Write(LogSeverityLevel.LOG_ERROR, "_form object is NULL", interceptType, CreaterName);
            }
        }
    }
}
