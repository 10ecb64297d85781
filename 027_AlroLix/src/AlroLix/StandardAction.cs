/*
 * Defines configurable actions whose settings live in a string-to-string dictionary that
 * XmlSerializer can write and read. Each subclass names the keys it needs, and the base
 * constructor seeds one empty entry per key. Typed properties read those entries back through
 * GetStringValue and GetIntValue, which throw ConfigurationErrorsException on a missing key or an
 * unparsable number. Clone makes an instance of the same runtime type with its own dictionary.
 */
namespace AlroLix
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Xml.Serialization;

    /// <summary>
    /// These attributes let XmlSerializer handle each listed subclass wherever a StandardAction is
    /// declared, recording the concrete type in the XML, so a new subclass needs its own attribute
    /// here.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ApplyOfflinePaymentAction))]
    [XmlInclude(typeof(ApplyPaymentAction))]
    [XmlInclude(typeof(RemovePaymentAction))]
    [XmlInclude(typeof(NoAction))]
    [XmlInclude(typeof(AddItemAction))]
    [XmlInclude(typeof(AddWebServiceSelection))]
    public abstract class StandardAction : ICloneable
    {
        /// <summary>
        /// The virtual GetConfigurationKeys call runs before any subclass constructor body; every
        /// override shown returns only constants. A new ApplyPaymentAction therefore holds
        /// {"TenderId": ""}.
        /// </summary>
        protected StandardAction()
        {
            var configurationKeys = GetConfigurationKeys();
            Configuration = new SerializableDictionary<string, string>();
            foreach (var configurationKey in configurationKeys)
            {
                Configuration.Add(configurationKey, string.Empty);
            }
        }

        /// <summary>
        /// Excluded from XML, so the name always comes from code and never from configuration.
        /// </summary>
        [XmlIgnore]
        public abstract string Name { get;}

        public abstract List<string> GetConfigurationKeys();

        public SerializableDictionary<string, string> Configuration { get; set; }

        protected string GetStringValue(string key)
        {
            string value;
            if (!Configuration.TryGetValue(key, out value))
            {
                throw new ConfigurationErrorsException(
                    $@"Standard action configuration key '{key}' not found.");
            }
            return value;
        }

        /// <summary>
        /// Example: "12" gives 12, while the seeded empty string, "abc" or a number beyond Int32
        /// range throws. A key that was never filled in therefore fails only when its property is
        /// read.
        /// </summary>
        protected int GetIntValue(string key)
        {
            var strValue = GetStringValue(key);
            int value;
            if (!int.TryParse(strValue, out value))
            {
                throw new ConfigurationErrorsException(
                    $@"Standard action configuration key '{key}' has invalid value '{strValue}'.");
            }
            return value;
        }

        #region ICloneable Members

        public object Clone()
        {
            // Needs a public parameterless constructor on the runtime type. That constructor seeds
            // the default keys, and the next line replaces them with this instance's entries, so
            // extra keys carry over too.
            var clone = (StandardAction) Activator.CreateInstance(GetType());
            clone.Configuration = new SerializableDictionary<string, string>();
            foreach (var c in Configuration)
            {
                clone.Configuration.Add(c.Key, (string) c.Value.Clone());
            }
            return clone;
        }

        #endregion

    }

    [Serializable]
    public class ApplyPaymentAction : StandardAction
    {
        private const string TenderIdKey = "TenderId";

        [XmlIgnore]
        public override string Name => "Apply payment";

        public override List<string> GetConfigurationKeys()
        {
            return new List<string>
                    {
                        TenderIdKey
                    };
        }

        [XmlIgnore]
        public int TenderId => GetIntValue(TenderIdKey);
    }

    [Serializable]
    public class RemovePaymentAction : StandardAction
    {
        private const string TenderIdKey = "TenderId";

        [XmlIgnore]
        public override string Name => "Remove payment";

        public override List<string> GetConfigurationKeys()
        {
            return new List<string>
                    {
                        TenderIdKey
                    };
        }

        [XmlIgnore]
        public int TenderId => GetIntValue(TenderIdKey);
    }

    /// <summary>
    /// Inherits the TenderId key and property; only the name differs.
    /// </summary>
    [Serializable]
    public class ApplyOfflinePaymentAction : ApplyPaymentAction
    {
        [XmlIgnore]
        public override string Name => "Apply offline payment";
    }

    [Serializable]
    public class AddItemAction : StandardAction
    {
        private const string ItemIdKey = "ItemId";

        [XmlIgnore]
        public override string Name => "Add item";

        public override List<string> GetConfigurationKeys()
        {
            return new List<string>
                    {
                        ItemIdKey
                    };
        }

        [XmlIgnore]
        public int ItemId => GetIntValue(ItemIdKey);
    }

    [Serializable]
    public class AddWebServiceSelection : StandardAction
    {
        [XmlIgnore]
        public override string Name => "Add web service selection";

        public override List<string> GetConfigurationKeys()
        {
            return new List<string>();
        }
    }

    [Serializable]
    public class NoAction : StandardAction
    {
        public override List<string> GetConfigurationKeys()
        {
            return new List<string>();
        }

        [XmlIgnore]
        public override string Name => "No POS action";
    }
}
