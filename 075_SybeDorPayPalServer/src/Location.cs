/*
 * Represents a merchant location that Load builds from a TelteBex.AtgSetting node, nested address
 * included, and that Validate checks. id, status, tabExtensionButtonType and both dates have
 * ShouldSerialize methods that return false, so they are never written out.
 */
namespace SybeDorPayPalServer
{
	using System;
	using System.Xml.Serialization;

	[Serializable]
	public class Location
	{
		public string id { get; set; }
		public bool ShouldSerializeid() { return false; }

		public DateTime createDate { get; set; }
		public bool ShouldSerializecreateDate() { return false; }

		public DateTime updateDate { get; set; }
		public bool ShouldSerializeupdateDate() { return false; }

		public string tabExtensionButtonType { get; set; }
		public bool ShouldSerializetabExtensionButtonType() { return false; }

		public string status { get; set; }
		public bool ShouldSerializestatus() { return false; }

		public string name { get; set; }
		public string internalName { get; set; }

		/// <summary>
		/// Defaults to "fixed", but Load overwrites it with the configured value and passes no
		/// fallback argument.
		/// </summary>
		private string _mobility = "fixed";
		public string mobility
		{
			get { return _mobility; }
			set { _mobility = value; }
		}

		public Address address { get; set; }
		public string phoneNumber { get; set; }

		public double latitude { get; set; }
		public double longitude { get; set; }

		public string tabType { get; set; }
		public string availability { get; set; }

		/// <summary>
		/// Defaults to "none", and Load passes the same value as its fallback.
		/// </summary>
		private string _gratuity = "none";
		public string gratuityType
		{
			get { return _gratuity; }
			set { _gratuity = value; }
		}

		public string displayMessage { get; set; }

		/// <summary>
		/// availability and displayMessage are not read here and keep their prior values. address
		/// is loaded from the nested "address" setting whatever the mobility.
		/// </summary>
		public static Location Load(TelteBex.AtgSetting cfg)
		{
			var l = new Location();

			l.name = cfg.GetStringValue("name");
			l.internalName = cfg.GetStringValue("internalName");
			l.mobility = cfg.GetStringValue("mobility");
			l.address = Address.Load(cfg.GetSettingByKey("address"));
			l.phoneNumber = cfg.GetStringValue("phoneNumber");

			l.latitude = cfg.GetDoubleValue("latitude");
			l.longitude = cfg.GetDoubleValue("longitude");

			l.tabType = cfg.GetStringValue("tabType");
			l.gratuityType = cfg.GetStringValue("gratuityType", "none");
			return l;
		}

		/// <summary>
		/// Mobility must be exactly "fixed" or "mobile", and gratuityType must be "none" or
		/// "standard". An address that passes Address.Validate is required only for fixed
		/// locations, so a mobile location with a null address passes if name, internalName,
		/// phoneNumber and tabType are set. Latitude and longitude are not checked.
		/// </summary>
		public bool Validate()
		{
			return
				//name
				!string.IsNullOrEmpty(name) &&
				//internalName
				!string.IsNullOrEmpty(internalName) &&
				//mobility
				!string.IsNullOrEmpty(mobility) &&
				(mobility == "fixed" ||
				 mobility == "mobile") &&
				//address
				((mobility == "mobile") || (address != null && address.Validate()))
				&&
				//phoneNumber
				!string.IsNullOrEmpty(phoneNumber) &&
				//tabType
				!string.IsNullOrEmpty(tabType)
				&&
				//gratuityType
				!string.IsNullOrEmpty(gratuityType) &&
				(gratuityType == "none" ||
				 gratuityType == "standard");
		}
	}
}
