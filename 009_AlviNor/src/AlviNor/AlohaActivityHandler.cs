using System.Runtime.InteropServices;

namespace AlviNor
{
    /// <summary>
    /// The loyalty interceptor's hold on the till: the screen area the dialogs cover (RECT), the
    /// business logic the handheld interface calls into, and the barcode interception that the
    /// Braretec CE lock-code entry switches off while its own input dialog is open. A scan is kept
    /// as the current CE barcode for the promo it applies and left to the till to process.
    /// </summary>
    public class AlohaActivityHandler
    {
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public int Width { get { return Right - Left; } }
            public int Height { get { return Bottom - Top; } }
        }

        private readonly CashierActivity _cashierActivity;
        private readonly BarcodeListener _barcodeListener = new BarcodeListener { CreaterName = "AlviNor.AlohaActivityHandler" };

        public AlohaActivityHandler(CashierActivity cashierActivity)
        {
            _cashierActivity = cashierActivity;
        }

        public CashierActivity GetLoyaltyBusinessLogic()
        {
            return _cashierActivity;
        }

        public void RegisterBarcodeIntercept()
        {
            BarcodeListener.RegisterBarcodeIntercept(_barcodeListener, OnBarcode);
        }

        public void UnRegisterBarcodeIntercept()
        {
            BarcodeListener.UnRegisterBarcodeIntercept(_barcodeListener);
        }

        private void OnBarcode(string barcode, out bool processed)
        {
            _cashierActivity.CE_CurrentBarcode = barcode;
            processed = false;
        }
    }
}
