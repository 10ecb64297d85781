/*
 * Keeps a list of CodedValueWriter slots whose usable range is set by ResizeTo. A slot's writer is
 * created only when the indexer first reads that slot. ToStringArray turns the created writers
 * into strings and leaves null for slots that were never touched.
 */
using System;
using System.Collections.Generic;

namespace CodedValues
{
    class CodedValueWriterList
    {
        private List<CodedValueWriter> items;
        private int size;
        
        public int GetSize() { return size;}
        private void SetSize(int value) { size = value; }

        public CodedValueWriterList()
        {
            items = new List<CodedValueWriter>(8);
        }

        // acquire an item, automatically extending the collection if needed.
        public CodedValueWriter this[int index]
        {
            get
            {
                // Size starts at 0, so every index throws until ResizeTo sets a bound; e.g. after
                // ResizeTo(3), reading index 2 pads items to three slots and creates one writer.
                if(index >= this.GetSize() || index < 0)
                    throw new ArgumentOutOfRangeException();

                while (index >= items.Count)
                {
                    items.Add(null);
                }

                if(items[index] == null)
                    items[index] = new CodedValueWriter();

                return items[index];
            }
        }

        public bool HasItem(int index)
        {
            return index < items.Count && items[index] != null;
        }

        public void Reset()
        {
            items.Clear();
            SetSize(0);
        }

        public void ResizeTo(int value)
        {
            SetSize(value);
        }

        /// <summary>
        /// Returns null when no writer has been created; the array length follows the slots in
        /// items, not GetSize.
        /// </summary>
        public string[] ToStringArray()
        {
            if(items != null && !(items.TrueForAll(a => a == null)))
            {
                string[] result = new string[items.Count];

                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] != null)
                        result[i] = items[i].ToString();
                }

                return result;
            }
            return null;            
        }
    }
}
