namespace TelmeRix
{
    /// <summary>
    ///     Delegate for display board message events.
    /// </summary>
    /// <param name="sender">The source of the event, null if not provided.</param>
    /// <param name="args">The arguments for this message.</param>
    public delegate void DisplayBoardMessageDelegate(object sender, DisplayBoardMessageEventArgs args);

    /// <summary>
    ///     Interface for sources of display boardmessage events.
    /// </summary>
    public interface IDisplayBoardMessageSource
    {
        /// <summary>
        ///     Event raised when a new message has been received, the display id
        ///     in the DisplayBoardMessageEventArgs is null for display board
        ///     specific messages.
        /// </summary>
        event DisplayBoardMessageDelegate DisplayBoardMessage ;
    }

    /// <summary>
    ///     Interface for display board message handlers.
    /// </summary>
    interface IDisplayBoardMessageHandler
    {
        /// <summary>
        ///     Handle the StartOrder message.
        /// </summary>
        void StartOrder ();

        /// <summary>
        ///     Handle the AddEntry delegate.
        /// </summary>
        void AddEntry ();

        /// <summary>
        ///     Handle the CancelOrder message.
        /// </summary>
        void CancelOrder ();

        /// <summary>
        ///     Handle the FinishOrder message.
        /// </summary>
        void FinishOrder ();

        /// <summary>
        ///     Handle the TransferOrder message.
        /// </summary>
        void TransferOrder ();
    }
}
