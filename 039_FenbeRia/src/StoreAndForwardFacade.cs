/*
 * Wraps a dispatcher and a store. Dispatch forwards a request immediately, while
 * PersistAndExecuteLater only saves it to the store.
 */
using System;
using BraviNor;

namespace FenbeRia
{
    public class StoreAndForwardFacade <TRequest, TResponse> : IDisposable where TRequest : RequestBase where TResponse : ResponseBase
    {
        private IStore<TRequest> m_Store;
        private IDispatcher<TRequest, TResponse> m_Dispatcher;

        private bool m_Disposed;

        public StoreAndForwardFacade(IDispatcher<TRequest, TResponse> dispatcher, IStore<TRequest> store)
        {
            m_Store = store;
            m_Dispatcher = dispatcher;
        }

        public TResponse Dispatch(TRequest request)
        {
            return m_Dispatcher.Dispatch(request);
        }

        public void PersistAndExecuteLater(TRequest request)
        {
            // Requests deriving from RequestCheckSumBase get their checksum computed and set here,
            // so the persisted copy carries it.
            if (request is RequestCheckSumBase)
            {
                var requestWithCheckMethods = request as RequestCheckSumBase;
                requestWithCheckMethods.Checksum = requestWithCheckMethods.ComputeChecksum();
            }

            m_Store.Persist(request);
        }

        /// <summary>
        /// After the first call, the store and dispatcher are disposed and cleared, so later calls
        /// do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_Disposed)
            {
                m_Store.Dispose();
                m_Dispatcher.Dispose();
                m_Store = null;
                m_Dispatcher = null;
                m_Disposed = true;
            }
        }
    }
}
