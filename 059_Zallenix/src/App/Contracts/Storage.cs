namespace App.Identity
{
    /// <summary>
    /// An item stored under a slot id; -1 until it has one.
    /// </summary>
    internal interface IIdentifiable
    {
        int GetId();
        void SetId(int id);
    }
}

namespace App.Serialization
{
    /// <summary>
    /// Turns an item into the attribute values it is stored as.
    /// </summary>
    internal interface ISerializer<T>
    {
        string[] Serialize(T item);
    }
}

namespace App.DiscountStorage
{
    internal interface IDiscountStore
    {
        void Serialize(bool needsEntryId, CodedValues.CodedValueWriterList data);
        void LoadDiscount(bool needsEntryId, CheckSnapshots.CheckSnapshot data, RecordStorage.RecordCache results);
    }
}

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    internal interface ILoyaltyOfflineProcessor
    {
        TResult SendRequestPayload<TResult>(EMN8Request payload, int employeeId, IMemberSession session) where TResult : EMN8Result, new();
    }
}
