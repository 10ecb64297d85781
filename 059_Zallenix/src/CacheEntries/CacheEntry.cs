/*
 * Holds one cached string value with an integer id and a storage id, and tracks whether the value
 * has changed since the dirty flag was last cleared. Callers change the value through WriteValue,
 * test IsDirty, and call ClearDirty once the change has been handled.
 */
namespace CacheEntries
{
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    [DebuggerDisplay("Id={Id}, Reference={Reference}, StorageId={StorageId}")]
    internal class CacheEntry
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearDirty()
        {
            isDirty = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CacheEntry(int id, string reference)
        {
            Id = id;
            // StorageId starts at -1 until a caller assigns one.
            StorageId = -1;
            WriteValue(reference);
            // Set unconditionally because WriteValue flags a change only when the value differs
            // from the field, which starts null, so a null reference would otherwise leave a new
            // entry clean.
            isDirty = true;
        }

        private bool isDirty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadValue()
        {
            return reference;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteValue(string value)
        {
            // String != compares contents, so writing an equal string leaves both the flag and the
            // stored reference unchanged.
            if (reference != value)
            {
                isDirty = true;
                reference = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDirty()
        {
            return isDirty;
        }

        /// <summary>
        /// The reference
        /// </summary>
        private string
            reference;

        /// <summary>
        /// The identifier
        /// </summary>
        public int Id;

        /// <summary>
        /// The storage identifier
        /// </summary>
        public int StorageId;
    }
}
