/*
 * Event data naming the display board, message type and DTO for RoutedMessage.
 */
using TelmeRix.Data;

namespace TelmeRix
{
    public class RoutedMessageEventArgs
    {
        public int DisplayBoardId { get; set; }
        public DisplayBoardMessageDto MessageData { get; set; }
        public DisplayBoardMessages MessageType { get; set; }
    }
}
