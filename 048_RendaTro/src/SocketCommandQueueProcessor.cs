/*
 * Extends the display command queue so that DisplayRoutes keeps a count of send commands that are
 * waiting or running. Every command, plain or per-check update, is wrapped before it reaches the
 * base queue. The wrapper raises the count when the command is queued and lowers it when the
 * wrapped delegate finishes.
 */
using TelteBex;

namespace RendaTro
{
    internal class SocketCommandQueueProcessor : DisplayCommandQueue
    {
        #region Private Instance Members
        private readonly DisplayRoutes _DisplayRoutes;
        #endregion

        public SocketCommandQueueProcessor(ILogWriter debout, DisplayRoutes displayRoutes) : base(debout)
        {
            _DisplayRoutes = displayRoutes;
        }


        public override void QueueCommand(CommandDelegate command)
        {
            // Counted before queuing so the count covers the wait in the queue. The decrement
            // runs whether the command returns or throws.
            _DisplayRoutes.QueueSendDataCommand();
            base.QueueCommand(() =>
                {
                    try
                    {
                        command.Invoke();
                    }
                    finally
                    {
                        _DisplayRoutes.UnqueueSendDataCommand();
                    }
                }
                );
        }

        /// <summary>
        /// Applies the same wrapping to per-check updates. The check id is passed to the base queue
        /// unchanged, so the base treats the wrapped command as it would the original.
        /// </summary>
        public override void QueueUpdateCommand(int checkId, CommandDelegate command)
        {
            _DisplayRoutes.QueueSendDataCommand();
            base.QueueUpdateCommand(checkId, () =>
                {
                    try
                    {
                        command.Invoke();
                    }
                    finally
                    {
                        _DisplayRoutes.UnqueueSendDataCommand();
                    }
                }
                );
        }
    }
}
