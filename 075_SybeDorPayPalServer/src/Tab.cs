/*
 * Represents a customer's tab with its gratuity and status. Image requests go to a
 * SybeDorPayPalServer using this tab's id.
 */
namespace SybeDorPayPalServer
{
    using System.ComponentModel;

    [System.Serializable]
    public class Tab
    {
        public string id { get; set; }
        public string customerId { get; set; }
        public string customerName { get; set; }
        /// <summary>
        /// Browsable(false) hides the dates and photo URL from property grids and other
        /// designer-aware views. They stay ordinary properties for serialization.
        /// </summary>
        [Browsable(false)]
        public string createDate { get; set; }
        [Browsable(false)]
        public string updateDate { get; set; }
        [Browsable(false)]
        public string expirationDate { get; set; }
        [Browsable(false)]
        public string photoUrl { get; set; }
        public Gratuity gratuity { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Virtual, so a derived Tab can supply image bytes without calling the server.
        /// </summary>
        public virtual byte[] GetSmallImage(SybeDorPayPalServer server)
        {
            return server.GetSmallImage(this.id);
        }

        public virtual byte[] GetLargeImage(SybeDorPayPalServer server)
        {
            return server.GetLargeImage(this.id);
        }

        /// <summary>
        /// Example: "Name: Guest, ID: 42".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name: {0}, ID: {1}", this.customerName, this.id);
        }

    }
}
