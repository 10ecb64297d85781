/*
 * Extension that joins the ToString forms of a sequence with a delimiter (", " by default). It
 * returns an empty string for a null or empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using log4net;

namespace Aloha.Automation.Integration
{
    public static class StringUtils
    {
        private static readonly ILog log = LoggerRetriever.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        public static string ToDelimitedList<T>(this IEnumerable<T> enumerable, string delimiter = ", ")
        {
            var sb = new StringBuilder();
            if (enumerable != null)
            {
                foreach (var item in enumerable)
                {
                    // A null item throws NullReferenceException on ToString; the exception is
                    // logged and the item is skipped, so neither text nor a delimiter is added for
                    // it.
                    try
                    {
                        sb.Append(item.ToString());
                        sb.Append(delimiter);
                    }
                    catch(NullReferenceException ex)
                    {
                        log.WarnFormat("Exception was thrown while attepting to put the method parameters into a delimited list. One of the values is null. This does not effect playing the event. Exception {0}", ex.Message);
                    }

                }
            }
            // Drops the delimiter left after the last item: [1, 2] with ", " builds "1, 2, " and
            // returns "1, 2".
            if (sb.Length >= delimiter.Length)
                return sb.Remove(sb.Length - delimiter.Length, delimiter.Length).ToString();
            return string.Empty;
        }
    }
}
