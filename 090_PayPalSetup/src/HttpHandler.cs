/*
 * Serves GET /setup in a Nancy module. It logs the request and passes the query's code value and
 * the full request URL to AcceptPayPalResponse, which relays them over a named pipe. It then
 * returns an embedded HTML page as the response.
 */
using System.Reflection;
using System.ServiceModel;
using TelteBex;
using Nancy;
using PayPalSetup.Properties;

namespace PayPalSetup
{
	public class HttpHandler : NancyModule
	{
		public HttpHandler()
		{
			Get["/setup"] = parms => 
			{
				ILogWriter debout = DeboutWriter.ProvideLogWriter("PayPalSetup", "DEBOUT.PayPalSetup");
				if (!Utils.Sandbox) (debout as DeboutWriter).SetCustomDeboutOff("LogApi");
				debout.WriteCustom("LogApi", "In HttpHandler Get /setup");
				debout.WriteCustom("LogApi", "Got Request.Url = {0}", Request.Url.ToString());

                AcceptPayPalResponse resp = new AcceptPayPalResponse(debout);

                resp.SendResponse(Request.Query["code"], Request.Url.ToString());

				System.IO.Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("PayPalSetup.HTML.GetAccessCodeResponse.htm");
				return Response.FromStream(s,"text/html");
			};
		}
	}
}
