/*
 * Base class for stylesheet-specific transformers: each subclass passes an embedded resource name,
 * and TransformToString runs that stylesheet over an XmlDocument through an XmlNodeReader.
 */
using System.Xml;

namespace Zallenix.Loyalty.Common.IntermediateXml.Xslt
{
	public abstract class XsltTransformerWrapper
	{
		private readonly XslTransformer m_XslTransformer;

		protected XsltTransformerWrapper(string xsltTemplateFileName)
		{
			// GetType() returns the runtime subclass, so the resource is looked up in that
			// subclass's assembly.
			m_XslTransformer = new XslTransformer(GetType(), xsltTemplateFileName);
		}

		public string TransformToString(XmlDocument xml)
		{
			return m_XslTransformer.TransformReaderToString(new XmlNodeReader(xml));
		}
	}
}
