/*
 * Holds the merchant details attached to an invoice. Most are copied from a loaded Location, and
 * fax and website come from configuration. Null string members are omitted when serialized.
 */
namespace SybeDorPayPalServer
{
    using System;

    [Serializable]
    public class MerchantInfo
    {
        public string firstName { get; set; }
        public bool ShouldSerializefirstName() { return firstName != null; }
        public string lastName { get; set; }
        public bool ShouldSerializelastName() { return lastName != null; }
        public string businessName { get; set; }
        public bool ShouldSerializebusinessName() { return businessName != null; }
        public string phoneNumber { get; set; }
        public bool ShouldSerializephoneNumber() { return phoneNumber != null; }
        public string faxNumber { get; set; }
        public bool ShouldSerializefaxNumber() { return faxNumber != null; }
        public string website { get; set; }
        public bool ShouldSerializewebsite() { return website != null; }
        public Address address { get; set; }

		/// <summary>
		/// Expects a Location already filled by Location.Load. address is assigned by reference, so
		/// merchant and location share one Address object and edits show in both. firstName and
		/// lastName stay null and are omitted, and fax and website pass "" as their fallback.
		/// </summary>
		public static MerchantInfo Load(TelteBex.AtgSetting cfg, Location l)
		{
			var m = new MerchantInfo();
			m.address = l.address;
			m.businessName = l.name;
			m.faxNumber = cfg.GetStringValue("FaxNumber", "");
			m.phoneNumber = l.phoneNumber;
			m.website = cfg.GetStringValue("Website", "");

			return m;
		}
	}
}
