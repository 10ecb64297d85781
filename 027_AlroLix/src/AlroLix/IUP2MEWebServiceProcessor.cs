namespace AlroLix
{
    /// <summary>
    /// The back-office MELLALIN processor, published over remoting as
    /// MELLALINCommonConstants.RemotingObjectUri: sends a wrapped request to the PosServices web service.
    /// </summary>
    public interface IUP2MEWebServiceProcessor : SybeDorCommon.SybeDorServiceBase
    {
        WebServiceResponse ExecuteRequest(WebServiceRequestWrapper requestWrapper);
    }
}
