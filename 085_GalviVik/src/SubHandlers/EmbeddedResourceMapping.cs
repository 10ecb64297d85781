using System;
using System.Text;

namespace GalviVik.SubHandlers
{
    /// <summary>
    /// Holds additional information about a resource
    /// </summary>
    public class EmbeddedResourceMapping
    {
        /// <param name="assemblyResourceName">Resource name as in assembly (file name, probably)</param>
        /// <param name="requestedResourceName">Resource name as requested by the client</param>
        public EmbeddedResourceMapping(string requestedResourceName, string assemblyResourceName)
            : this(requestedResourceName, assemblyResourceName, null, Encoding.Default)
        {
        }

        /// <param name="assemblyResourceName">Resource name as in assembly (file name, probably)</param>
        /// <param name="requestedResourceName">Resource name as requested by the client</param>
        /// <param name="contentType">The value for the Content-Type HTTP header that will be used when serving the resource. If <c>null</c> the Content-Type header is ommited.</param>
        public EmbeddedResourceMapping(string requestedResourceName, string assemblyResourceName, string contentType)
            : this(requestedResourceName, assemblyResourceName, contentType, Encoding.Default)
        {
        }

        /// <param name="assemblyResourceName">Resource name as in assembly (file name, probably)</param>
        /// <param name="requestedResourceName">Resource name as requested by the client</param>
        /// <param name="contentType">The value for the Content-Type HTTP header that will be used when serving the resource. If <c>null</c> the Content-Type header is ommited.</param>
        public EmbeddedResourceMapping(string requestedResourceName, string assemblyResourceName, string contentType, Encoding encoding)
        {
            if (requestedResourceName == null)
            {
                // Only the requested name is required. A null or empty assembly name makes the
                // handler fall back to the lower-cased requested name.
                throw new ArgumentNullException("Incorrect resource mapping. Requested name cannot be null");
            }
            this.RequestedResourceName = requestedResourceName;
            this.AssemblyResourceName = assemblyResourceName;
            // Null is allowed here and is passed straight to the response.
            this.ContentType = contentType;
            // Both shorter constructors pass Encoding.Default, the system ANSI code page on .NET
            // Framework. A null encoding is replaced with Encoding.Default when serving.
            this.Encoding = encoding;
        }

        public string RequestedResourceName
        {
            get;
            private set;
        }

        public string AssemblyResourceName
        {
            get;
            private set;
        }
        public string ContentType
        {
            get;
            private set;
        }

        public Encoding Encoding
        {
            get;
            private set;
        }
    }
}
