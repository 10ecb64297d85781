/*
 * Passes magcard interceptor registrations on to a peripheral interceptor container, logging calls
 * it cannot pass on. Register and release first check that the container is set, then that the
 * object is an IMagcardInterceptor, before casting and forwarding it. Barcode calls go nowhere:
 * registering only logs a message, and releasing does nothing.
 */
using TelteBex;
using AtgConnect;
using RalreTia;

namespace MagcardInterception
{
    internal class MagcardInterceptor : IMagCardInterceptor
    {
        private IPeripheralInterceptorContainer m_atgPeripheralInterceptor;
        private ILogWriter m_logWriter;

        /// <summary>
        /// The container may be null; each register or release call then logs an error instead of
        /// forwarding.
        /// </summary>
        public MagcardInterceptor(IPeripheralInterceptorContainer atg, ILogWriter log)
        {
            m_atgPeripheralInterceptor = atg;
            m_logWriter = log;
        }

        /// <summary>
        /// The argument arrives as object; anything other than an IMagcardInterceptor is logged as
        /// a warning, formatted into the message.
        /// </summary>
        public void RegisterMagcardInterceptor(object magcardInterceptor)
        {
            if (m_atgPeripheralInterceptor == null)
                m_logWriter.Write(LogSeverityLevel.Error, "Could not call RegisterMagcardInterceptor. Peripheral Interceptor is not initialized.");
            else if (magcardInterceptor is IMagcardInterceptor)
                m_atgPeripheralInterceptor.RegisterMagcardInterceptor((IMagcardInterceptor)magcardInterceptor);
            else
                m_logWriter.Write(LogSeverityLevel.Warning, "Could not register Magcard Interceptor {0}", magcardInterceptor);
        }
        
        /// <summary>
        /// Mirrors registration, with the same container and type checks, but forwards to
        /// ReleaseMagcardInterceptor.
        /// </summary>
        public void ReleaseMagcardInterceptor(object magcardInterceptor)
        {
            if (m_atgPeripheralInterceptor == null)
                m_logWriter.Write(LogSeverityLevel.Error, "Could not call ReleaseMagcardInterceptor.Peripheral Interceptor is not initialized.");
            else if (magcardInterceptor is IMagcardInterceptor)
                m_atgPeripheralInterceptor.ReleaseMagcardInterceptor((IMagcardInterceptor)magcardInterceptor);
            else
                m_logWriter.Write(LogSeverityLevel.Warning, "Could not unregister Magcard Interceptor {0}", magcardInterceptor);
        }

        public void RegisterBarCodeInterceptor(object barcodeInterceptor)
        {
            m_logWriter.Write("Barcode interceptor is disabled - loyalty barcodes are received through LoyaltyCardDetected message.");
        }

        public void ReleaseBarCodeInterceptor(object barcodeInterceptor)
        {
        }
    }
}
