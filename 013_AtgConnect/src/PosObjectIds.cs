namespace AtgConnect
{
    // Ids and field names of the POS depot objects that the loaders and Ops classes read. The numbers are
    // those that the POS front-of-house serves its objects under.

    /// <summary>Depot enum numbers of the configuration objects.</summary>
    internal enum ObjectId
    {
        COMP = 5,
        ITEM_CAT = 11,
        ITEM = 12,
        MENU = 26,
        HOUSE_ACCOUNT = 95,
        MAPBUTTON = 110,
        EMPLOYEE = 500
    }

    /// <summary>Object classes that carry object attributes.</summary>
    internal enum ObjectClassEnum
    {
        check = 540
    }

    /// <summary>Depot types that FindObjectFromId looks up.</summary>
    internal static class FenviviaDataType
    {
        public const int Check = 540;
    }

    internal static class LogOn
    {
        /// <summary>Depot enum numbers of the objects read at log-on.</summary>
        internal enum ObjType : short
        {
            promoType = 21,
            modifierType = 36,
            panelType = 111,
            periodType = 41,
            packagePromoType = 22
        }
    }

    /// <summary>Child enums of a table object.</summary>
    internal static class FenviviaTable
    {
        public const int EMPLOYEES_TO = 527;
        public const int EMPLOYEES_FROM = 528;
    }

    /// <summary>Child enums of an employee object.</summary>
    internal static class FenviviaEmployee
    {
        public const int OPEN_TABLES = 501;
        public const int TRANSFERS_FROM = 502;
    }

    /// <summary>Field names of the live employee and table objects.</summary>
    internal static class FenviviaObjectStrings
    {
        public const string Id = "ID";
        public const string CheckedOut = "CHECKEDOUT";
        public const string ClockedIn = "CLOCKEDIN";
        public const string InOutTime = "INOUTTIME";
        public const string LockTerm = "LOCKTERM";
        public const string LockTime = "LOCKTIME";
        public const string Locked = "LOCKED";
        public const string LoggedIn = "LOGGEDIN";
        public const string LoginTerminal = "LOGINTERMINAL";
        public const string NumShifts = "NUMSHIFTS";
        public const string OnBreak = "ONBREAK";
        public const string OnDelivery = "ONDELIVERY";
        public const string TotalChecks = "TOTALCHECKS";
        public const string TotalGuests = "TOTALGUESTS";
        public const string TotalInterValSeconds = "TOTALINTERVALSECONDS";
        public const string TotalOpenSeconds = "TOTALOPENSECONDS";
        public const string TotalSales = "TOTALSALES";
    }

    /// <summary>Debout level of the catalogue loaders' per-object lines.</summary>
    internal static class BrickDebugLevel
    {
        public const int Medium = 3;
    }

    /// <summary>Debout level of the REST calls that fetch user messages.</summary>
    internal static class BshMessage
    {
        public const int Important = 2;
    }

    /// <summary>The lock that serializes COM calls into the POS from threads other than the main one.</summary>
    internal static class Iface
    {
        public static readonly object LockObject = new object();
    }
}
