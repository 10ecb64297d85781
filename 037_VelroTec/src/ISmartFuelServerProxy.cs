/*
 * Defines the server connection used to ping, connect, close and send accumulation requests.
 */
namespace VelroTec
{
    public interface ISmartFuelServerProxy
    {
        bool Ping();

        bool Connect();

        bool CloseConnection();

        SmartFuelAccumulationResponse HandleRequest(SmartFuelAccumulationRequest request);
    }
}
