namespace TelmeRix.Consumers.Utils
{
    /// <summary>
    /// Which terminal holds a board's connection, and whether it is connected. Stored as
    /// "term,connected", e.g. "12,1".
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionInfo(int termId, bool isConnected)
        {
            TermId = termId;
            IsConnected = isConnected;
        }

        public int TermId { get; private set; }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Null for an empty or malformed record.
        /// </summary>
        public static ConnectionInfo Parse(string storedData)
        {
            var items = (storedData ?? string.Empty).Split(',');
            int termId, connected;
            if (items.Length != 2 || !int.TryParse(items[0], out termId) || !int.TryParse(items[1], out connected))
            {
                return null;
            }
            return new ConnectionInfo(termId, connected == 1);
        }

        public override string ToString()
        {
            return string.Format("{0},{1}", TermId, IsConnected ? 1 : 0);
        }
    }
}
