using System;
using System.IO;
using System.Reflection;
using TelteBex;
using SyveTix.Http;
using SyveTix.REST;


namespace GalviVik.SubHandlers
{
    /// <summary>
    /// Loads HTML resources from a specified assembly
    /// </summary>
    public class EmbeddedResourceReader
    {
        /// <summary>
        /// Upper bound of 1000000 bytes. Larger resources throw instead of being loaded into
        /// memory, and the bound also keeps the later int cast in range.
        /// </summary>
        private const long MaxContentSize = 1000000;
        private readonly string m_ResourceBaseName;
        private readonly Type m_AssemblyType;
        private readonly ILogWriter m_Debout;

        /// <param name="baseName">Prefix for the resource name (typically namespace + 'folder name' + '.')</param>
        /// <param name="assemblyType">Type whose assembly holds the resources</param>
        public EmbeddedResourceReader(string baseName, Type assemblyType, ILogWriter log)
        {
            m_ResourceBaseName = baseName;
            m_AssemblyType = assemblyType;
            m_Debout = log;
        }

        /// <returns>
        /// Content of the resource or <c>null</c> if not found
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">When the size of the resource is larger than 1MB</exception>
        public byte[] ReadResource(string relativeName)
        {
            // Plain concatenation, so baseName must already end with the separator, for example
            // "App.Web." + "logo.png".
            string resourceName = m_ResourceBaseName + relativeName;
            m_Debout.Write(LogSeverityLevel.Debug, string.Format("Reading resource {0} from {1}", resourceName, m_AssemblyType));

            // GetManifestResourceStream matches the name case-sensitively, which matters because
            // the request handler lower-cases unmapped names.
            using (Stream resourceStream = m_AssemblyType.Assembly.GetManifestResourceStream(resourceName))
            {
                if (resourceStream == null)
                {
                    m_Debout.Write(LogSeverityLevel.Error, string.Format("Resource {0} not found", resourceName));
                    return null;
                }


                if (resourceStream.Length > MaxContentSize)
                {
                    throw new ArgumentOutOfRangeException(
                        string.Format("Resource is too big to send to client (resource size:{0}, limit:{1})", resourceStream.Length, MaxContentSize));
                }
                int length = (int)resourceStream.Length;

                byte[] data = new byte[length];
                // One Read call is relied on to fill the buffer; a short read raises an exception
                // instead of returning partial content.
                int totalRead = resourceStream.Read(data, 0, length);

                if (totalRead < length)
                {
                    throw new ApplicationException(
                        string.Format("Could not read resource {0}. {1} of {2} bytes read", resourceName, totalRead, length));
                }

                return data;
            }
        }
    }
}
