/*
 * Defines the numeric data type codes used by property-bag definitions, converts between those
 * codes and their text names, and holds the value limits for each type.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    public class PropertyBagDataTypes
    {
        /// <summary>
        /// Each name's position in this list is its C_FMT_ code, so the names and the constants
        /// must stay in the same order; adding a type means changing both.
        /// </summary>
        private const string sm_RawTypeNames = "BOOL,TEXT,TIME,TIMEEX,CHAR,UINT,UBYTE,ULONG,FLOAT,PERCENT,DOUBLE,DATE,BAG,ARRAY";
        private const int sm_RawTypeCount = 14;

        public const int C_FMT_UNKNOWN = -1;
        public const int C_FMT_BOOL    = 0;
        public const int C_FMT_TEXT    = 1;
        public const int C_FMT_TIME    = 2;
        public const int C_FMT_TIMEEX  = 3;
        public const int C_FMT_CHAR    = 4;
        public const int C_FMT_UINT    = 5;
        public const int C_FMT_UBYTE   = 6;
        public const int C_FMT_ULONG   = 7;
        public const int C_FMT_FLOAT   = 8;
        public const int C_FMT_PERCENT = 9;
        public const int C_FMT_DOUBLE  = 10;
        public const int C_FMT_DATE    = 11;
        public const int C_FMT_BAG     = 12;
        public const int C_FMT_ARRAY   = 13;

        public const Int64 CHAR_MIN    = 0L;
        public const Int64 CHAR_MAX    = 255L;
        public const int UBYTE_MIN     = 0;
        public const int UBYTE_MAX     = 255;
        public const Int64 UINT_MIN    = 0L;
        public const Int64 UINT_MAX    = 4294967295L;
        public const Int64 ULONG_MIN   = 0L;
        public const Int64 ULONG_MAX = 9223372036854775807L;

        public const double DOUBLE_MIN = -1.7976931348623157E+308d;
        public const double DOUBLE_MAX =  1.7976931348623157E+308d;
        public const Single FLOAT_MIN =  -3.4028235E+38f;
        public const Single FLOAT_MAX =   3.4028235E+38f;
        public const double PERCENT_MIN = 0d;
        public const double PERCENT_MAX = 1.0d;

        /// <summary>
        /// Split once when the class is first used, giving one array element per name, 14 here.
        /// </summary>
        private static string[] sm_DataTypeNames = sm_RawTypeNames.Split(",".ToCharArray());

        public static int dataTypeFromString(string s)
        {
            for (int i = 0; i < sm_DataTypeNames.Length; i++)
            {
                // The comparison ignores case, so "bag" and "Bag" both return 12; a name not in
                // the list, or null, falls through to C_FMT_UNKNOWN.
                if (String.Compare(s, sm_DataTypeNames[i], true) == 0) return i;
            }
            return C_FMT_UNKNOWN;
        }

        public static string dataTypeToString(int dataType)
        {
            // There is no range check, so C_FMT_UNKNOWN (-1) or any code above 13 throws
            // IndexOutOfRangeException.
            return sm_DataTypeNames[dataType];
        }
    }
}
