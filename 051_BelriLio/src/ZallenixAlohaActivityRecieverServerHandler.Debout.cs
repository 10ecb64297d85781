using System;
using TelteBex;

namespace BelriLio
{
    public partial class ZallenixAlohaActivityRecieverServerHandler
    {
        /// <summary>
        /// The handler's trace log: the receiver's DEBOUT.BelriLio writer, with the handler's trace
        /// levels as debout levels (ALL is written at every debout level, DEBUG once the debout
        /// level is raised to 2).
        /// </summary>
        internal new static class Debout
        {
            internal enum TraceLevelType
            {
                ALL = 0,
                DEBUG = 2
            }

            private static ILogWriter Log
            {
                get { return BelriLio.Debout; }
            }

            internal static void Write(TraceLevelType level, string format, params object[] arg)
            {
                Log.Write((int)level, format, arg);
            }

            internal static void WriteFunctionStart(TraceLevelType level, string methodName, params object[] arg)
            {
                Log.WriteFunctionStart((int)level, methodName, arg);
            }

            internal static void WriteFunctionEnd(TraceLevelType level, string methodName)
            {
                Log.WriteFunctionEnd((int)level, methodName);
            }

            internal static T WriteFunctionReturning<T>(TraceLevelType level, string methodName, T returning)
            {
                return Log.WriteFunctionReturning((int)level, methodName, returning);
            }

            internal static void WriteException(string methodName, Exception ex)
            {
                Log.WriteException(methodName, ex);
            }
        }
    }
}
