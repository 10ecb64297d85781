/*
 * Builds log4net logger names from a Type and fetches loggers under those names. GetLoggerName
 * drops the generic arity suffix, while GetLoggerNameWithGenericType appends the simple name of a
 * single generic argument.
 */
using System;
using log4net;

namespace Aloha.Automation.Integration
{
    public static class LoggerRetriever
    {
        public static string GetLoggerName(Type type)
        {
            var typeName = type.Name;
            // Generic type names end in a backtick and an arity, such as "List`1", so cutting at
            // the backtick leaves "List". Names without a backtick are kept whole.
            var lengthOfBackTick = typeName.IndexOf('`');
            if (lengthOfBackTick >= 0)
            {
                typeName = typeName.Substring(0, lengthOfBackTick);
            }

            return string.Format("{0}.{1}", type.Namespace, typeName);
        }

        public static string GetLoggerNameWithGenericType(Type type)
        {
            // This only matches a one-argument generic FullName such as "NS.Foo`1[[NS2.Bar, Asm,
            // ...]]". The +4 skips "`1[[", the text is cut at the first comma to get "NS2.Bar",
            // and the part after the last dot is kept, so the name becomes "NS.Foo-Bar".
            var lengthToGeneric = type.FullName.IndexOf("`1[[");
            if (lengthToGeneric > -1)
            {
                var typeNameWithNameSpace = type.FullName.Substring(0, lengthToGeneric);
                var typeWithGenericArguments = type.FullName.Substring(lengthToGeneric + 4);
                typeWithGenericArguments = typeWithGenericArguments.Substring(0, typeWithGenericArguments.IndexOf(','));

                var lastIndexOfType = typeWithGenericArguments.LastIndexOf('.');

                var typeName = typeWithGenericArguments.Substring(lastIndexOfType + 1);
                return string.Format("{0}-{1}", typeNameWithNameSpace, typeName);
            }

            return string.Format("{0}.{1}", type.Namespace, type.Name);
        }

        public static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(GetLoggerName(type));
        }

        public static ILog GetLoggerWithFullName(Type type)
        {
            return LogManager.GetLogger(GetLoggerNameWithGenericType(type));
        }
    }
}
