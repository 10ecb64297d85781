namespace CheckItems
{
    using System.Collections.Generic;

    /// <summary>
    /// Gathers integer ids into a list; the limit is stored but never enforced by Add.
    /// </summary>
    internal class IdCollector
    {
        private int limit;
        private IList<int> items;

        public int Limit()
        {
            return this.limit;
        }

        private void SetLimit(int value)
        {
            this.limit = value;
        }

        /// <summary>
        /// Returns the live list, so callers can change it directly.
        /// </summary>
        public IList<int> Items()
        {
            return this.items;
        }

        private void SetItems(IList<int> value)
        {
            this.items = value;
        }
        
        public IdCollector(int limit)
        {
            this.SetLimit(limit);
            this.SetItems(new List<int>());
        }

        public void Add(int id)
        {
            this.Items().Add(id);
        }

        /// <summary>
        /// Each converted id goes through Add, so a range with repeats keeps the duplicates.
        /// </summary>
        public void AddConverted<T>(IEnumerable<T> range, System.Converter<T, int> converter)
        {
            foreach (var item in range)
            {
                this.Add(converter.Invoke(item));
            }
        }
    }
}
