/*
 * An immutable pair of name and value strings, set once in the constructor and exposed read-only.
 */
namespace Aloha.Automation.Integration
{
    public class NameValuePair
    {
        private readonly string m_Name;
        private readonly string m_Value;

        public NameValuePair(string name, string value)
        {
            m_Name = name;
            m_Value = value;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Value
        {
            get { return m_Value; }
        }
    }
}
