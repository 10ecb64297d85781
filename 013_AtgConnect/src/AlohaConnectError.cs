/*
 * Copies a COM exception's error code, parsed description and suggestion into an AtgResult, then
 * logs the error with the module name.
 */
using System.Runtime.InteropServices;
using AtgConnect;
using TelteBex;

namespace AtgConnect
{
	internal static class AlohaConnectError
	{
		private static ILogWriter Debout { get { return AlohaEntities.Debout; } }

		public static void HandleExceptionResult(string moduleName, AtgResult res, COMException ex)
		{
		    res.Code = ex.ErrorCode;
            string description;
		    string suggestion;
            COMErrorCodeClass.ParseHResult(ex, out description, out suggestion);
		    res.Message = description;
		    res.UserMessage = suggestion;
            // The code is written in hexadecimal, so an error code of -2147467259 appears as
            // 80004005.
            Debout.Write(LogSeverityLevel.SEVERITY_LEVEL_ERROR, string.Format("Com Error in {2}: {0:X}, {1}", res.Code, res.Message, moduleName));
		}
	}
}
