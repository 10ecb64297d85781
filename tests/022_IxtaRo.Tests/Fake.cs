using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace IxtaRo.Tests
{
    /// <summary>
    /// An interface answered by a function of the member name and its arguments (out arguments are
    /// set in the array); members it gives no answer for return their type's default. Records the
    /// calls by name.
    /// </summary>
    public class Fake<T> : RealProxy
    {
        private readonly Func<string, object[], object> m_Answer;
        public readonly List<string> Calls = new List<string>();

        public Fake(Func<string, object[], object> answer) : base(typeof(T))
        {
            m_Answer = answer;
        }

        public T Object
        {
            get { return (T)GetTransparentProxy(); }
        }

        public override IMessage Invoke(IMessage message)
        {
            IMethodCallMessage call = (IMethodCallMessage)message;
            Calls.Add(call.MethodName);
            object[] args = call.Args;
            try
            {
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                object result = m_Answer(call.MethodName, args);
                if (result == null && type.IsValueType && type != typeof(void))
                    result = Activator.CreateInstance(type);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }
    }
}
