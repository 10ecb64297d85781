/*
 * Sends a sign-in code and the URL it arrived on to another local process over a WCF named pipe
 * whose endpoint is named ReceiveToken. SendResponse opens a new channel on each call and calls
 * ReceiveToken, logging the call's start and end.
 */
using System;
using System.Dynamic;
using TelteBex;
using Nancy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PayPalSetup.Panels;

namespace PayPalSetup
{
    internal class AcceptPayPalResponse{
        ILogWriter debout;
        public AcceptPayPalResponse(ILogWriter log)
        {
            debout = log;
        }

        public void SendResponse(string code, string uri)
        {
            debout.WriteFunctionStartCustom("LogApi", "SendResponse", new object[] { code, uri });
            try
            {
                System.ServiceModel.ChannelFactory<ITokenReceiver> pipeFactory = new System.ServiceModel.ChannelFactory<ITokenReceiver>(new System.ServiceModel.NetNamedPipeBinding(), new System.ServiceModel.EndpointAddress("net.pipe://localhost/ReceiveToken"));
                ITokenReceiver pipeProxy = pipeFactory.CreateChannel();
                pipeProxy.ReceiveToken(code, uri);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so if no process is listening on the
                // pipe the caller sees no error.
                debout.WriteException("SendResponse", ex, "SendResponse", 29);
            }
            finally
            {
                debout.WriteFunctionEndCustom("LogApi", "SendResponse");
            }

        }
    }
}
