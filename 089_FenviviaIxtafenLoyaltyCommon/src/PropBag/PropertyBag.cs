/*
 * Fixes the read access every concrete bag must give: a value by name, untyped or typed, and the
 * list of its keys. The DT_* names are what callers use, while the stream itself only ever sees
 * the byte each one maps to.
 */
using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// A property bag and its data type codes. The codes are the type bytes of the binary stream
    /// and follow the order of PropertyBagDataTypes.C_FMT_*.
    /// </summary>
    public abstract class PropertyBag : ReadOnlyPropertyBag
    {
        public const int DT_BOOL = PropertyBagDataTypes.C_FMT_BOOL;
        public const int DT_STRING = PropertyBagDataTypes.C_FMT_TEXT;
        public const int DT_TIME_OF_DAY = PropertyBagDataTypes.C_FMT_TIME;
        public const int DT_TIME_EX = PropertyBagDataTypes.C_FMT_TIMEEX;
        public const int DT_CHAR = PropertyBagDataTypes.C_FMT_CHAR;
        public const int DT_UINT = PropertyBagDataTypes.C_FMT_UINT;
        public const int DT_BYTE = PropertyBagDataTypes.C_FMT_UBYTE;
        public const int DT_LONG = PropertyBagDataTypes.C_FMT_ULONG;
        public const int DT_FLOAT = PropertyBagDataTypes.C_FMT_FLOAT;
        /// <summary>
        /// DT_CURRENCY takes its byte from C_FMT_PERCENT, so look the code up by its constant, not
        /// by the likeness of the names.
        /// </summary>
        public const int DT_CURRENCY = PropertyBagDataTypes.C_FMT_PERCENT;
        public const int DT_DOUBLE = PropertyBagDataTypes.C_FMT_DOUBLE;
        public const int DT_DATE = PropertyBagDataTypes.C_FMT_DATE;
        public const int DT_PROPERTY_BAG = PropertyBagDataTypes.C_FMT_BAG;
        public const int DT_ARRAY = PropertyBagDataTypes.C_FMT_ARRAY;

        public abstract Object getProperty(String name);
        public abstract T getProperty<T>(String name);
        /// <summary>
        /// This returns a List of the keys, and PropertyBagExtensions.ContainsEntry searches it
        /// with Contains.
        /// </summary>
        public abstract List<String> getPropertyKeyIterator();
    }
}
