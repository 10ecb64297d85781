/*
 * Carries the print-and-display view's title, display XML document, and print XML as text and
 * Base64.
 */
using System.Xml;

namespace Zallenix.Loyalty.TelteTor.HtmlViews.Models
{
    public class PrintAndDisplayModel
    {
        public string Title { get; set; }

        public XmlDocument DisplayXml { get; set; }

        public string PrintXml { get; set; }

        public string PrintXmlBase64 { get; set; }
    }
}
