using System;
using TelteBex;
using System.Xml.Serialization;

namespace AlviNor.Messages
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MiscDetailMessage : BaseMessage
    {
        public MiscDetailMessage()
        {   //default values
            // These defaults apply to every derived message, so Assign requests carry them unless
            // a caller overrides them.
            RevenueCenterID = 0;
            ManualEntry = false;
            // POSType is read from the "Kobie" provider settings and falls back to an empty string
            // when the key is absent.
            POSType = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie").GetStringValue("POSType", string.Empty);
            EmployeeID = 0;
            // EmployeeName defaults to a single space, not an empty string.
            EmployeeName = " ";

        }

        /// <summary>
        /// RevenueCenterID of the POS
        /// </summary>
        public int RevenueCenterID {get; set;}

        /// <summary>
        /// The Type of the POS, i.e. ALOHA, ICG, IRIS
        /// </summary>
        public string POSType { get; set; }

        /// <summary>
        /// Employee that started the request
        /// </summary>
        public int EmployeeID { get; set; }

        /// <summary>
        /// Employee name 
        /// </summary>
        public string EmployeeName { get; set; }

        /// <summary>
        /// true if the card number was manually entered
        /// </summary>
        public bool ManualEntry { get; set; }
    }
}
