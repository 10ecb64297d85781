/*
 * Declares front-of-house screen-state notification, a screen-change event and a liveness check.
 */
namespace DaltaDex
{
    public interface IeFreqFOHActivity
    {
        event eFreqFOHScreenChangeDelegate eFreqFOHScreenChangeEvent;
        void NotifyScreenState(int TermId, string cardNumber, FOHScreenState fohScreenState);
        bool Ping();
    }
}
