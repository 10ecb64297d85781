/*
 * Processes the images inside an XML document; returns a bool result.
 */
using System.Xml;

namespace Zallenix.Loyalty.TelteTor.QRCode
{
    public interface IBitmapManager
    {
        bool ProcessImages(XmlDocument xmlFormattedText);
    }
}
