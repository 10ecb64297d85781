/*
 * Binds the XSLT wrapper to the embedded stylesheet that renders intermediate-format XML as HTML.
 */
using Zallenix.Loyalty.Common.IntermediateXml.Xslt;

namespace Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat
{
	public class HtmlTransformerWrapper : XsltTransformerWrapper
	{
		public HtmlTransformerWrapper()
			: base("Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat.IntermediateFormatToHtml.xsl")
		{
		}
	}
}
