namespace AtgConnect.Helpers
{
    /// <summary>
    /// The POS modifier codes, by their number on the POS. The modifier code loader adds a built-in
    /// entry for each of them.
    /// </summary>
    internal enum ModCodes
    {
        NONE = 0,
        WITH = 1,
        NO = 2,
        EXTRA = 3,
        SIDE = 4,
        MESSAGE = 5,
        SUBSTITUTE = 6,
        FOR = 7,
        DELETED = 8,
        SUB_EXTRA = 9,
        SUB_SIDE = 10,
        INACTIVE = 11,
        PARENT_DELETED = 12,
        CANCELED = 13,
        LIGHT = 14,
        HEAVY = 15,
        ONLY = 16,
        HALF = 17,
        QUARTER = 18,
        ADD = 19,
        INCLUDED = 20
    }
}
