/*
 * A registry that maps a service type to one instance. Create gets the API object and wraps it in
 * the messaging wrapper, then builds a container with the debug log. InitializeServices then
 * registers the loyalty service, which shares that same messaging wrapper. Callers look services
 * up later with Get.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using AlohaFOHLib;
using AtgConnect.Serialization;

namespace AtgConnect.Services
{
    internal class ServiceContainer : IServiceContainer
    {
        private AtgConnect.Serialization.AlohaMessaging m_Messaging;
        private ILogWriter m_LogWriter;
        private Dictionary<Type, Object> m_Services;

        public ServiceContainer(AtgConnect.Serialization.AlohaMessaging messaging, ILogWriter logWriter)
        {
            m_Messaging = messaging;
            m_LogWriter = logWriter;
            m_Services = new Dictionary<Type, object>();
        }

        public void Add<TService>(TService service)
        {
            // The key is the generic argument, not the object's runtime type, and a second Add for
            // the same type replaces the first. So an object added as ILoyaltyService is found by
            // Get<ILoyaltyService> but not by Get<LoyaltyService>.
            m_Services[typeof(TService)] = service;
        }

        public TService Get<TService>()
        {
            object service;
            if (m_Services.TryGetValue(typeof(TService), out service))
            {
                return (TService)service;
            }
            // A type that was never added returns default, which is null for interfaces, instead
            // of throwing.
            return default(TService);
        }

        public static ServiceContainer Create()
        {
            ILogWriter debout = AlohaEntities.Debout;
            try 
            {
                // If the API object does not implement SybeDorMessaging, the as-cast yields null and
                // the wrapper receives null.
                SybeDorMessaging messaging = (Helpers.AlohaConnectFactory.GetARadApi() as SybeDorMessaging);
                AlohaMessaging almessaging = new AlohaMessaging(messaging); 
                ServiceContainer container = new ServiceContainer(almessaging, debout);
                return InitializeServices(container, debout);
            } 
            catch (Exception ex) 
            {
                debout.WriteException("ServiceContainer.Create", ex, "Create", 60);
                // Any exception during setup is logged and returned as a null container, so
                // callers must check for null.
                return null;
            }
        }

        private static ServiceContainer InitializeServices(ServiceContainer container, ILogWriter debout)
        {
            container.Add<ILoyaltyService>(new LoyaltyService(debout, container.m_Messaging));
            return container;
        }
    }
}
