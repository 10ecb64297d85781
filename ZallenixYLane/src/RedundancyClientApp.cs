using TelteBex;

namespace ZallenixYLane
{
    /// <summary>
    /// The file server that YLane images are stored on: the back-office server the terminal was
    /// started with (SERVER).
    /// </summary>
    public class RedundancyClientApp
    {
        public string Server
        {
            get { return AtgSettings.Instance.BohServerName; }
        }
    }
}
