/*
 * Runs loyalty web service requests as a remoting singleton, using a web service client whose
 * address and timeout come from each request. CreateObject builds one instance on first use and
 * returns that instance afterwards, and a null lifetime lease keeps it alive. ExecuteRequest lets
 * the request wrapper make its own call on the prepared client. Connection-type failures become
 * OfflineException, which marks the service as unreachable. Other errors are logged and rethrown
 * unchanged.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Runtime.Remoting;
using System.Xml.Serialization;
using System.Web.Services.Protocols;

using CookComputing.XmlRpc;

using AlroLix;
using SybeDorServiceProxy;
using SybeDorCommon;
using TelteBex;
using AlroLix.WebReference;
using BraviNor;

namespace ObdaTra.MELLALIN
{
    [ZallenixRemoteSingletonAttribute("ObdaTra.MELLALINBohProcessor.rem", "EvreRioLoyalty")]
    public partial class MELLALINIup2MeWebServiceProcessor : MarshalByRefObject, IUP2MEWebServiceProcessor, SybeDorServiceBase
    {
        private static IUP2MEWebServiceProcessor instance;

        public static IUP2MEWebServiceProcessor CreateObject()
        {
            if (instance == null)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("MELLALINIup2MeWebServiceProcessor.CreateObject");
                instance = new MELLALINIup2MeWebServiceProcessor();
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("MELLALINIup2MeWebServiceProcessor.CreateObject");
            }
            return instance;
        }

        public override object InitializeLifetimeService()	{ return null; }

        protected MELLALINIup2MeWebServiceProcessor() 
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("MELLALINIup2MeWebServiceProcessor.MELLALINIup2MeWebServiceProcessor");
        }

        #region SybeDorServiceBase

        private readonly Guid id = Guid.NewGuid();
        public Guid Ping()
        {
            return id;
        }

		#endregion

		public WebServiceResponse ExecuteRequest( WebServiceRequestWrapper requestWrapper )
		{
			PosServices posServices = new PosServices();
			posServices.Url = requestWrapper.WebServiceCallDefinition.Url;
			posServices.Timeout = requestWrapper.WebServiceCallTimeoutMs;
			
			// This sets a process-wide callback that accepts a server certificate only when there
			// are no policy errors, and it replaces any callback set elsewhere.
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

			try
			{			
				return requestWrapper.GetResponse( posServices );
			}
			catch (Exception ex)
			{
				// Socket, web and invalid-operation errors, and an XML-RPC server error whose
				// message is exactly "Not Found", all count as the service being offline; the
				// original exception is logged before it is replaced.
				if ((ex is System.Net.Sockets.SocketException) || 
					(ex is WebException) || 
					(ex is InvalidOperationException) ||
                    (ex is XmlRpcServerException && ex.Message == "Not Found"))
				{				
					global::ObdaTra.LoyaltyLog.Writer.WriteException("MELLALINIup2MeWebServiceProcessor.ExecuteRequest -> OfflineException", ex);
					throw new OfflineException();
				}

				global::ObdaTra.LoyaltyLog.Writer.WriteException("MELLALINIup2MeWebServiceProcessor.ExecuteRequest", ex);
				// A bare throw keeps the original stack trace.
				throw;
			}
		}
	}
}
