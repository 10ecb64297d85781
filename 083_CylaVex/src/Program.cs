/*
 * Posts a named custom activity as JSON to an HTTP service, and uses a named mutex so two
 * processes with the same activity id don't run it at once. The CLAP parser calls CustomActivity
 * by default. CustomActivity takes the mutex through IsActivityRunning, then builds the body and
 * URL for HttpPost, and releases the mutex in a finally block.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using CLAP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CylaVex
{
    class Program
    {
        /// <summary>
        /// Fixed prefix that keeps this program's mutex names apart from other programs' names.
        /// </summary>
        private const string ProgramGuid = "{d8521c81-5933-4414-9a47-ab4da483dca7}";
        static void Main(string[] args)
        {
            var parser = new Parser<Program>();
            parser.Register.ErrorHandler(context => Console.WriteLine(context.Exception.Message));
            parser.Register.HelpHandler("?,h,help", Console.WriteLine);
            parser.Register.EmptyHelpHandler(Console.WriteLine);
            parser.RunStatic(args);
        }

        [Verb(IsDefault = true)]
        private static void CustomActivity([Parameter(Aliases = "ca", Required = true)] string customActivityId)
        {
            Mutex activityMutex;
            if (IsActivityRunning(customActivityId, out activityMutex))
            {
                Console.WriteLine("Another running process with id:{0} detected. Exiting.", customActivityId);
                return;
            }

            try
            {
                var customParams = new CustomActivityParams()
                {
                    Name = customActivityId
                };
                // Wraps the serialized parameters under a "p" key, so id "Daily" is sent as
                // {"p":{"Name":"Daily"}}.
                var strJsonParams = new JObject {{"p", JObject.Parse(JsonConvert.SerializeObject(customParams))}}.ToString();
                string term = Environment.GetEnvironmentVariable("TERM");
                string server = ConfigurationManager.AppSettings["Server"] ?? Environment.GetEnvironmentVariable("TERMSTR") + term;
                string port = ConfigurationManager.AppSettings["Port"] ?? "8887";
                HttpPost(string.Format("http://{0}:{1}/EvreRioLoyalty/{2}/CustomActivity", server, port, term),
                    strJsonParams);
            }
            finally
            {
                // The mutex is null only when the check failed; otherwise this process created it
                // and owns it.
                if (activityMutex != null)
                {
                    activityMutex.ReleaseMutex();
                }
            }
        }

        private static string HttpPost(string URI, string Parameters)
        {
            var req = WebRequest.Create(URI);
            req.ContentType = "application/json";
            req.Method = "POST";
            // ASCII encoding turns any non-ASCII character in the JSON into '?'.
            byte[] bytes = Encoding.ASCII.GetBytes(Parameters);
            req.ContentLength = bytes.Length;

            var os = req.GetRequestStream();
            os.Write(bytes, 0, bytes.Length);
            os.Close();

            var resp = req.GetResponse();
            if (resp == null)
            {
                return null;
            }
            var sr = new StreamReader(resp.GetResponseStream());
            return sr.ReadToEnd().Trim();
        }

        private static bool IsActivityRunning(string customActivityId, out Mutex activityMutex)
        {
            try
            {
                bool createdNew;
                var mutexName = string.Format("{0}_{1}", ProgramGuid,
                    customActivityId.Replace(Path.DirectorySeparatorChar, '_'));
                // Asking for initial ownership gives this thread the mutex only when the name is
                // new; an existing name sets createdNew to false.
                activityMutex = new Mutex(true, mutexName, out createdNew);
                return !createdNew;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not check if program was already running: " + ex);
                activityMutex = null;
                return false;
            }
        }
    }

    public class CustomActivityParams
    {
        public string Name { get; set; }
    }
}
