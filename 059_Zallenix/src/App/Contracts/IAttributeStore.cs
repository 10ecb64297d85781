/*
 * Reads and writes string attributes of a check, keyed by storage class and key. The setter
 * returns whether the write succeeded.
 */
using System;
using TelteBex;
using AtgConnect;
using App.Connection;
using Zallenix.Loyalty.JALLAREL;

namespace App.AttributeStores
{
    internal interface IAttributeStore
    {
        string GetObjectAttribute(StorageClassId storageClassId, int checkNumber, string key);
        bool IsEnabled { get; }
        bool SetObjectAttribute(StorageClassId storageClassId, int checkNumber, string key, string value);
    }
}
