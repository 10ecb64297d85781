namespace TelmeRix.Consumers
{
    // Acknowledegment types for delphi & mirevia receipts
    public enum AcknowledgementType
    {
        /// <summary>
        /// The numeric values are part of the board receipt handling and must not be renumbered.
        /// </summary>
        ACK = 0,
        NAK = 1
    };
}
