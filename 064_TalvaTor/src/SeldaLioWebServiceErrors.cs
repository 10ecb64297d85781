namespace TalvaTor
{
    /// <summary>
    /// ErrorID values of a transaction_complete reply: 0 is success (as the server sends it);
    /// kException marks a reply built locally because the call threw.
    /// </summary>
    public enum SeldaLioWebServiceErrors
    {
        kException = -1
    }
}
