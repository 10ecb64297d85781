/*
 * Turns name/value pairs into an array of caller-chosen objects by calling the creator delegate
 * once per pair, keeping the input order. A null array from a COM call gives an empty array and a
 * warning instead of an exception.
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Reflection;
using log4net;

namespace Aloha.Automation.Integration.Com
{
    public class ComActivityParameterConverter
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof(ComActivityParameterConverter));
        public static T[] ConvertToActivityParameters<T>(string methodName, NameValuePair[] parameters, Function<string, string, T> creator)
        {
            if (parameters == null)
            {
                Log.WarnFormat("Com method {0} was given null parameters.  This is likely due to a mismatch between POS interop files and Autopilot interop files", methodName);
                // An empty array lets callers go on with no parameters instead of failing on null.
                return new T[0];
            }

            return ConvertToActivityParameters<T>(parameters, creator);
        }

        public static T[] ConvertToActivityParameters<T>(IList<NameValuePair> parameters, Function<string, string, T> creator)
        {
            // The output has exactly one element per input pair, index for index; a null list
            // throws here.
            var activityParameters = new T[parameters.Count];
            for (var i = 0; i < parameters.Count; i++)
            {
                var parameter = parameters[i];
                activityParameters[i] = creator(parameter.Name, parameter.Value);
            }
            return activityParameters;
        }
    }
}
