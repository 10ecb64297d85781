using System.IO;
using System.Text;

namespace Fenvivia.Ixtafen.Loyalty.Common.Xml
{
    /// <summary>
    /// A StringWriter that reports UTF-8, so an XML declaration written through it says utf-8.
    /// </summary>
    public class XmlStringWriter : StringWriter
    {
        public static XmlStringWriter Create()
        {
            return new XmlStringWriter();
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public string Xml
        {
            get { return ToString(); }
        }
    }
}
