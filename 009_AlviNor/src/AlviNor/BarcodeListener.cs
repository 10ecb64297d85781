/*
 * Receives barcode scans from the AlohaFOHLib intercept and passes each non-empty scan to one
 * callback, whose processed flag decides whether the POS cancels its own handling of the scan.
 * RegisterBarcodeIntercept stores the callback on the listener and registers the listener with the
 * intercept object from AlohaFOHFactory. UnRegisterBarcodeIntercept clears the callback and
 * releases the listener. Until Register has run, InterceptBarcode finds no handler and returns 0.
 * All three methods log through a shared writer that is created on first use.
 */
using System;
using System.Xml.Serialization;

using AlohaFOHLib;
using TelteBex;


namespace AlviNor
{
    public class BarcodeListener : AlohaFOHLib.IInterceptBarcode
    {
        public string CreaterName { get; set; }
        /// <summary>
        /// Holds the last non-empty barcode received; an empty scan leaves the previous value in
        /// place.
        /// </summary>
        public string BarcodeData { get; private set; }
        /// <summary>
        /// The handler sets processed to true to make InterceptBarcode return 1, which cancels the
        /// current processing.
        /// </summary>
        public delegate void BarcodeValueReceive(string s, out bool processed);
        public event BarcodeValueReceive OnNotifyBarcodeEvent;
          /// <summary>
        /// Intercepts barcode data.
        /// </summary>
        /// 
        /// <param name="bstrBarcodeData">Barcode hex string data.</param>
        /// 
        /// <returns>0 - continue processing, 1 - cancel current processing</returns>
        /// 
        public int InterceptBarcode(string bstrBarcodeData)
        {
            Debout.WriteFunctionStart("InterceptBarcode", new object[] { bstrBarcodeData });

            // Stays false unless a handler sets it, so an empty scan or a missing handler gives 0.
            bool processed = false;
            
            if(!string.IsNullOrEmpty(bstrBarcodeData))
            {  
                try
                {
                    Debout.Write("IInterceptBarcode notifying the listener - {0}", CreaterName);
                    // Stored before the handler runs, so the handler can also read the scan from
                    // the listener.
                    BarcodeData = bstrBarcodeData;
                    if (OnNotifyBarcodeEvent != null)
                        OnNotifyBarcodeEvent(bstrBarcodeData, out processed);
                }
                
                catch (Exception e)
                {
                    Debout.WriteException("BarcodeListener.InterceptBarcode.Invoke",e);
                }     
            }
            // Maps processed true to 1 and false to 0, logging the value on the way out.
            return Debout.WriteFunctionReturning<int>("InterceptBarcode", processed ? 1 : 0);
            
        }
        public static bool RegisterBarcodeIntercept(BarcodeListener barcodeIntercept, BarcodeValueReceive eventBarcodeValueReceive)
        {
            try
            {
                if (barcodeIntercept != null)
                {
                    InterceptAlohaPeripherals interceptPeripherals = AlohaFOHFactory.GetInterceptPeripherals();

                    // Plain assignment replaces any earlier handler, so the listener forwards to
                    // one callback at a time.
                    barcodeIntercept.OnNotifyBarcodeEvent = eventBarcodeValueReceive.Invoke;

                    /// Register barcode intercepting
                    /// 
                    interceptPeripherals.RegisterBarcodeInterceptor(barcodeIntercept);
                    Debout.Write("RegisterBarcodeIntercept, registered the BarcodeListener, {0}", barcodeIntercept.CreaterName);
                }
                else
                {
                    Debout.Write("RegisterBarcodeIntercept, couldn't register the BarcodeListener, since it is null");
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any failure, whether from the factory or from the registration call, is logged
                // and reported as false.
                Debout.Write(LogSeverityLevel.ATGLOG_ERROR, "Unable to register this app for Barcode listening " + e.Message);
                return false;
            }

            return true;
        }

        public static bool UnRegisterBarcodeIntercept(BarcodeListener barcodeIntercept)
        {
            try
            {
                if (barcodeIntercept != null)
                {
                    // Cleared before the release call, so even if the release throws, the listener
                    // no longer forwards scans.
                    barcodeIntercept.OnNotifyBarcodeEvent = null;
                    InterceptAlohaPeripherals interceptPeripherals = AlohaFOHFactory.GetInterceptPeripherals();
                    interceptPeripherals.ReleaseBarcodeInterceptor(barcodeIntercept);
                    Debout.Write("UnRegisterBarcodeIntercept, unregistered the BarcodeListener, {0}", barcodeIntercept.CreaterName);
                }
                else
                {
                    Debout.Write("UnRegisterBarcodeIntercept, couldn't unregister the BarcodeListener, since it is null");
                    return false;
                }
            }
            catch (Exception e)
            {
                Debout.Write(LogSeverityLevel.ATGLOG_ERROR, "Unable to unregister this app after Barcode listening " + e.Message);
                return false;
            }

            return true;
        }

        static ILogWriter _Debout;
        static ILogWriter Debout
        {
            get
            {
                // Created on first access and reused for all later logging by this class.
                if (_Debout == null)
                {
                    _Debout = DeboutWriter.ProvideLogWriter("AlviNor", "DEBOUT.AlviNor");
                }
                return _Debout;
            }
        }
    }
}
