/*
 * Turns caller settings into the two option objects the client layers take, and picks the
 * transport. Company, store and terminal go into the client options. Connection, timeout,
 * credential, SSL and REST login settings go into the communication options. UseRest selects
 * RestApi.Create, otherwise LoyaltyApi.Create, and both receive the same pair.
 */
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Net;
using Fenvivia.Ixtafen.Loyalty.Server.Rest;

namespace Fenvivia.Ixtafen.Loyalty.Server
{   
    public static class ApiFactory
    {
        public static ILoyaltyApi Create(ApiOptions options)
        {
            LoyaltyApiOptions clientOptions = new LoyaltyApiOptions
                                                   {
                                                       Company = options.Company,
                                                       StoreId = options.StoreId,
                                                       Terminal = options.Terminal
                                                   };

            // AutoConnect is set to false whatever the caller passed. Port is copied as stored,
            // which is 0 unless it was assigned.
            EFreqCommOptions commOptions = new EFreqCommOptions
                                                 {
                                                     AutoConnect = false,
                                                     Company = options.Company,
                                                     ConnectionTimeout = options.ConnectionTimeout,
                                                     ReceiveTimeout = options.ReceiveTimeout,
                                                     MachineId = options.MachineId,
                                                     Password = options.Password,
                                                     Port = options.Port,
                                                     ServerName = options.ServerName,
                                                     UseSsl = options.UseSsl,
                                                     RestUsername = options.RestUsername,
                                                     RestPassword = options.RestPassword
                                                 };

            if (options.UseRest)
            {
                return RestApi.Create(clientOptions, commOptions);
            }

            return LoyaltyApi.Create(clientOptions, commOptions);
        }
    }
}
