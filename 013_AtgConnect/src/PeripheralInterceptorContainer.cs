/*
 * Connects the parts' card, barcode and Dallas key handlers to the POS peripheral interception
 * through one shared instance. A dictionary maps each handler to the COM-visible adapter made for
 * it, and all changes happen under a lock on that dictionary. Register creates the adapter, hands
 * it to the POS, and records it only once that succeeds. Release hands the same recorded adapter
 * back to the POS and then forgets it. Every exception, including a null handler, is logged and
 * returned as a failed AtgResult rather than thrown. The Dallas key calls cast the interception
 * object to IInterceptAlohaPeripherals2.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AlohaFOHLib;
using AtgConnect.Helpers;

namespace AtgConnect
{
    /// <summary>
    /// Registers the parts' card, barcode and Dallas key handlers with the POS peripheral interception.
    /// Each handler gets its own COM-visible adapter, kept until the handler is released.
    /// </summary>
    internal class PeripheralInterceptorContainer : IPeripheralInterceptorContainer
    {
        /// <summary>
        /// Created when the class is first used; the private constructor leaves this as the only
        /// instance.
        /// </summary>
        private static readonly PeripheralInterceptorContainer _instance = new PeripheralInterceptorContainer();

        /// <summary>
        /// Keyed by the part's handler with its adapter as the value, using the default comparer.
        /// It is also the lock object for Register and Release.
        /// </summary>
        private readonly Dictionary<object, object> _adapters = new Dictionary<object, object>();

        public static PeripheralInterceptorContainer Instance
        {
            get { return _instance; }
        }

        private PeripheralInterceptorContainer()
        {
        }

        private AtgResult Register<TAdapter>(object interceptor, Func<TAdapter> createAdapter, Action<InterceptAlohaPeripherals, TAdapter> register)
        {
            AlohaEntities.Debout.WriteFunctionStart("PeripheralInterceptorContainer.Register", interceptor);
            try
            {
                lock (_adapters)
                {
                    // Thrown inside the try, so a null handler comes back to the caller as a
                    // failed AtgResult.
                    if (interceptor == null)
                        throw new ArgumentNullException("interceptor");
                    // Registering a handler that is already registered returns success without a
                    // second adapter or a second POS registration.
                    if (_adapters.ContainsKey(interceptor))
                        return AlohaEntities.Debout.WriteFunctionReturning("PeripheralInterceptorContainer.Register", new AtgResult());

                    // The entry is added only after the POS registration returns. If it throws,
                    // nothing is recorded and the handler can be registered again.
                    TAdapter adapter = createAdapter();
                    register(AlohaConnectFactory.GetInterceptPeripherals(), adapter);
                    _adapters.Add(interceptor, adapter);
                }
                return AlohaEntities.Debout.WriteFunctionReturning("PeripheralInterceptorContainer.Register", new AtgResult());
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("PeripheralInterceptorContainer.Register", ex);
                return AlohaEntities.Debout.WriteFunctionReturning("PeripheralInterceptorContainer.Register", new AtgResult(ex));
            }
        }

        private AtgResult Release<TAdapter>(object interceptor, Action<InterceptAlohaPeripherals, TAdapter> release)
        {
            AlohaEntities.Debout.WriteFunctionStart("PeripheralInterceptorContainer.Release", interceptor);
            try
            {
                lock (_adapters)
                {
                    object adapter;
                    // A null or unknown handler is not an error: nothing is released and success
                    // is returned.
                    if (interceptor != null && _adapters.TryGetValue(interceptor, out adapter))
                    {
                        // The POS release comes before the removal. If it throws, the entry stays,
                        // so Release can be tried again with the same adapter.
                        release(AlohaConnectFactory.GetInterceptPeripherals(), (TAdapter)adapter);
                        _adapters.Remove(interceptor);
                    }
                }
                return AlohaEntities.Debout.WriteFunctionReturning("PeripheralInterceptorContainer.Release", new AtgResult());
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("PeripheralInterceptorContainer.Release", ex);
                return AlohaEntities.Debout.WriteFunctionReturning("PeripheralInterceptorContainer.Release", new AtgResult(ex));
            }
        }

        public AtgResult RegisterMagcardInterceptor(IMagcardInterceptor magcardInterceptor)
        {
            // Registered as IInterceptMagcard, the same type Release casts the stored adapter back
            // to.
            return Register<IInterceptMagcard>(magcardInterceptor, () => new MagcardInterceptorAdapter(magcardInterceptor),
                (peripherals, adapter) => peripherals.RegisterMagcardInterceptor(adapter));
        }

        public AtgResult ReleaseMagcardInterceptor(IMagcardInterceptor magcardInterceptor)
        {
            return Release<IInterceptMagcard>(magcardInterceptor, (peripherals, adapter) => peripherals.ReleaseMagcardInterceptor(adapter));
        }

        public AtgResult RegisterBarcodeInterceptor(IBarcodeInterceptor barcodeInterceptor)
        {
            return Register<IInterceptBarcode>(barcodeInterceptor, () => new BarcodeInterceptorAdapter(barcodeInterceptor),
                (peripherals, adapter) => peripherals.RegisterBarcodeInterceptor(adapter));
        }

        public AtgResult ReleaseBarcodeInterceptor(IBarcodeInterceptor barcodeInterceptor)
        {
            return Release<IInterceptBarcode>(barcodeInterceptor, (peripherals, adapter) => peripherals.ReleaseBarcodeInterceptor(adapter));
        }

        public AtgResult RegisterDallasKeyInterceptor(IDallasKeyInterceptor dallasKeyInterceptor)
        {
            // The cast to IInterceptAlohaPeripherals2 throws InvalidCastException when the
            // interception object lacks that interface. Register catches it and returns a failed
            // result, and nothing is recorded.
            return Register<IInterceptDallasKey>(dallasKeyInterceptor, () => new KeyInterceptor(dallasKeyInterceptor),
                (peripherals, adapter) => ((IInterceptAlohaPeripherals2)peripherals).RegisterDallasKeyInterceptor(adapter));
        }

        public AtgResult ReleaseDallasKeyInterceptor(IDallasKeyInterceptor dallasKeyInterceptor)
        {
            return Release<IInterceptDallasKey>(dallasKeyInterceptor,
                (peripherals, adapter) => ((IInterceptAlohaPeripherals2)peripherals).ReleaseDallasKeyInterceptor(adapter));
        }

        /// <summary>Hands a card swipe to a part's handler; 1 tells the POS the swipe was taken.</summary>
        [ComVisible(true)]
        private class MagcardInterceptorAdapter : IInterceptMagcard
        {
            private readonly IMagcardInterceptor _interceptor;

            public MagcardInterceptorAdapter(IMagcardInterceptor interceptor)
            {
                _interceptor = interceptor;
            }

            public int InterceptMagcard(string bstrAccountNumber, string bstrCustomerName, string bstrExpirationDate,
                string bstrTrack1Info, string bstrTrack2Info, string bstrTrack3Info, string bstrRawMagcardData)
            {
                // The seven card strings are bundled into one MagcardData; a true answer from the
                // handler becomes 1, a false one 0.
                return _interceptor.Intercept(new MagcardData
                {
                    AccountNumber = bstrAccountNumber,
                    CustomerName = bstrCustomerName,
                    ExpirationDate = bstrExpirationDate,
                    Track1Info = bstrTrack1Info,
                    Track2Info = bstrTrack2Info,
                    Track3Info = bstrTrack3Info,
                    RawMagcardData = bstrRawMagcardData
                }) ? 1 : 0;
            }
        }

        /// <summary>Hands a scanned barcode to a part's handler; 1 tells the POS the scan was taken.</summary>
        [ComVisible(true)]
        private class BarcodeInterceptorAdapter : IInterceptBarcode
        {
            private readonly IBarcodeInterceptor _interceptor;

            public BarcodeInterceptorAdapter(IBarcodeInterceptor interceptor)
            {
                _interceptor = interceptor;
            }

            public int InterceptBarcode(string bstrBarcodeData)
            {
                // The barcode text goes to the handler unchanged.
                return _interceptor.Intercept(bstrBarcodeData) ? 1 : 0;
            }
        }

        /// <summary>Hands a Dallas key to a part's handler; 1 tells the POS the key was taken.</summary>
        [ComVisible(true)]
        private class KeyInterceptor : IInterceptDallasKey
        {
            private readonly IDallasKeyInterceptor _interceptor;

            public KeyInterceptor(IDallasKeyInterceptor interceptor)
            {
                _interceptor = interceptor;
            }

            public int InterceptDallasKey(string bstrDallasKeyData)
            {
                // The key data goes to the handler unchanged.
                return _interceptor.Intercept(bstrDallasKeyData) ? 1 : 0;
            }
        }
    }
}
