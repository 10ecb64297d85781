/*
 * Immutable value pairing a channel name with a port; default(Channel) has a null Name and Port 0,
 * so its ToString gives "Channel , Port 0".
 */
using Aloha.Automation.Integration.Framework;

namespace Aloha.Automation.Integration.Remoting
{
    public struct Channel
    {
        private readonly int m_Port;
        private readonly string m_Name;

        public Channel(string name, int port)
        {
            m_Port = port;
            m_Name = name;
        }

        public int Port
        {
            get { return m_Port; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public override string ToString()
        {
            return string.Format("Channel {0}, Port {1}", Name, Port);
        }
    }
}
