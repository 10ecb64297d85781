namespace SybeDorCommon
{
    /// <summary>
    /// A plug-in's check of its settings; the host runs CheckConfig at start and logs
    /// GetErrorMessage when it fails.
    /// </summary>
    public interface SybeDorConfigValidate
    {
        bool CheckConfig();
        string GetErrorMessage();
    }
}
