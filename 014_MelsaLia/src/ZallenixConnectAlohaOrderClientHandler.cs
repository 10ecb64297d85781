/*
 * Sends order requests to a remote REST server as JSON POST bodies and turns the replies back into
 * result objects. Order serializes its arguments to a JObject and hands them to PostToServer.
 * PostToServer builds the request URL with GetServerUrl, sends it through the inherited Producer
 * and reads the response body only on 200 OK. Any other status raises RESTException, which Order
 * catches and logs, then converts into an error result. Callers therefore get a result rather than
 * an exception.
 */
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using AtgConnect.AlohaOrder;
using SyveTix.Http;
using SyveTix.REST;
using SybeDorCommon;
using Newtonsoft.Json.Linq;
using System;
using System.Net;

namespace MelsaLia
{
   internal class ZallenixConnectAlohaOrderClientHandler : RESTRouterHandlerClient, IAlohaOrder, SybeDorServiceBase
   {
      public ZallenixConnectAlohaOrderClientHandler(HttpProducerFactoryBase producerFactory, string serverHanderId)
         : base(producerFactory, serverHanderId)
      {
      }

      #region AlohaOrder methods
      public ZallenixResult Order(OrderArgs args)
      {
         try
         {
            // JObject.FromObject serializes the public members of args with Newtonsoft's default
            // settings.
            JObject bodyDict = JObject.FromObject(args);
            return PostToServer<ZallenixResult>("/Order", bodyDict);
         }
         catch (Exception er)
         {
            // Any failure is logged and then returned as a result built from the exception instead
            // of being rethrown: serialization, sending, or a non-OK status.
            Debout.WriteException("ZallenixConnectAlohaOrderClientHandler.Order", er, "Order", 39);
            return new ZallenixResult(er);
         }
      }
      #endregion

      #region SybeDorServiceBase implementation
      public Guid Ping()
      {
         return new Guid(PingRest());
      }
      #endregion

      #region HTTP methods
      private T PostToServer<T>(string postURI, JObject parameters)
      {
         HttpRequest request = null;
         // A null parameters object produces a POST with no body, but Order always passes one.
         if (parameters != null)
         {
            request = new HttpRequest(
               "POST",
               GetServerUrl(postURI),
               parameters);
         }
         else
         {
            request = new HttpRequest(
               "POST",
               GetServerUrl(postURI));
         }

         HttpResponse response = Producer.SendHttpRequest(request);
         // Only exactly 200 counts as success, so a 201 or 204 also throws here.
         if (response.StatusCode != HttpStatusCode.OK)
         {
            throw new RESTException(response.StatusCode);
         }
         return response.GetValue<T>();
      }
      #endregion

      #region Client properties
      public override string ServerUriPrefix
      {
         get
         {
            // This is the same string the factory reports as its ServerUriPrefix.
            return "ATGConnect/AlohaOrder";
         }
      }

      public override string UriPrefix
      {
         get
         {
            return "ZALLENIXConnectAlohaOrderClient";
         }
      }
      #endregion
   }
}
