/*
 * Declares paired register and release calls for magnetic card, barcode and Dallas key
 * interceptors, each taking one interceptor and returning an AtgResult that reports the outcome.
 */
namespace AtgConnect
{
    public interface IPeripheralInterceptorContainer
    {
        AtgResult RegisterMagcardInterceptor(IMagcardInterceptor magcardInterceptor);
        AtgResult ReleaseMagcardInterceptor(IMagcardInterceptor magcardInterceptor);
        AtgResult RegisterBarcodeInterceptor(IBarcodeInterceptor barcodeInterceptor);
        AtgResult ReleaseBarcodeInterceptor(IBarcodeInterceptor barcodeInterceptor);
        AtgResult RegisterDallasKeyInterceptor(IDallasKeyInterceptor barcodeInterceptor);
        AtgResult ReleaseDallasKeyInterceptor(IDallasKeyInterceptor barcodeInterceptor);
    }
}
