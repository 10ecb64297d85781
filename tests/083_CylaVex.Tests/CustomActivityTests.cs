/*
 * Runs the tool's Main in-process with command-line arguments. The first test checks that a custom
 * activity is posted as JSON to a loyalty server whose address comes from the TERMSTR and TERM
 * environment variables. The second checks that a missing activity id is written to the console
 * rather than thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CylaVex.Tests
{
	public class CustomActivityTests
	{
		private static void RunMain(params string[] args)
		{
			// Main takes a single string array, so the arguments are wrapped as one object in the
			// invoke array.
			typeof(CustomActivityParams).Assembly.EntryPoint.Invoke(null, new object[] { args });
		}

		[Fact]
		public void CustomActivityIsPostedToTheTerminalsLoyaltyServer()
		{
			// No Server setting: the host is TERMSTR + TERM, and TERM is the path segment.
			Environment.SetEnvironmentVariable("TERMSTR", "127.0.0.");
			Environment.SetEnvironmentVariable("TERM", "1");
			using (var listener = new HttpListener())
			{
				// Port 8887 and the path up to the terminal segment are fixed, so the listener
				// must take this exact prefix.
				listener.Prefixes.Add("http://127.0.0.1:8887/EvreRioLoyalty/1/");
				listener.Start();
				// Captures the method, path and body of the one request in the background while
				// Main runs on this thread.
				var received = Task.Run(() =>
				{
					var context = listener.GetContext();
					var body = new StreamReader(context.Request.InputStream).ReadToEnd();
					var path = context.Request.Url.AbsolutePath;
					context.Response.StatusCode = 200;
					context.Response.Close();
					return Tuple.Create(context.Request.HttpMethod, path, body);
				});
				RunMain("-ca=Happy Hour");
				// The wait is bounded at 10 seconds so a request that never comes fails the test
				// instead of hanging it.
				Assert.True(received.Wait(10000));
				Assert.Equal("POST", received.Result.Item1);
				Assert.Equal("/EvreRioLoyalty/1/CustomActivity", received.Result.Item2);
				// The activity name given with -ca sits under "p" as "Name" in the posted JSON.
				Assert.Equal("Happy Hour", (string)JObject.Parse(received.Result.Item3)["p"]["Name"]);
			}
		}

		[Fact]
		public void MissingActivityIdIsReportedNotThrown()
		{
			var output = new StringWriter();
			var stdout = Console.Out;
			// Console output is redirected to capture Main's message. It is restored in finally
			// even if Main throws.
			Console.SetOut(output);
			try { RunMain("-other=1"); }
			finally { Console.SetOut(stdout); }
			Assert.Contains("customActivityId", output.ToString());
		}
	}
}
