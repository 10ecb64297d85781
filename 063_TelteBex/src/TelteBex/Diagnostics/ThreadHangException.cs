using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelteBex.Diagnostics
{
    /// <summary>
    /// A worker did not answer in time. It carries the stack traces of the threads involved, also
    /// across remoting to the caller.
    /// </summary>
    [Serializable]
    public class ThreadHangException : Exception
    {
        public ThreadHangException(string message, params string[] innerStackTraces)
            : base(message)
        {
            InnerStackTraces = new List<string>(innerStackTraces ?? new string[0]);
        }

        protected ThreadHangException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            InnerStackTraces = new List<string>((string[])info.GetValue("InnerStackTraces", typeof(string[])));
        }

        public IList<string> InnerStackTraces { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("InnerStackTraces", new List<string>(InnerStackTraces).ToArray());
        }
    }
}
