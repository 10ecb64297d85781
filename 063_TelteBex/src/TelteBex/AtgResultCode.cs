namespace TelteBex
{
    /// <summary>The answer of a POS helper call that has no COM error code of its own.</summary>
    public enum AtgResultCode
    {
        Success = 0,
        ErrorFail = 1
    }
}
