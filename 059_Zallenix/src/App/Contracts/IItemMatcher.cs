using System;
using TelteBex;
using AtgConnect;
using App.Connection;
using Zallenix.Loyalty.JALLAREL;

namespace App.ItemMatching
{
    internal interface IItemMatcher
    {
        string GetObjectAttribute(StorageClassId storageClassId, int checkNumber, string key);
        bool IsEnabled { get; }
        bool IsMatch(StorageClassId storageClassId, int checkNumber, string key, string value);
    }
}
