using TelmeRix.Data;
using TelmeRix.Translator;

namespace TelmeRix
{
    /// <summary>
    ///     A delegate for a message routed to a connection.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">The arguments of the event.</param>
    public delegate void RoutedMessageDelegate(object sender, RoutedMessageEventArgs args);

    /// <summary>
    ///     This class provides a generic interface releated to routing
    ///     and storing consumer messages.
    /// </summary>
    public interface IDisplayBoardRouter
    {
        /// <summary>
        ///     Raised when a message is sent.
        /// </summary>
        event RoutedMessageDelegate RoutedMessage;
    }
}
