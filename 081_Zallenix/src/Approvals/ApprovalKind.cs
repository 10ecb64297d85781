namespace Approvals
{
    /// <summary>
    /// What a manager approval is asked for; Min and Max set the access level the dialog requires.
    /// </summary>
    internal enum ApprovalKind
    {
        Min,
        REDEEM,
        VOID,
        Max
    }
}
