using System.ServiceModel;

namespace PayPalSetup
{
    /// <summary>
    /// Pipe contract (net.pipe://localhost/ReceiveToken) over which the /setup handler passes on the
    /// sign-in code and the URL it came with.
    /// </summary>
    [ServiceContract]
    public interface ITokenReceiver
    {
        [OperationContract]
        void ReceiveToken(string code, string uri);
    }
}
