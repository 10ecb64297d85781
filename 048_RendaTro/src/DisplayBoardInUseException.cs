using System;

namespace RendaTro
{
    #region DisplayBoardInUseException
    /// <summary>
    /// Signals that another terminal already controls the display board.
    /// </summary>
    public class DisplayBoardInUseException : Exception
    {
        public readonly int ControllingTerminalID;
    }
    #endregion
}
