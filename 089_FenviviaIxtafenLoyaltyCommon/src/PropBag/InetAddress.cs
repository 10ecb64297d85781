namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// A network address as its raw bytes, most significant first (4 for IPv4).
    /// </summary>
    public class InetAddress
    {
        private byte[] m_address;

        public InetAddress(byte[] address)
        {
            m_address = address;
        }

        public byte[] getAddress()
        {
            return m_address;
        }
    }
}
