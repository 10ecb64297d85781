/*
 * Rewrites an intermediate XML document so that each QR string element becomes a bitmap element.
 * The bitmap's file name is a relative URL to the "QR" web resource, with the URL-encoded QR text
 * in the "code" query parameter.
 */
using System.Web;
using System.Xml;
using Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat;

namespace Zallenix.Loyalty.TelteTor.QRCode
{
    public class AmobBitmapManager : IBitmapManager
    {
        public const string WebResourceName = "QR";
        public const string QrCodeParamId = "code";

        public bool ProcessImages(XmlDocument xmlFormattedText)
        {
            if (xmlFormattedText != null)
            {
                // search for strings with qr code elements
                XmlNode searchResult;
                // Each found element is replaced, so the next document-wide search finds the
                // following one.
                while ((searchResult = xmlFormattedText
                                    .SelectSingleNode(string.Format("//{0}", IntermediateXmlDefinition.QrStringElement))) != null)
                {
                    // prepare QR code
                    string qrCodeValue = searchResult.InnerText;
                    // For example, "a b&c" becomes "a+b%26c".
                    string qrCodeValueHtmlEncoded = HttpUtility.UrlEncode(qrCodeValue);
                    XmlElement qrBitmapElem = xmlFormattedText.CreateElement(IntermediateXmlDefinition.BitmapElement);
                    // For example, "../Resources/QR?code=a+b%26c".
                    string qrCodeUri = string.Format(@"../Resources/{0}?{1}={2}", WebResourceName, QrCodeParamId, qrCodeValueHtmlEncoded);
                    qrBitmapElem.SetAttribute(IntermediateXmlDefinition.BitmapFileNameAttributeName, qrCodeUri);
                    // replace qrstring element with bitmap element
                    if (searchResult.ParentNode != null)
                    {
                        searchResult.ParentNode.ReplaceChild(qrBitmapElem, searchResult);
                    }
                }
            }
            // Returns true in every case, including a null document or a document with no QR
            // elements.
            return true;
        }
    }
}
