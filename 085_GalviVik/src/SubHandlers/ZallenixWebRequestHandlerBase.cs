using SyveTix.Http;
using SyveTix.REST;
using System;

namespace GalviVik.SubHandlers
{
    /// <summary>
    /// One of the modes, the embedded web server can operate in
    /// </summary>
    public enum RequestType
    {
        /// <summary>
        /// Client makes a button press
        /// </summary>
        Action,

        /// <summary>
        /// Client wants to enter some data
        /// </summary>
        Input,

        /// <summary>
        /// Client obtains supplementary resource (image, sound, css, script ...)
        /// </summary>
        Resource
    }

    /// <summary>
    /// Enables creation of request handler in GalviVik.
    /// </summary>
    public abstract class ZallenixWebRequestHandlerBase
    {
        protected ZallenixWebRequestHandlerBase()
        {
        }

        /// <summary>
        /// Called while the router holds its handler-list lock, so it should return quickly and
        /// must not register or unregister handlers on the same context.
        /// </summary>
        public abstract bool CanHandle(RequestType type, HttpRequest request, int termId, string parameter);

        /// <summary>
        /// Called only after CanHandle returned true for the same arguments. The parameter is
        /// already URL-unescaped.
        /// </summary>
        public abstract RESTResponse Handle(IGalviVikContext context, RequestType type, HttpRequest request, int termId, string parameter);
    }
}
