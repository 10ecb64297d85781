/*
 * Signals that a display board is held by another terminal; only that terminal's ID is kept as a
 * field, while the board ID appears only in the message.
 */
using System;

namespace RendaTro
{
    #region DisplayBoardInUseException
    public class DisplayBoardInUseException : Exception
    {
        public readonly int ControllingTerminalID;

        public DisplayBoardInUseException(int displayId, int controllingTerminalId)
            : base(string.Format("Display board {0} is in use by terminal {1}", displayId, controllingTerminalId))
        {
            ControllingTerminalID = controllingTerminalId;
        }
    }
    #endregion
}
