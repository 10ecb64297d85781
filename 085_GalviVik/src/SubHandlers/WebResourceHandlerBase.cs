/*
 * Narrows sub-handler dispatch to Resource requests and passes only the decoded resource name to
 * subclasses, which decide whether they accept the name and produce its response.
 */
using TelteBex;
using SyveTix.Http;
using SyveTix.REST;

namespace GalviVik.SubHandlers
{
    public abstract class WebResourceHandlerBase : ZallenixWebRequestHandlerBase
    {
        protected WebResourceHandlerBase()
        {
        }

        public override bool CanHandle(RequestType type, HttpRequest request, int termId, string parameter)
        {
            return type == RequestType.Resource && CanHandleResource(parameter);
        }

        public override RESTResponse Handle(IGalviVikContext context, RequestType type, HttpRequest request, int termId, string parameter)
        {
            // Type, request and terminal number are not consulted here, because CanHandle already
            // filtered the type.
            return HandleResource(parameter);
        }

        protected abstract bool CanHandleResource(string resourceName);

        protected abstract RESTResponse HandleResource(string resourceName);
    }
}
