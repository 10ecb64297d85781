/*
 * Wraps a single non-null value sent as a log entry; equality and hash code are taken from the
 * wrapped value.
 */
namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializedWithKey(SerializationFrameworkTypeCodes.LogEntry)]
    public class LogEntry
    {
        readonly object m_Value;

        public LogEntry(object value)
        {
            // Rejecting null here lets GetHashCode call m_Value.GetHashCode without a null check.
            Ensure.ArgumentIsNotNull(value, "value");
            m_Value = value;
        }

        public object Value
        {
            get { return m_Value; }
        }

        public override bool Equals(object obj)
        {
            var entry = obj as LogEntry;
            // Value equality on the values: two entries holding equal but separate strings or
            // objects are equal.
            return entry != null && Equals(entry.Value, Value);
        }

        public override int GetHashCode()
        {
            // Equal values give equal hash codes, which keeps this consistent with Equals.
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Log entry of {0}", Value);
        }
    }
}
