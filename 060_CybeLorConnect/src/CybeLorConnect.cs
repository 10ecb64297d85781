/*
 * Declares a serializable pair linking a terminal id to a display id, a client contract for a
 * connection with text and byte I/O, and a communicator contract that maps terminal and display
 * ids and takes route tables as arrays of those pairs.
 */
using System;

namespace CybeLorConnect
{
    [Serializable]
    public struct DisplayInfo
    {
        public int TerminalId
        {
            get;
            set;
        }

        public int DisplayId
        {
            get;
            set;
        }
    }

    public interface IClient
    {

        bool Connected
        {
            get;
        }

        bool Connect();

        void Close();

        bool Write(System.String strBuffer);

        bool WriteByte(byte value);

        int Read(out System.String strBuffer);

        int ReadByte();

        bool SendRecieve(System.String inSring, out System.String outString);

        /// <summary>
        /// Unlike the other overload, this one returns no reply text, only a bool.
        /// </summary>
        bool SendRecieve(System.String inSring, byte successByte);
    }

    public interface ICommunicator
    {
        bool IsAlive();

        int GetDisplayId(int terminalId);

        int GetTerminalId(int displayId);

        bool RerouteToDisplay(int terminalId, int displayId, bool directRouting);

        bool DisplayRoutesLoaded();

        void SetDisplayRoutes(DisplayInfo[] routes);

        void ResetDisplayRoutes(DisplayInfo[] routes);

        void DeleteDisplayRoutes();
    }
}
