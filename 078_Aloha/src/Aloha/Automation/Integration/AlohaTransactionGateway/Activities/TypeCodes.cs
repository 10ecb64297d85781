/*
 * Declares a ushort type code, 5000, for the loyalty activity DTO.
 */
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.AlohaTransactionGateway.Activities {
    public static class TypeCodes {
        public const ushort LoyaltyActivityDto = 5000 ;
    }
}
