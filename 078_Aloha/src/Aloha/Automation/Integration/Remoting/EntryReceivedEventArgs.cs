/*
 * Holds a received LogEntry and the reply to send for it. Response is preset to new
 * LogEntry(true), so a reply exists even when no handler sets one. IsCommandNamed compares the
 * entry's Value to a command with static object.Equals, which matches two nulls and otherwise
 * defers to Value's own Equals.
 */
using System;
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration.Remoting
{
    public class EntryReceivedEventArgs : EventArgs
    {
        private readonly LogEntry m_Entry;
        private LogEntry m_Response;

        public EntryReceivedEventArgs(LogEntry entry)
        {
            m_Entry = entry;
            Response = new LogEntry(true);
        }

        public LogEntry Entry
        {
            get { return m_Entry; }
        }

        public LogEntry Response
        {
            get { return m_Response; }

            set
            {
                Ensure.VariableIsNotNull(value, "value");
                m_Response = value;
            }
        }

        public bool IsCommandNamed(string command)
        {
            return Equals(Entry.Value, command);
        }
    }
}
