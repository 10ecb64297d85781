namespace DaltaDex
{
    /// <summary>
    /// The loyalty operation a result answers. Unknown is what a result carries when the caller
    /// names none; NONE, REPORT, CLOSE_CARD and DELETE are the FOH side's spellings of the same
    /// operations.
    /// </summary>
    [System.Serializable]
    public enum TransactionType
    {
        Unknown = 0,
        None = 1,
        LOOKUP = 2,
        LOYALTY_STATUS = 3,
        Report = 4,
        Close = 5,
        Delete = 6,
        NONE = None, REPORT = Report, CLOSE_CARD = Close, DELETE = Delete
    }

    /// <summary>
    /// Where a check's loyalty session stands: a member assigned, the check processed, closed or
    /// voided. Unknown is the answer for a check without a session.
    /// </summary>
    [System.Serializable]
    public enum TransactionState
    {
        Unknown = 0,
        Assign = 1,
        Process = 2,
        Close = 3,
        Void = 4
    }

    /// <summary>
    /// The state of a check's loyalty transaction as the transaction map keeps it.
    /// </summary>
    [System.Serializable]
    public enum TransactionStatus
    {
        STATUS_NOT_PROCESSED = 0,
        Success = 1,
        Rejected = 2,
        AssignCallbackSuccess = 3,
        StartCheckCallbackSuccess = 4,
        StartCheckCallbackFailed = 5,
        OfflineCheck = 6,
        OpenVoid = 7,
        DeleteCard = 8,
        DeleteLoyaltyMember = 9,
        STATUS_APPROVED = Success
    }

    /// <summary>
    /// What a member lookup searches by.
    /// </summary>
    [System.Serializable]
    public enum memberLookupType
    {
        general = 0,
        name = 1,
        phone = 2,
        email = 3,
        // The loyalty client's spellings of the same four, and the integration lookups by part of a name or by custom criteria.
        Account = general, Name = name, Phone = phone, Email = email,
        memberLookupCardNumber = general, memberLookupName = name, memberLookupPhone = phone, memberLookupEmail = email,
        MEMBER_FULLNAME = name, MEMBER_PHONE = phone, MEMBER_EMAIL = email, MEMBER_FIRST = 4, MEMBER_LAST = 5, MEMBER_CUSTOM = 6
    }
}
