/*
 * Represents a street address that Load fills from a TelteBex.AtgSetting node and Validate checks;
 * Location.Load builds one from its nested "address" setting. The ShouldSerialize methods follow
 * the naming convention XmlSerializer honours, so line2 or postalCode is dropped when null.
 */
namespace SybeDorPayPalServer
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class Address
    {
        public string line1 { get; set; }
        public string line2 { get; set; }
        public bool ShouldSerializeline2()
        {
            return line2 != null;
        }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }
        public bool ShouldSerializepostalCode()
        {
            return postalCode != null;
        }
        public string country { get; set; }

        /// <summary>
        /// postalCode is never read here, so it stays null and is left out when serialized. line2
        /// and state pass a fallback argument; line1, city and country do not.
        /// </summary>
        public static Address Load(TelteBex.AtgSetting settings)
        {
            Address a = new Address();

            a.line1 = settings.GetStringValue("line1");
            a.line2 = settings.GetStringValue("line2", "");
            a.city = settings.GetStringValue("city");
            a.state = settings.GetStringValue("state", "");
            a.country = settings.GetStringValue("country");

            return a;
        }

        /// <summary>
        /// line2 and postalCode are optional. The other four must be non-null and non-empty.
        /// </summary>
        public bool Validate()
        {
            return !string.IsNullOrEmpty(line1) &&
                !string.IsNullOrEmpty(city) &&
                !string.IsNullOrEmpty(state) &&
                !string.IsNullOrEmpty(country);
        }
        /// <summary>
        /// An empty line2 leaves a double space, e.g. "12 Main St , Springfield, IL 62701".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}, {2}, {3} {4}", this.line1, this.line2, this.city, this.state, this.postalCode);
        }
    }
}
