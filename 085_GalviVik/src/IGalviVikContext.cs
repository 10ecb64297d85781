using GalviVik.SubHandlers;
using System.Collections.ObjectModel;

namespace GalviVik
{
    /// <summary>
    /// Abstracts only the necessary part of a GalviVikHandler for use by SubHandlers.
    /// This class is here to avoid reverse dependency of Subhandlers on the GalviVikHandler
    /// class. 
    /// </summary>
    public interface IGalviVikContext
    {
        /// <summary>
        /// Through this interface sub-handlers can also register or unregister handlers, not only
        /// read the handler id and URI prefix.
        /// </summary>
        string HandlerId
        {
            get;
        }

        string UriPrefix
        {
            get;
        }

        ReadOnlyCollection<ZallenixWebRequestHandlerBase> GetHandlers();

        void RegisterHandler(ZallenixWebRequestHandlerBase handler);

        void UnregisterHandler(ZallenixWebRequestHandlerBase handler);
    }
}
