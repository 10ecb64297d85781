// Stand-in for the POS front-of-house API's loyalty call arguments (namespace Aloha.Loyalty): what
// the POS hands a loyalty integration (068 ILoyaltyIntegration, ILoyaltyIntegrationClient) and what
// the integration hands back. Members are added here as the parts call them.
using System;

namespace Aloha.Loyalty
{
    [Serializable]
    public class UpdateArgs
    {
    }

    [Serializable]
    public class UpdateCompletedArgs
    {
    }

    [Serializable]
    public class AcceptDiscountsArgs
    {
    }

    [Serializable]
    public class AcceptDiscountsCompletedArgs
    {
    }

    [Serializable]
    public class FinalizeArgs
    {
    }

    [Serializable]
    public class DeleteArgs
    {
    }

    [Serializable]
    public class TransferArgs
    {
    }

    [Serializable]
    public class CardDetectedArgs
    {
    }
}
