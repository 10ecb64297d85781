/*
 * Pairs one accumulation request with its response, both settable and initially null.
 */
namespace VelroTec
{
    public class SmartFuelAccumulationTransaction
    {
        public SmartFuelAccumulationTransaction() {}

        public SmartFuelAccumulationRequest Request { get; set; }

        public SmartFuelAccumulationResponse Response { get; set; }
    }
}
