namespace SybeDorDisplayBoardConnect
{
    /// <summary>
    /// Defines a simple client interface to a server
    /// </summary>
    public interface IClient
    {
        bool Connected { get; }
        bool Connect();
        void Close();
        bool Write(string strBuffer);
        bool WriteByte(byte value);
        int Read(out string strBuffer);
        int ReadByte();
        /// <summary>
        /// One overload returns the reply text; the other takes a single byte to compare the reply
        /// with.
        /// </summary>
        bool SendRecieve(string inSring, out string outString);
        bool SendRecieve(string inSring, byte successByte);
    }
}
