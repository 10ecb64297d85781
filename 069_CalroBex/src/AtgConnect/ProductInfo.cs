/*
 * Serializable record of a product's name, version and build date.
 */
using System;

namespace AtgConnect
{
    [Serializable]
    public class ProductInfo
    {
        public string ProductName { get; set; }
        public Version ProductVersion { get; set; }
        public DateTime BuildDate { get; set; }
    }
}
