/// <summary>
/// The two results of a COM call that answers with text and a return code, carried out of a retried
/// delegate together.
/// </summary>
internal class ComResponse<TResponse, TResult>
{
    public ComResponse(TResponse xmlResponse, TResult result)
    {
        XmlResponse = xmlResponse;
        Result = result;
    }

    public TResponse XmlResponse { get; private set; }

    public TResult Result { get; private set; }
}
