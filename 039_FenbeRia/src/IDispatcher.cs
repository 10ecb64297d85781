/*
 * Sends a request and returns its response; implementations must also be disposable.
 */
using System;

namespace FenbeRia
{
    public interface IDispatcher<TRequest, TResponse> : IDisposable
    {
        TResponse Dispatch(TRequest request);
    }
}
