/*
 * Forwards magnetic-card interceptor registration and release to a peripheral interceptor
 * container. It logs a warning instead when the container is null, and logs a fatal message when
 * the object is not an AtgConnect.IMagcardInterceptor. Barcode registration only logs a note, and
 * barcode release does nothing.
 */
using TelteBex;
using RalreTia;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    class MagCardInterceptor : IMagCardInterceptor
    {
        /// <summary>
        /// interceptObject may be null. Each magcard method checks it on every call instead of
        /// failing here.
        /// </summary>
        public MagCardInterceptor(AtgConnect.IPeripheralInterceptorContainer interceptObject, ILogWriter logWriter)
        {
            _interceptObject = interceptObject;
            _logWriter = logWriter;
        }


        public void RegisterMagcardInterceptor(object interceptor)
        {
            // Without a container, the call logs a warning and returns before the argument is
            // inspected.
            if (_interceptObject == null)
            {
                _logWriter.Write(LogSeverityLevel.Warn, "Could not call RegisterMagcardInterceptor. Peripheral Interceptor is not initialized.");
                return;
            }
            // The as-cast yields null both for a null argument and for an object of another type.
            // Both cases take the Fatal log branch.
            AtgConnect.IMagcardInterceptor peripheralInterceptor = interceptor as AtgConnect.IMagcardInterceptor;
            if (peripheralInterceptor != null)
            {
                _interceptObject.RegisterMagcardInterceptor(peripheralInterceptor);
            }
            else
            {
                _logWriter.Write(LogSeverityLevel.Fatal, "Could not register Magcard Interceptor {0}", interceptor);
            }
        }

        public void ReleaseMagcardInterceptor(object interceptor)
        {
            if (_interceptObject == null)
            {
                _logWriter.Write(LogSeverityLevel.Warn, "Could not call ReleaseMagcardInterceptor." +
                                               "Peripheral Interceptor is not initialized.");
                return;
            }
            // Release applies the same type check as register, so only an
            // AtgConnect.IMagcardInterceptor reaches the container.
            AtgConnect.IMagcardInterceptor peripheralInterceptor = interceptor as AtgConnect.IMagcardInterceptor;
            if (peripheralInterceptor != null)
            {
                _interceptObject.ReleaseMagcardInterceptor(peripheralInterceptor);
            }
            else
            {
                _logWriter.Write(LogSeverityLevel.Fatal, "Could not unregister Magcard Interceptor {0}", interceptor);
            }
        }

        /// <summary>
        /// The interceptor is neither stored nor forwarded. Only the message is logged.
        /// </summary>
        public void RegisterBarCodeInterceptor(object interceptor)
        {
            _logWriter.Write("Barcode interceptor is disabled - loyalty barcodes are received "
                            + "through LoyaltyCardDetected message.");
        }

        /// <summary>
        /// Empty because registration kept nothing to release.
        /// </summary>
        public void ReleaseBarCodeInterceptor(object interceptor)
        {
        }


        #region Private

        private AtgConnect.IPeripheralInterceptorContainer _interceptObject;
        private ILogWriter _logWriter;

        #endregion
    }
}
