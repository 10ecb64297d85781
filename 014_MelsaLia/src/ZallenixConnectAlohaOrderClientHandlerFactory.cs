/*
 * Creates order client handlers for the base factory under the ATGConnect/AlohaOrder server prefix
 * that the handler itself also reports. GetClient passes the producer factory and handler id
 * straight into the handler's constructor, and GetClientType exposes that same handler type.
 */
using SyveTix.Http;
using SyveTix.REST;
using System;

namespace MelsaLia
{
   public class ZallenixConnectAlohaOrderClientHandlerFactory : RESTRouterHandlerClientFactoryBase
   {
      #region RESTRouterHandlerFactoryBase implementation
      public override string ServerUriPrefix
      {
         get
         {
            return "ATGConnect/AlohaOrder";
         }
      }

      protected override RESTRouterHandlerClient GetClient(
         HttpProducerFactoryBase producerFactory, 
         string handlerId)
      {
         return new ZallenixConnectAlohaOrderClientHandler(producerFactory, handlerId);
      }
      #endregion

      #region RESTClientHandlerFactoryBase implementation
      public override Type GetClientType()
      {
         return typeof(ZallenixConnectAlohaOrderClientHandler);
      }
      #endregion
   }
}
