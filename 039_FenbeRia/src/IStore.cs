/*
 * Disposable queue of requests: save one, read the next, then delete it or set it aside as
 * discarded.
 */
using System;
using BraviNor;

namespace FenbeRia
{
    public interface IStore<TRequest> : IDisposable where TRequest : RequestBase
    {
        void Persist(TRequest request);
        TRequest RetrieveFirst();
        void MarkAsDiscarded(TRequest request);
        void Delete(TRequest request);
    }
}
