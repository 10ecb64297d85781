namespace TelteBex
{
    /// <summary>Object and enum ids of the POS COM interface.</summary>
    public enum COMEnums
    {
        /// <summary>The check object class (540).</summary>
        INTERNAL_CHECKS = 540,
        /// <summary>The terminal's current check, under the terminal info object (722).</summary>
        AtgCheckID = 722,
        /// <summary>The terminal's current table, under the terminal info object (728).</summary>
        AtgTableID = 728,
        FENVIVIA_EMPLOYEE = 500, FENVIVIA_OPEN_TABLE = 501, FENVIVIA_INCOMING_TABLE = 504, FENVIVIA_FAST_TAB_TABLE = 505,
        SHIFT_BASE = 510, ENUM_TABLE_OPEN_CHECKS = 526, COM_ARCHECK_COMPS = 545, COM_ARCHECK_COMP_ENTRIES = 546,
        IMAGENUM_PROMO_ITEM_ID = 621, BOH_QUEUE = 640, DLT_RNGOFHELDORDERID = 641, DLT_ATGTAORDERQUEUERANGE = 642,
        clidTERMINAL = 720, ENUM_DEFAULT = 723, ENUM_TABLES = 728, INTERNAL_TABLES = 728,
        ATG_MAIN_SCREEN_MESSAGE_ENUM = 900, ATG_CLOCKIN_MESSAGE_ENUM = 901, ATG_GUESTCHECK_MESSAGE_ENUM = 902,
        ATG_BREAK_REMINDER_MESSAGE_ENUM = 903, ATG_WAIVE_BREAK_MESSAGE_ENUM = 904
    }
}
