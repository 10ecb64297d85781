using System;
using System.ServiceModel;
using Nancy.Hosting.Self;
using TelteBex;

namespace PayPalSetup
{
    /// <summary>
    /// Waits for the PayPal sign-in: hosts the /setup callback (HttpHandler) and serves ITokenReceiver on
    /// the pipe that AcceptPayPalResponse sends the code to. The code received is kept, encrypted, as the
    /// ZallenixPayPal AccessToken setting, where PridaZo's AccessManager reads it.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TokenReceiver : ITokenReceiver, IDisposable
    {
        /// <summary>Where the sign-in is sent back to (GET /setup); the code names no port: chosen here.</summary>
        public static readonly Uri SetupAddress = new Uri("http://localhost:8890/");

        private readonly ILogWriter debout;
        private NancyHost web;
        private ServiceHost pipe;

        public event EventHandler Received;

        public TokenReceiver(ILogWriter log)
        {
            debout = log;
        }

        public void Start(Uri baseUri)
        {
            debout.WriteFunctionStart("TokenReceiver.Start", baseUri);
            web = new NancyHost(baseUri);
            web.Start();
            pipe = new ServiceHost(this);
            pipe.AddServiceEndpoint(typeof(ITokenReceiver), new NetNamedPipeBinding(), "net.pipe://localhost/ReceiveToken");
            pipe.Open();
            debout.WriteFunctionEnd("TokenReceiver.Start");
        }

        public void ReceiveToken(string code, string uri)
        {
            debout.WriteFunctionStartCustom("LogApi", "ReceiveToken", new object[] { uri });
            using (AtgPasswordEncryption pe = new AtgPasswordEncryption())
            {
                new AtgSettingWriter(debout).WriteValue("ZallenixPayPal.AccessToken", pe.GetEncryptedLongStringInBase64(code));
            }
            if (Received != null) Received(this, EventArgs.Empty);
            debout.WriteFunctionEndCustom("LogApi", "ReceiveToken");
        }

        public void Dispose()
        {
            if (pipe != null) pipe.Close();
            if (web != null) web.Dispose();
        }
    }
}
