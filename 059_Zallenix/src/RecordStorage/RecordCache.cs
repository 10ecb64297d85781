/*
 * Caches one CodedValueReader per attribute index for a fixed check number and the current record
 * id. The stored string is fetched from the ObjectAttributeStore only the first time an index is
 * read. Because the same reader is handed back on later reads, its cursor position carries over
 * between callers.
 */
using System.Collections.Generic;

namespace RecordStorage
{
    class RecordCache
    {
        private int checkNumber;
        private Loyalty.AttributeStorage.ObjectAttributeStore storage;
        private List<CodedValues.CodedValueReader> records;
        private int recordId;
        /// <summary>
        /// Counts the padding slots too; reading index 3 first makes it 4 although only one record
        /// was fetched.
        /// </summary>
        public int GetLoadedCount() { return records.Count; }
        public int GetRecordId() { return recordId; }
        /// <summary>
        /// Changing the id here keeps readers that are already cached; Reset also clears them.
        /// </summary>
        public void SetRecordId(int value) { recordId = value; }

        public RecordCache(Loyalty.AttributeStorage.ObjectAttributeStore storage, int checkNumber)
        {
            if (storage == null)
                throw new System.ArgumentNullException("storage");

            this.storage = storage;
            this.checkNumber = checkNumber;
            records = new List<CodedValues.CodedValueReader>();
        }

        // acquire a query result, automatically extending the collection if needed.
        public CodedValues.CodedValueReader this[int index]
        {
            get
            {
                if(index < 0)
                    throw new System.ArgumentOutOfRangeException();

                while (index >= records.Count)
                {
                    records.Add(null);
                }

                if (records[index] == null)
                {
                    string data = storage.GetAttributeValue(checkNumber, GetRecordId(), index);                    
                    // A missing value becomes an empty reader, so IsSourceEmpty reports it instead
                    // of leaving a null reference.
                    records[index] = new CodedValues.CodedValueReader(data ?? string.Empty);
                }

                return records[index];
            }
        }

        /// <summary>
        /// Cached scanners are dropped so later reads fetch again with the new record id; the check
        /// number is kept.
        /// </summary>
        public void Reset(int recordId)
        {
            records.Clear();
            SetRecordId(recordId);
        }
    }
}
