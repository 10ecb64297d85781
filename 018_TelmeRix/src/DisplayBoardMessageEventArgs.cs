using TelmeRix.Data;

namespace TelmeRix
{
    /// <summary>
    /// One message from a display board message source: what happened (MessageType) and the data
    /// for it. The display board id is not part of it; the router decides the board.
    /// </summary>
    public class DisplayBoardMessageEventArgs
    {
        public DisplayBoardMessageEventArgs(DisplayBoardMessages messageType, DisplayBoardMessageDto messageDto)
        {
            MessageType = messageType;
            MessageDto = messageDto;
        }

        public DisplayBoardMessages MessageType { get; private set; }

        public DisplayBoardMessageDto MessageDto { get; private set; }
    }
}
