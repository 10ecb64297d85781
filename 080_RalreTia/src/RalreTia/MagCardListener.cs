/*
 * Receives magnetic-card swipes and barcode scans from an intercept object, lets a helper decide
 * whether each one is accepted, keeps the accepted data, and hands control to a registered form on
 * that form's own thread. SetListener has to run first, because it supplies the helper, the
 * intercept object and the logger that every later method uses. RegisterListenerClass then stores
 * the form handler and registers this object for both kinds of input, and UnRegisterListenerClass
 * drops the handler and releases both registrations. The UIEventFired flag is shared by both input
 * paths: once a dispatch to the form has been queued, every further swipe or scan is refused with
 * 0 until the flag is cleared again.
 */
using System;
using AlohaFOHLib;
using System.Runtime.InteropServices;
using TelteBex;

namespace RalreTia
{
    // Summary: Magcard Listener implementation.
    [ComVisible(false)]

    public class MagCardListener : IInterceptMagcard, IInterceptBarcode, IMagCardData
    {
        private IPeripherHandler peripherHandler;
        private string cardNumber;
        private string customerName;
        private string expirationDate;
        private string track1Info;
        private string track2Info;
        private string track3Info;
        private string trackData;
        private IMagCardHelper magCardHelper;
        private IMagCardInterceptor interceptObject;
        private ILogWriter logger;
        private string createrName;
        /// <summary>
        /// Gate shared by swipes and scans; it is set just before a dispatch is queued, cleared by
        /// this class only when queuing throws, and otherwise stays set until a caller clears it
        /// through UIEventFired.
        /// </summary>
        private bool uiEventFired; 
        #region IMagCardData Members

        public string CardNumber
        {
            get { return this.cardNumber; }
            private set { this.cardNumber = value; }
        }

        public string CustomerName
        {
            get { return this.customerName; }
            private set { this.customerName = value; }
        }

        public string ExpirationDate
        {
            get { return this.expirationDate; }
            private set { this.expirationDate = value; }
        }

        public string Track1Info
        {
            get { return this.track1Info; }
            private set { this.track1Info = value; }
        }

        public string Track2Info
        {
            get { return this.track2Info; }
            private set { this.track2Info = value; }
        }

        public string Track3Info
        {
            get { return this.track3Info; }
            private set { this.track3Info = value; }
        }

        public string TrackData
        {
            get { return this.trackData; }
            private set { this.trackData = value; }
        }

        public IMagCardHelper MagCardHelper
        {
            get { return this.magCardHelper; }
            set { this.magCardHelper = value; }
        }

        public IMagCardInterceptor InterceptObject
        {
            get { return this.interceptObject; }
            set { this.interceptObject = value; }
        }

        public ILogWriter Logger
        {
            get { return this.logger; }
            set { this.logger = value; }
        }

        public string CreaterName
        {
            get { return this.createrName; }
            set { this.createrName = value; }
        }

        public bool UIEventFired
        {
            get { return this.uiEventFired; }
            set { this.uiEventFired = value; }
        }

        #endregion

        #region IMagCardData Members

        /// <summary>
        /// Writes the same field that accepted swipes and scans overwrite, so the last writer wins.
        /// </summary>
        public void SetTrackData(string trackData)
        {
            this.TrackData = trackData;
        }

        #endregion

        public MagCardListener()
        {
            // Starts cleared so the first accepted input can reach the form.
            this.UIEventFired = false;
        }

        /// <summary>
        /// The logger is used right away, so a null debout throws here; the other arguments are
        /// only stored.
        /// </summary>
        public void SetListener(IMagCardHelper magCardHelper, IMagCardInterceptor interceptObj, ILogWriter debout, string createdBy)
        {
            MagCardHelper = magCardHelper;
            InterceptObject = interceptObj;
            Logger = debout;
            CreaterName = createdBy;
            Logger.Write("MagCardListener is created by : " + CreaterName);

        }

        /// <summary>
        /// Returns 0 without asking the helper when there is no helper or a dispatch is pending;
        /// otherwise it returns the helper's value, and only a positive value stores the card data
        /// and notifies the form.
        /// </summary>
        public int InterceptMagcard(
            string bstrAccountNumber,
            string bstrCustomerName,
            string bstrExpirationDate,
            string bstrTrack1Info,
            string bstrTrack2Info,
            string bstrTrack3Info,
            string bstrRawMagcardData)
        {
            if (MagCardHelper == null)
            {
                return 0;
            }

            if (this.UIEventFired)
            {
                return 0;
            }
            
            // The helper alone decides acceptance; a result of 0 or less leaves every stored field
            // holding the previous accepted swipe.
            int retVal = MagCardHelper.InterceptMagcard(bstrAccountNumber, bstrCustomerName, bstrExpirationDate,
                bstrTrack1Info, bstrTrack2Info, bstrTrack3Info, bstrRawMagcardData);

            if (retVal > 0)
            {
                this.Logger.Write(LogSeverityLevel.Information, "InterceptMagcard notifying the listener - {0}", this.CreaterName);
                // These fields stay as they are until the next accepted swipe; a barcode only
                // replaces TrackData.
                this.CardNumber = bstrAccountNumber;
                this.CustomerName = bstrCustomerName;
                this.ExpirationDate = bstrExpirationDate;
                this.Track1Info = bstrTrack1Info;
                this.Track2Info = bstrTrack2Info;
                this.Track3Info = bstrTrack3Info;
                this.TrackData = bstrRawMagcardData;
                
                //make sure the PeripherHandler exists
                if (this.peripherHandler != null)
                {
                    
                    //call the MagCardHandler function that we have
                    //overridden in the calling form.
                    try
                    {
                        this.Logger.Write("Getting the form handle so we can invoke");
                        // The handle is read and logged before dispatching, since BeginInvoke on a
                        // form needs its window handle.
                        IntPtr getFormHandle = this.peripherHandler.Form.Handle;
                        this.Logger.Write("Handle is: {0}", getFormHandle);
                        // Set before queuing, because BeginInvoke returns without waiting; a swipe
                        // arriving before MagCardHandler runs on the form's thread therefore gets
                        // 0 from the check above.
                        this.UIEventFired = true;
                        this.peripherHandler.Form.BeginInvoke
                                (new System.Windows.Forms.MethodInvoker(this.peripherHandler.MagCardHandler));
                    }
                    catch (Exception e)
                    {
                        // Cleared when the dispatch fails, so a failed hand-off does not block all
                        // later input.
                        this.UIEventFired = false;
                        this.Logger.WriteException("MagCardListener.InterceptMagcard.Invoke", e);
                    }
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Follows the same path as InterceptMagcard, except that an accepted scan stores its data
        /// only in TrackData and dispatches BarCodeHandler.
        /// </summary>
        public int InterceptBarcode(string bstrBarcodeData)
        {
            if (MagCardHelper == null)
            {
                return 0;
            }

            if (this.UIEventFired)
            {
                return 0;
            }

            int retVal = MagCardHelper.InterceptBarcode(bstrBarcodeData);

            if (retVal > 0)
            {
                this.Logger.Write(LogSeverityLevel.Information, "IInterceptBarcode notifying the listener - {0}", this.CreaterName);
                TrackData = bstrBarcodeData;

                //make sure the PeripherHandler exists
                if (this.peripherHandler != null)
                {
                    //call the BarCodeHandler function that we have
                    //overridden in the calling form.
                    try
                    {
                        this.Logger.Write("Getting the form handle so we can invoke");
                        IntPtr getFormHandle = this.peripherHandler.Form.Handle;
                        this.Logger.Write("Handle is: {0}", getFormHandle);
                        this.UIEventFired = true;
                        this.peripherHandler.Form.BeginInvoke
                                (new System.Windows.Forms.MethodInvoker(this.peripherHandler.BarCodeHandler));
                    }
                    catch (Exception e)
                    {
                        this.UIEventFired = false;
                        this.Logger.WriteException("MagCardListener.InterceptBarcode.Invoke", e);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// The handler is stored before registering, so it is already in place if input arrives
        /// during registration; the result is the registration's success flag.
        /// </summary>
        public bool RegisterListenerClass(IPeripherHandler form)
        {
            this.peripherHandler = form;
            return RegisterListenerWithAloha();
        }

        /// <summary>
        /// Registers this same object for magcard input and then for barcode input; any exception
        /// is logged and turned into false, so true means both calls returned.
        /// </summary>
        public bool RegisterListenerWithAloha()
        {
            try
            {
                InterceptObject.RegisterMagcardInterceptor(this);
                this.Logger.Write("RegisterMagCardClassWithAloha, registered the MagcardListener,{0}", this.CreaterName);
                InterceptObject.RegisterBarCodeInterceptor(this);
                this.Logger.Write("RegisterBarCodeClassWithAloha, registered the BarCodeListener,{0}", this.CreaterName);
            }
            catch (Exception e)
            {
                this.Logger.Write(LogSeverityLevel.Exception, "Unable to register this app for intercept listening");
                this.Logger.WriteException("MagCardListener.RegisterListenerWithAloha", e);
                return false;
            }
            return true;
        }

        public bool UnRegisterListenerClass()
        {
            try
            {
                // The handler is cleared before releasing, so even if a release throws, accepted
                // input afterwards still stores its data but no longer dispatches to a form.
                this.peripherHandler = null;
                InterceptObject.ReleaseMagcardInterceptor(this);
                this.Logger.Write("UnRegisterMagCardClass, unregistered the MagcardListener,{0}", this.CreaterName);
                
                InterceptObject.ReleaseBarCodeInterceptor(this);
                this.Logger.Write("UnRegisterBarCodeInterceptor, unregistered the BarCodeListener,{0}", this.CreaterName);
            }
            catch (Exception e)
            {
                this.Logger.Write(LogSeverityLevel.Exception, "Unable to unregister this app after listening");
                this.Logger.WriteException("MagCardListener.UnRegisterListenerClass", e);
                return false;
            }
            return true;
        }
    }
}
