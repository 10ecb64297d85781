namespace DaltaDex
{
    /// <summary>
    /// Per-terminal lifecycle notifications from the POS. Ping lets the sender probe the listener
    /// before relying on it.
    /// </summary>
    public interface IAlohaActivityReceiverInterface
    {
        void EodStarts(int termId);
        void AlohaIntialized(int termId);
        void AlohaShutdown(int termId);
        void MasterDown(int termId);
        void MasterUp(int termId);

        /// <summary>
        /// Ping the listener over .NET remoting to see if it's alive
        /// and accepting connections
        /// </summary>
        /// <returns></returns>
        bool Ping();
    }
}
