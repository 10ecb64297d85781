/*
 * Holds the WebRequestManager that the Amob handlers share for tracking web requests; null is
 * rejected here, so Manager is never null in subclasses.
 */
namespace Zallenix.Loyalty.TelteTor.Amob
{
    using System;

    using SyveTix.Http;
    using GalviVik;
    using GalviVik.SubHandlers;

    internal abstract class AmobWebRequestHandlerBase : ZallenixWebRequestHandlerBase
    {
        private readonly WebRequestManager m_Manager;

        public AmobWebRequestHandlerBase(WebRequestManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            m_Manager = manager;
        }

        public WebRequestManager Manager
        {
            get { return m_Manager; }
        }
    }
}
