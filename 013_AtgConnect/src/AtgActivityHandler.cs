/*
 * Stores the receiver passed to SetActivityObject in a static field, so the receiver set last on
 * any instance is what the static Handler property returns. Handler stays null until
 * SetActivityObject is called.
 */
using SybeDorAlohaActivityReceiver;
using SybeDorServiceProxy;

namespace AtgConnect
{
    class AtgActivityHandler : SybeDorActivityEventHandler
    {
        private static SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver _handler = null;

        public static SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver Handler
        {
            get
            {
                return _handler;
            }
        }

        public void SetActivityObject(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver handler)
        {
            _handler = handler;
        }
    }
}
