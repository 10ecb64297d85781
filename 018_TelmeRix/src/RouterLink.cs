using System.CodeDom;

namespace TelmeRix
{
    /// <summary>
    ///     This class is just a mini-bridge that can pass up messages
    ///     from multiple objects that implement IDisplayBoardRouter.
    ///     It is needed to create a single router node without revealing
    ///     to other classes that multiple routers may be active.
    /// </summary>
    class RouterLink : IDisplayBoardRouter
    {
        /// <summary>
        /// Serializes forwarded messages so subscribers never see two routers' messages at the same
        /// time.
        /// </summary>
        private readonly object _transmitLock = new object();

        /// <summary>
        ///     Constructor, takes multiple objects that implement the IDisplayBoardRouter interface.
        /// </summary>
        /// <param name="sources">The objects</param>
        public RouterLink(params IDisplayBoardRouter[] sources)
        {
            // One shared delegate is built on the first pass and attached to every source.
            RoutedMessageDelegate publish = null;

            foreach (var source in sources)
            {
                var src = source;
                if (publish == null)
                    publish = (sender, args) =>
                    {
                        // The event starts with an empty handler, so it is never null when raised
                        // here.
                        lock (_transmitLock)
                            RoutedMessage(sender, args);
                    };

                // Only hook on to the event once...
                src.RoutedMessage += publish;
            }
        }

        /// <summary>
        ///     The Routed Message event, all IDisplayBoardRouter events get pushed up through this object's event.
        /// </summary>
        public event RoutedMessageDelegate RoutedMessage = (param0, param1) => { };
    }
}
