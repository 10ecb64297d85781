namespace SybeDorDisplayBoardConnect
{
    /// <summary>
    /// Defines communication between a Display Board Router Service and a client
    /// </summary>
    public interface ICommunicator
    {
        bool IsAlive();
        int GetDisplayId(int terminalId);
        int GetTerminalId(int displayId);
        bool RerouteToDisplay(int terminalId, int displayId, bool directRouting);
        bool DisplayRoutesLoaded();
        /// <summary>
        /// Routes go as an array of DisplayInfo pairs, each mapping one terminal to one display.
        /// </summary>
        void SetDisplayRoutes(DisplayInfo[] routes);
        void ResetDisplayRoutes(DisplayInfo[] routes);
        void DeleteDisplayRoutes();
    }
}
