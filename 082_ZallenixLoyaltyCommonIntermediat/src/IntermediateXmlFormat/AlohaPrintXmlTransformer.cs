/*
 * Binds the XSLT wrapper to the embedded stylesheet that turns intermediate-format XML into the
 * printer output format named by the resource.
 */
using Zallenix.Loyalty.Common.IntermediateXml.Xslt;

namespace Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat
{
    public class AlohaPrintXmlTransformer : XsltTransformerWrapper
    {
        public AlohaPrintXmlTransformer()
            : base("Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat.IntermediateFormatToAlohaPrinter.xsl")
        {
        }
    }
}
