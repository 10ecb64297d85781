/*
 * Declares a contract for saving named values of several scalar types, long strings and item
 * batches, and for reading them back by the same keys, with an enum tagging each item's type.
 */
using System;

namespace AtgConnect
{
    // Used to set the type of data to save
    [Serializable]
    public enum TransDataItemType
    {
        /// <summary>
        /// None is zero, so an enum field left at its default value means no type.
        /// </summary>
        None = 0,
        Int,
        String,
        LongString,
        Bool,
        Double,
        DateTime,
        // The same types under the names the restore code uses.
        StringValue = String,
        AtgInt = Int,
        AtgString = String,
        AtgLongString = LongString,
        AtgBool = Bool,
        AtgDouble = Double,
        AtgDateTime = DateTime
    };

    public interface ISaveTransData
    {

        AtgResult SaveTrans(string key, int value);
        AtgResult SaveTrans(string key, bool value);
        AtgResult SaveTrans(string key, string value);
        AtgResult SaveTrans(string key, double value);

        AtgResult SaveTrans(string key, DateTime? value);

        AtgResult SaveLongString(string keyBase, string value);

        AtgResult SaveTransItems(TransDataItem[] items);

        AtgResult RestoreTrans(string key, out int value);
        AtgResult RestoreTrans(string key, out bool value);
        AtgResult RestoreTrans(string key, out string value);
        AtgResult RestoreTrans(string key, out double value);

        AtgResult RestoreTrans(string key, out DateTime? value);

        AtgResult RestoreLongString(string keyBase, out string value);

        AtgResult RestoreTransItems(ref TransDataItem[] items);
    }
}
