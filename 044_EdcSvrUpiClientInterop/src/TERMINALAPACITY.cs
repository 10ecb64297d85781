namespace EdcSvr.UpiClient.Interop
{
    /// <summary>
    /// Four values, implicitly 0 to 3, with no Flags attribute, so they are not bit masks meant to
    /// be combined.
    /// </summary>
    public enum TERMINALAPACITY
    {
        RFIDReaderAvailable,
        PinPadDeviceAvailable,
        EMVContactDeviceAvailable,
        EMVContactlessDeviceAvailable
    }
}
