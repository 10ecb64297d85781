using AlohaFOHLib;

namespace AtgConnect.Serialization
{
    /// <summary>
    /// Thin wrapper that passes terminal messages straight through to the wrapped SybeDorMessaging
    /// object; ProcessMessage is virtual so subclasses can intercept.
    /// </summary>
    public class AlohaMessaging
    {
        protected SybeDorMessaging _target;

        /// <summary>
        /// Leaves _target null, so a subclass using this constructor must override ProcessMessage
        /// or set _target first.
        /// </summary>
        protected AlohaMessaging()
        {
        }

        public AlohaMessaging(SybeDorMessaging comObj)
        {
            _target = comObj;
        }

        public virtual void ProcessMessage(int terminalId, int type, int length, byte[] message)
        {
            _target.ProcessMessage(terminalId, type, length, message);
        }
    }
}
