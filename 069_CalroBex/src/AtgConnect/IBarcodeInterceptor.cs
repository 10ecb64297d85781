namespace AtgConnect
{
    /// <summary>
    /// Hook that sees scanned barcode data before normal processing.
    /// </summary>
    public interface IBarcodeInterceptor
    {
        /// <summary>
        /// Return value tells whether this interceptor handled the barcode.
        /// </summary>
        bool Intercept(string barcodeData);
    }
}
