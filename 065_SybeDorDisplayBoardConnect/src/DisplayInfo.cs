using System;

namespace SybeDorDisplayBoardConnect
{
    /// <summary>
    /// A POD struct used to set the routing information for the display board (terminal->display)
    /// </summary>
	[Serializable]
    public struct DisplayInfo
    {
        /// <summary>
        /// A default DisplayInfo, such as an unfilled array slot, has zero for both ids, so zero
        /// cannot be told apart from unset.
        /// </summary>
        public int TerminalId { get; set; }
        public int DisplayId { get; set; }

    }
}
