namespace eFrequency
{
    /// <summary>
    /// The service's COM connection that TransactionMap asks whether it is connected. Nothing in
    /// the plug-in creates one, so TransactionMap's field stays null; this declares only the
    /// member it reads.
    /// </summary>
    internal class AtgServiceProxyCom
    {
        public bool IsConnected { get; private set; }
    }
}
