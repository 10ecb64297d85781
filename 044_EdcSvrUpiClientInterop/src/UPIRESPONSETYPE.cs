namespace EdcSvr.UpiClient.Interop
{
    /// <summary>
    /// Two values, S_SYNC as 0 and S_ASYNC as 1, assigned implicitly.
    /// </summary>
    public enum UPIRESPONSETYPE
    {
        S_SYNC,
        S_ASYNC
    }
}
