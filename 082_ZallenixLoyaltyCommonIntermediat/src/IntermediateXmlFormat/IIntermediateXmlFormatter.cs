/*
 * Contract for building an intermediate-format XmlDocument from marked-up text or from a sequence
 * of structured left, centered and right lines.
 */
using System.Collections.Generic;
using System.Xml;
using Zallenix.Loyalty.Common.IntermediateXml.Text;

namespace Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat
{
    public interface IIntermediateXmlFormatter
    {
        XmlDocument StringToIntermediateFormat(string message);

        XmlDocument StructuredTextLinesToIntermediateFormat(IEnumerable<StructuredTextLine> lines);
    }
}
