using System;
using System.Globalization;

namespace TalroNex
{
    /// <summary>
    /// The switches a POS button passes: "/NAME=value" or "/NAME:value"; names compare without case.
    /// </summary>
    public class CommandLineUtils
    {
        private readonly string[] args;

        public CommandLineUtils(string[] args)
        {
            this.args = args ?? new string[0];
        }

        /// <summary>The value given to the switch, or null when it is absent.</summary>
        public string GetParameter(string name)
        {
            foreach (string arg in args)
            {
                if (arg.Length > name.Length && arg.StartsWith(name, StringComparison.OrdinalIgnoreCase)
                    && (arg[name.Length] == '=' || arg[name.Length] == ':'))
                {
                    return arg.Substring(name.Length + 1);
                }
            }
            return null;
        }

        /// <summary>The switch's value as a T, or defaultValue when the switch is absent.</summary>
        public T GetParameter<T>(string name, T defaultValue)
        {
            string value = GetParameter(name);
            if (value == null)
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
