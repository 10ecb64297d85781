using System;
using System.IO;
using System.Collections.Generic;
using SyveTix.Http;
using SyveTix.REST;
using System.Net;

namespace GalviVik.SubHandlers
{
    /// <summary>
    /// Web request handler for embedded files.
    /// <br/>
    /// File must be added into project as an embedded resource.
    /// Resource can be defined in one of three ways:
    /// -) To restrict access to only these resources that are conained in the 
    ///    <paramref name="resourceNameMapping"/>, set <paramref name="acceptListedOnly"/>
    ///    parameter to <c>true</c>.
    /// -) Set <paramref name="resourceNameMapping"/> to <c>null</c> and
    ///    <paramref name="acceptListedOnly"/> to <c>false</c> to enable the resources
    ///    directly, where main assembly resource name must be used.
    /// -) Use <paramref name="resourceNameMapping"/> to link visible resource names
    ///    to a resources contained in the main assembly (set <paramref name="acceptListedOnly"/>
    ///    to true to prevent direct access to the resources)
    /// </summary>
    public class EmbeddedResourceRequestHandler : WebResourceHandlerBase
    {
        private readonly EmbeddedResourceReader m_Reader;
        private readonly Dictionary<string, EmbeddedResourceMapping> m_ResourceMapping;
        private readonly bool m_ListedOnly;

        /// <param name="resourceReader">Resource reader configured for the assembly and namespace</param>
        /// <param name="resourceNameMapping">Defines how a resources requested by client are mapped
        /// into the assembly resources. Can be <c>null</c> in which case all files that don't require
        /// name mapping can be downloaded using the their name in the assembly.</param>
        /// <param name="acceptListedOnly">For security purposes, <c>true</c> accept only the resources
        /// that defined as mapping in the <paramref name="resourceNameMapping"/>.</param>
        public EmbeddedResourceRequestHandler(EmbeddedResourceReader resourceReader, IEnumerable<EmbeddedResourceMapping> resourceNameMapping, bool acceptListedOnly)
        {
            if (resourceReader == null)
            {
                throw new ArgumentNullException("resourceReader");
            }
            m_Reader = resourceReader;

            m_ListedOnly = acceptListedOnly;
            if (resourceNameMapping != null)
            {
                m_ResourceMapping = new Dictionary<string, EmbeddedResourceMapping>();

                foreach (EmbeddedResourceMapping mapping in resourceNameMapping)
                {
                    if (mapping.RequestedResourceName != null)
                    {
                        // Keys are lower-cased so lookups ignore case. Two mappings that differ
                        // only in case make Dictionary.Add throw ArgumentException, and mappings
                        // with a null requested name are skipped.
                        m_ResourceMapping.Add(mapping.RequestedResourceName.ToLowerInvariant(), mapping);
                    }
                }
            }
        }

        protected override bool CanHandleResource(string resourceName)
        {
            string resourceNameLower = resourceName.ToLowerInvariant();

            // With acceptListedOnly false every resource name is accepted, so this handler claims
            // all Resource requests and shadows any resource handler registered after it.
            return !m_ListedOnly || (m_ResourceMapping != null && m_ResourceMapping.ContainsKey(resourceNameLower));
        }

        protected override RESTResponse HandleResource(string resourceName)
        {
            string resourceNameLower = resourceName.ToLowerInvariant();
            // Unmapped names are read from the assembly in lower case. Because manifest names are
            // case-sensitive, mixed-case resources are reachable only through a mapping.
            string resourceNameInAssembly = resourceNameLower;
            // Unmapped resources are served with an empty content type; a mapped one uses its own
            // value, which may be null.
            string contentType = String.Empty;
            System.Text.Encoding encoding = System.Text.Encoding.Default;

            EmbeddedResourceMapping mapping;
            if (m_ResourceMapping != null && m_ResourceMapping.TryGetValue(resourceNameLower, out mapping))
            {
                if (!String.IsNullOrEmpty(mapping.AssemblyResourceName))
                {
                    resourceNameInAssembly = mapping.AssemblyResourceName;
                }

                contentType = mapping.ContentType;
                if (mapping.Encoding != null)
                {
                    encoding = mapping.Encoding;
                }
            }

            // May throw when the resource exceeds the reader's size limit or cannot be fully read;
            // only a missing resource becomes 404.
            byte[] content = m_Reader.ReadResource(resourceNameInAssembly);

            if (content == null)
            {
                return new RESTResponse(HttpStatusCode.NotFound);
            }

            return new RESTResponse(HttpStatusCode.OK, content, contentType, encoding);
        }
    }
}
