namespace ObdaTia.Core
{
    /// <summary>Answers one request from the POS: the request text in, the response text out.</summary>
    public interface IMessageHandler
    {
        string ProcessMesssage(string xmlRequest);
    }
}
