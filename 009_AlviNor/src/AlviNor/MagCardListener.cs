/*
 * Catches magnetic card swipes from the Aloha front-of-house peripheral interface and passes
 * qualifying account numbers to one subscriber through the OnNotifyMagCardEvent delegate.
 * RegisterMagCardClass sets the listener's handler and then registers the listener with the
 * peripheral interceptor, so InterceptMagcard is called for each swipe. UnRegisterMagCardClass
 * clears the handler and releases the listener. InterceptMagcard invokes the handler directly, so
 * a handler must be in place, via RegisterMagCardClass, before a matching swipe arrives.
 */
namespace AlviNor
{
    public class MagCardListener : AlohaFOHLib.IInterceptMagcard
    {
        public string CreaterName { get; set; }
        /// <summary>
        /// Holds the last accepted account number and is written only when a swipe passes the
        /// filter in InterceptMagcard.
        /// </summary>
        private string AccountNumber;

        public event MagCardValueReceive OnNotifyMagCardEvent;

        /// <summary>
        /// Static, so every instance shares one writer and each constructor replaces it;
        /// InterceptMagcard depends on a constructor having run first.
        /// </summary>
        public static TelteBex.ILogWriter Logger;

        public MagCardListener()
        {
            AlviNor.MagCardListener.Logger = TelteBex.DeboutWriter.ProvideLogWriter("AlviNor", "DEBOUT.AlviNor");
            AlviNor.MagCardListener.Logger.Write(TelteBex.LogSeverityLevel.Debug, "AlviNor.MagCardListener is created...");
        }

        /// <summary>
        /// Returns 1 when the swipe is claimed and forwarded and 0 otherwise. For example,
        /// "1101234567890123" (16 characters, prefix "110") is forwarded, while "110123" or
        /// "2201234567890123" returns 0.
        /// </summary>
        public int InterceptMagcard(string bstrAccountNumber, string bstrCustomerName, string bstrExpirationDate,
            string bstrTrack1Info, string bstrTrack2Info, string bstrTrack3Info, string bstrRawMagcardData)
        {
            if (!string.IsNullOrEmpty(bstrAccountNumber))
            {
                AlviNor.MagCardListener.Logger.Write(TelteBex.LogSeverityLevel.Debug, "Received card swipe ->" + TelteBex.Utils.MaskCreditCardNumber(bstrAccountNumber));
                // Strings shorter than 3 characters get an empty prefix, so Substring is never
                // called out of range.
                string prefix = bstrAccountNumber.Length >= 3 ? bstrAccountNumber.Substring(0, 3) : "";
                // Length > 15 means the account number must have at least 16 characters as well as
                // the "110" prefix.
                if (!string.IsNullOrEmpty(prefix) && bstrAccountNumber.Length > 15 && prefix == "110")
                {
                    AccountNumber = bstrAccountNumber;
                    AlviNor.MagCardListener.Logger.Write(TelteBex.LogSeverityLevel.Debug, "InterceptMagcard notifying the listener - {0}", this.CreaterName);
                    // The handler runs synchronously on the calling thread, and only after it
                    // returns does this method report 1.
                    OnNotifyMagCardEvent(AccountNumber);
                    AlviNor.MagCardListener.Logger.Write(TelteBex.LogSeverityLevel.Debug, "InterceptMagcard returning 1");
                    return 1;
                }
            }
            AlviNor.MagCardListener.Logger.Write(TelteBex.LogSeverityLevel.Debug, "InterceptMagcard returning 0");
            return 0;
        }

        /// <summary>
        /// Uses plain assignment rather than +=, so any earlier handler is replaced and only one
        /// subscriber is kept. Returns false for a null listener or if registration throws; the
        /// exception message is logged.
        /// </summary>
        public static bool RegisterMagCardClass(MagCardListener interceptMagcard, MagCardValueReceive eventMagCardValueReceive)
        {
            TelteBex.ILogWriter atgLogger = TelteBex.DeboutWriter.ProvideLogWriter("AlviNor",
                                                                                     "DEBOUT.AlviNor");

            try
            {
                if (interceptMagcard != null)
                {
                    //the class will raise an Event for a magcard to be processed
                    interceptMagcard.OnNotifyMagCardEvent = new MagCardValueReceive(eventMagCardValueReceive);
                    //Register with InterceptMagcard for Magcard which will call InterceptAlohaPeripherals with our Class
                    AlohaFOHLib.InterceptAlohaPeripherals IAIP = AlohaFOHFactory.GetInterceptPeripherals();
                    // The handler is set before this call, so a swipe that arrives right after
                    // registration already has somewhere to go.
                    IAIP.RegisterMagcardInterceptor(interceptMagcard);
                    atgLogger.Write(TelteBex.LogSeverityLevel.Debug,
                                    "RegisterMagCardClass, registered the MagcardListener,{0}",
                                    interceptMagcard.CreaterName);
                }
                else
                {
                    atgLogger.Write(TelteBex.LogSeverityLevel.Debug,
                                    "RegisterMagCardClass, couldn't register the MagcardListener, since it is null");
                    return false;
                }
            }
            catch (System.Exception exc)
            {
                atgLogger.Write(TelteBex.LogSeverityLevel.Error,
                         "Unable to register this app for Mag card listening " + exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the handler before releasing the interceptor and returns false on a null listener
        /// or an exception, mirroring RegisterMagCardClass.
        /// </summary>
        public static bool UnRegisterMagCardClass(MagCardListener interceptMagcard)
        {
            TelteBex.ILogWriter atgLogger = TelteBex.DeboutWriter.ProvideLogWriter("AlviNor",
                                                                                     "DEBOUT.AlviNor");

            try
            {
                if (interceptMagcard != null)
                {
                    interceptMagcard.OnNotifyMagCardEvent = null;
                    AlohaFOHLib.InterceptAlohaPeripherals IAIP = AlohaFOHFactory.GetInterceptPeripherals();
                    IAIP.ReleaseMagcardInterceptor(interceptMagcard);
                    atgLogger.Write(TelteBex.LogSeverityLevel.Debug,
                                    "UnRegisterMagCardClass, unregistered the MagcardListener,{0}",
                                    interceptMagcard.CreaterName);
                }
                else
                {
                    atgLogger.Write(TelteBex.LogSeverityLevel.Debug,
                                    "UnRegisterMagCardClass, couldn't unregister the MagcardListener, since it is null");
                    return false;
                }
            }
            catch (System.Exception exc)
            {
                atgLogger.Write(TelteBex.LogSeverityLevel.Error,
                         "Unable to unregister this app after Mag card listening " + exc.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Receives the accepted account number as its only argument.
        /// </summary>
        public delegate void MagCardValueReceive(string s);
    }
}
