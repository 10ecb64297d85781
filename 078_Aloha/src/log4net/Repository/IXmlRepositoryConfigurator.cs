/*
 * Configures a repository from an XML element.
 */
using System.Xml;

namespace log4net.Repository {
    public interface IXmlRepositoryConfigurator {
        void Configure(XmlElement element);
    }
}
