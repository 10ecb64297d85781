using System;
using System.Collections.Generic;
using System.Globalization;
using App.DiscountStorage;
using App.AttributeStores;
using App.Serialization;
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.Client;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using CodedValues;
using CheckSnapshots;
using DiscountSerialization;
using Loyalty.AttributeStorage;
using LoyaltyDiscounts;
using RecordStorage;
using Storage;

namespace CheckSession
{
    /// <summary>
    /// Provides methods for storing session data on CHK objects.
    /// </summary>
    internal class CheckSessionStorage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckSessionStorage"/> class.
        /// </summary>
        public CheckSessionStorage(IAttributeStore alohaModel, int terminalNumber, ILogWriter logWriter)
        {
            if (alohaModel == null)
                throw new ArgumentNullException("alohaModel");
            if (logWriter == null)
                throw new ArgumentNullException("logWriter");

            // Discount records live in the same EMN8Session storage class as the session values
            // but under their own "emn8dsc" name, so clearing discounts leaves the session values
            // alone.
            _discountRecords = new ObjectAttributeStore(alohaModel, StorageClassId.EMN8Session, "emn8dsc");
            _alohaModel = alohaModel;
            _logWriter = logWriter;
            _terminalNumber = terminalNumber;
        }

        /// <summary>
        /// Applies discounts to CHK.
        /// </summary>
        /// <param name="check">Check model.</param>
        /// <param name="removed">A list of discounts that should be removed.</param>
        /// <param name="discounts">A list of discounts that should be applied to CHK.</param>
        /// <returns></returns>
        public bool SyncDiscounts(int check, IList<DiscountSession> removed, IList<DiscountSession> discounts)
        {
            // A new serializer is created per call because the serializer reuses one buffer
            // between Serialize calls.
            DiscountSerializer serializer = new DiscountSerializer();
            return _discountRecords.UpdateEntries<DiscountSession>(check, removed, discounts, serializer);
        }

        /// <summary>
        /// Loads CHK discounts.
        /// </summary>
        /// <param name="check">Check model.</param>
        /// <param name="snapshot">Check snapshot.</param>
        /// <param name="discountList">Discount list.</param>
        public void MergeDiscounts(int check, CheckSnapshot snapshot, List<DiscountSession> discountList)
        {
            // Each matched id is removed from this map, so the ids left after the loop are
            // discounts stored on the check that the caller's list does not hold.
            var storedList = new Dictionary<int, bool>();
            foreach (int discountId in _discountRecords.GetSetBitIndexes(check))
                storedList[discountId] = true;

            var cache = new RecordCache(_discountRecords, check);
            for (int index = 0; index < discountList.Count; index++)
            {
                // Deserialize discount object
                int discountId = discountList[index].GetId();
                // The list keeps its positions. An entry with no stored record becomes null rather
                // than being removed, so callers must expect null entries.
                if (storedList.Remove(discountId))
                {
                    // Each load is preceded by Reset with that discount's id, both here and for
                    // the discounts added below.
                    cache.Reset(discountId);
                    DeserializeDiscount(discountList[index], true, snapshot, cache);
                    continue;
                }
                discountList[index] = null;
            }
            // These ids are appended after the existing entries. The map is not changed while its
            // keys are enumerated.
            foreach (int discountId in storedList.Keys)
            {
                cache.Reset(discountId);
                var discount = new DiscountSession();
                DeserializeDiscount(discount, false, snapshot, cache);
                // The id is set after loading, so it is present even when loading threw and was
                // only logged.
                discount.SetId(discountId);
                discountList.Add(discount);
            }
        }

        /// <summary>
        /// Erases all discounts stored on CHK.
        /// </summary>
        /// <param name="check">Check model.</param>
        public void ClearDiscounts(int check)
        {
            _discountRecords.ClearAttributes(check);
        }

        #region ObjectAttributeObject access

        /// <summary>
        /// Stores the given value on CHK as an attribute.
        /// </summary>
        /// <typeparam name="T">Type of value being stored.</typeparam>
        /// <param name="check">Check model.</param>
        /// <param name="value">Value to store.</param>
        /// <param name="key">Key that represents this value on CHK.</param>
        public void StoreValue<T>(int check, T value, CheckSessionValue key)
        {
            _logWriter.WriteFunctionStart(2, "CheckSessionStorage.StoreValue"
                , new object[] {check, value, key});

            /* If data not supported, ignore silently */
            if (!_alohaModel.IsEnabled)
                return;
            
            string attributeName = GetAttributeName(key);
            // Invariant culture matches the ChangeType call in LoadValue, so a value such as 1.5
            // reads back the same on any locale.
            string converted = Convert.ToString(value, CultureInfo.InvariantCulture);
            _alohaModel.SetObjectAttribute(StorageClassId.EMN8Session,
                                               check, attributeName, converted);

            _logWriter.WriteFunctionEnd(2, "CheckSessionStorage.StoreValue");
        }

        /// <summary>
        /// Stores the value on CHK if it has changed.
        /// </summary>
        /// <remarks>After storing, the changed state of the value is reset.</remarks>
        public bool TryFlush<T>(int check, ref TrackedValue<T> storable, CheckSessionValue key)
        {
            if (!storable.IsChanged())
                return false;

            // If StoreValue throws, the changed flag stays set and the next flush tries again.
            StoreValue(check, storable.GetValue(), key);
            storable.ResetChanged();
            return true;
        }
        /// <summary>
        /// Reloads the value from CHK, keeping the current value as default.
        /// </summary>
        public void RefreshValue<T>(int check, ref TrackedValue<T> storable, CheckSessionValue key)
        {
            // A missing attribute keeps the current value. Resetting the flag afterwards stops the
            // loaded value from being written back on the next flush.
            storable.SetValue(LoadValue(check, key, storable.GetValue()));
            storable.ResetChanged();
        }

        /// <summary>
        /// Retrieves the value from CHK as an attribute.
        /// </summary>
        /// <typeparam name="T">Type of value being stored.</typeparam>
        /// <param name="check">Check model.</param>
        /// <param name="key">Key that represents this value on CHK.</param>
        /// <param name="defaultValue">Default value.</param>
        public T LoadValue<T>(int check, CheckSessionValue key, T defaultValue)
        {
            // If data not supported, ignore silently.
            // Return default value.
            if (!_alohaModel.IsEnabled)
                return defaultValue;

            string attributeName = GetAttributeName(key);

            // If non-defined, return default value ignoring silently.
            string converted = _alohaModel.GetObjectAttribute
                (
                    StorageClassId.EMN8Session,
                    check,
                    attributeName
                );
            // An empty attribute counts as unset. Storing an empty string, as the Clear methods
            // do, therefore acts as a delete, and a genuinely empty value cannot be told apart
            // from no value.
            if (string.IsNullOrEmpty(converted))
                return defaultValue;

            // This throws when the stored text does not convert to T. Nothing here catches it. T
            // must be a type Convert.ChangeType accepts, which excludes Nullable<T>.
            object value = Convert.ChangeType(converted, typeof(T), CultureInfo.InvariantCulture);
            return (T)value;
        }

        /// <summary>
        /// Retrieves the check attributes relevant to EMN.
        /// </summary>
        /// <param name="check">Check model.</param>
        /// <returns>The attribute object describing the check loyalty state.</returns>
        public ObjectAttributeObject BuildAttributeObject(int check)
        {
            var result = new ObjectAttributeObject();
            result.Id = check;
            result.Elements = new List<ObjectAttributeElement>();

            // Session values are added before the discount records, so they come first in
            // Elements.
            this.ExportValues(check, result);
            _discountRecords.CollectAttributes(check, result.Elements);
            
            return result;
        }

        /// <summary>
        /// Reads the values stored and writes them as string into holder.
        /// </summary>
        /// <param name="check">Check middle ID.</param>
        /// <param name="holder">The holder.</param>
        private void ExportValues(int check, ObjectAttributeObject holder)
        {
            // Every member of CheckSessionValue is exported. A member without a case in
            // GetAttributeName throws NotSupportedException here.
            foreach (CheckSessionValue key in Enum.GetValues(typeof(CheckSessionValue)))
            {
                string converted = LoadValue<string>(check, key, string.Empty);
                if (!string.IsNullOrEmpty(converted))
                {
                    holder.Elements.Add(new ObjectAttributeElement(GetAttributeName(key), converted));
                }
            }
        }

        /// <summary>
        /// These names are the keys already stored on open checks. Renaming one leaves values
        /// stored under the old name unreadable.
        /// </summary>
        private static string GetAttributeName(CheckSessionValue value)
        {
            switch (value)
            {
                case CheckSessionValue.OrderId:
                    return "emn8oid";
                case CheckSessionValue.OrderReference:
                    return "emn8oref";
                case CheckSessionValue.PosPaymentId:
                    return "emn8payid";
                case CheckSessionValue.MemberAccount:
                    return "emn8acc0a";
                case CheckSessionValue.MemberInfo:
                    return "emn8acc";
                case CheckSessionValue.StorageStamp:
                    return "emn8sstamp";
                case CheckSessionValue.DoNotSubmitFlag:
                    return "emn8dontSO";
                case CheckSessionValue.MobileMemberAccountBackup:
                    return "emn8accBCK";

                default:
                    throw new NotSupportedException(value.ToString());
            }
        }
        #endregion

        #region Internal storage

        /// <summary>
        /// Writes the member identification into the builder.
        /// </summary>
        /// <param name="builder">Builder receiving the member identification.</param>
        /// <param name="member">Member session.</param>
        private void WriteMemberKey(CodedValueWriter builder, IMemberSession member)
        {
            // Format: one hex length digit, a short code of up to 15 characters, one kind letter,
            // then the member id unprefixed. For example short code "AB12", a phone number and id
            // "5551234" give "4AB12P5551234". The id has no length, so it must stay last.
            builder.AppendLengthPrefixed(member.ShortCode).AppendMemberNumberKind(member.MemberIdType).AppendString(member.MemberId);
        }

        /// <summary>
        /// Stores member access information in session.
        /// </summary>
        /// <param name="check">Check ID.</param>
        /// <param name="member">Member session.</param>
        public void StoreMemberAccount(int check, IMemberSession member)
        {
            var persist = new CodedValueWriterList();
            persist.ResizeTo(1);
            // This builds the same text as IsMemberChanged, which compares against it character
            // for character.
            WriteMemberKey(persist[0], member);
            var stringedForm = persist[0].ToString();
            this.StoreValue(check, stringedForm, CheckSessionValue.MemberAccount);
        }

        public string LoadMemberNumber(int check, out MemberNumberKind memberNumberKind)
        {
            // ShortCode is reported whenever nothing is stored, and null is returned.
            memberNumberKind = MemberNumberKind.ShortCode;

            string stored = this.LoadValue(check, CheckSessionValue.MemberAccount, string.Empty);
            if (string.IsNullOrEmpty(stored))
                return null;

            var reader = new CodedValueReader(stored);
            // The reads follow the order written by WriteMemberKey.
            reader.ReadString(); // Short code, not used here.
            memberNumberKind = reader.ReadMemberNumberKind();
            return reader.ReadRemainder();
        }

        /// <summary>
        /// Checks whether new member session comes from different source.
        /// </summary>
        /// <param name="check">Check ID.</param>
        /// <param name="member">Member session.</param>
        /// <returns>true = member session comes from different source.</returns>
        public bool IsMemberChanged(int check, IMemberSession member)
        {
            string stored = this.LoadValue(check, CheckSessionValue.MemberAccount, string.Empty);
            CodedValueWriter persist = new CodedValueWriter();
            WriteMemberKey(persist, member);
            string current = persist.ToString();
            // With no member stored, "stored" is empty while "current" always has at least a
            // length digit and a kind letter, so the result is true.
            return current != stored;
        }

        /// <summary>
        /// Clears the member access information stored in session.
        /// </summary>
        /// <param name="check">Check ID.</param>
        public void ClearMemberAccount(int check)
        {
            // An empty value is treated as absent by LoadValue and is skipped by ExportValues.
            this.StoreValue(check, string.Empty, CheckSessionValue.MemberAccount);
        }

        /// <summary>
        /// Updates storage stamp by instance ID and system time.
        /// </summary>
        /// <returns>The new storage stamp.</returns>
        public string CreateStorageStamp(int check)
        {
            // Whole seconds since the Unix epoch in UTC. Convert.ToUInt32 rounds, and it throws
            // OverflowException once the count leaves the uint range.
            uint ticks = Convert.ToUInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
            // For example terminal 5, check 300 and 4096 seconds give "00000005:0000012C:00001000".
            // A negative id prints as its two's-complement bits.
            string stamp = string.Format("{0:X8}:{1:X8}:{2:X8}", _terminalNumber, check, ticks);
            this.StoreValue(check, stamp, CheckSessionValue.StorageStamp);
            return stamp;
        }

        public bool UpdateStorageStamp(int check, ref String relativeStamp)
        {
            string stored = this.LoadValue(check, CheckSessionValue.StorageStamp, string.Empty);
            // Null counts as empty, so null with no stored stamp reports no change. The caller's
            // stamp is always replaced with the stored one.
            bool hasChanged = (relativeStamp ?? string.Empty) != stored;
            relativeStamp = stored;
            return hasChanged;
        }

        /// <summary>
        /// Closes the check and prevents it from further submission.
        /// </summary>
        /// <param name="check">Check ID.</param>
        public void MarkDoNotSubmit(int check)
        {
            // Only emptiness is ever tested, so the exact text does not matter.
            this.StoreValue(check, "DON'T SUBMIT", CheckSessionValue.DoNotSubmitFlag);
        }

        /// <summary>
        /// Allows off-line submission.
        /// </summary>
        /// <param name="check">Check ID.</param>
        /// <returns>True if submission is allowed.</returns>
        public bool ClearDoNotSubmit(int check)
        {
            // The flag is read before it is cleared. The result is true only when no flag was
            // present. Clearing a set flag returns false.
            string stored = this.LoadValue(check, CheckSessionValue.DoNotSubmitFlag, string.Empty);
            this.StoreValue(check, string.Empty, CheckSessionValue.DoNotSubmitFlag);
            return string.IsNullOrEmpty(stored);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Attempts to load the discount from the data stored on CHK.
        /// </summary>
        /// <param name="discount">Discount object.</param>
        /// <param name="stored">Whether the discount already existed in the list.</param>
        /// <param name="snapshot">Check snapshot.</param>
        /// <param name="cache">Cache of the stored records.</param>
        private void DeserializeDiscount(IDiscountStore discount, bool stored, CheckSnapshot snapshot, RecordCache cache)
        {
            try
            {
                // Failures are logged and swallowed. The discount is left as far as loading got,
                // and merging continues with the next one.
                discount.LoadDiscount(stored, snapshot, cache);
            }
            catch (Exception x)
            {
                _logWriter.WriteException("DeserializeDiscount", x, "DeserializeDiscount", 236);
            }
        }

        #endregion

        private readonly IAttributeStore _alohaModel;
        private readonly int _terminalNumber;
        private readonly ILogWriter _logWriter;
        private readonly ObjectAttributeStore _discountRecords;
    }
}

namespace DiscountSerialization
{
    /// <summary>
    /// Serializes and deserializes discounts which are stored on CHK.
    /// </summary>
    internal class DiscountSerializer : ISerializer<DiscountSession>
    {
        /// <summary>
        /// Serializes a string out of discount object.
        /// </summary>
        /// <returns>SPI string containing discount parameters.</returns>
        public string[] Serialize(DiscountSession discount)
        {
            IDiscountStore store = discount;
            // The buffer is shared across calls, so it must be emptied before each discount.
            _buffer.Reset();
            store.Serialize(true, _buffer);
            return _buffer.ToStringArray();
        }

        /// <summary>
        /// Marks discount as stored.
        /// </summary>
        public void MarkStored(DiscountSession discount, int id)
        {
            // MergeDiscounts later matches stored records to list entries by this id.
            discount.SetId(id);
        }

        private readonly CodedValueWriterList _buffer = new CodedValueWriterList();
    }
}
