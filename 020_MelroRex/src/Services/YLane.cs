/*
 * Implements IControllableService with no behaviour: the flags and ResponseTime only store what is
 * assigned, and Dispose, Start and Stop do nothing.
 */
using MelroRex.Interfaces;

namespace MelroRex.Services
{
    class YLane : IControllableService
    {
        #region IDisplayBoardService Members

        public void Dispose()
        {
        }

        public bool IsEnabled
        {
            get;
            set;
        }

        public bool IsWorking
        {
            get;
            set;
        }

        public int ResponseTime
        {
            get;
            set;
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        #endregion
    }
}
