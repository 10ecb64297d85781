using System;

namespace TelteBex
{
    /// <summary>A name and its value, sent with a user interface event; both may be changed in place.</summary>
    [Serializable]
    public class NameValuePair
    {
        public NameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
