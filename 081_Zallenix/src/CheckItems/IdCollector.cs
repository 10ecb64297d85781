/*
 * Collects integer promotion ids for a single check into a list that grows as ids are added.
 */
namespace CheckItems
{
    using System.Collections.Generic;

    /// <summary>
    /// Gathers the promotion ids of one check into a list.
    /// </summary>
    internal class IdCollector
    {
        private int checkId;
        /// <summary>
        /// Created empty in the constructor and never replaced afterward. PromotionIds hands out
        /// this same list, so any change a caller makes to it is visible here.
        /// </summary>
        private IList<int> items;

        public int CheckId()
        {
            return this.checkId;
        }

        private void SetCheckId(int value)
        {
            this.checkId = value;
        }

        public IList<int> PromotionIds()
        {
            return this.items;
        }

        private void SetItems(IList<int> value)
        {
            this.items = value;
        }
        
        public IdCollector(int checkId)
        {
            this.SetCheckId(checkId);
            this.SetItems(new List<int>());
        }

        public void Add(int id)
        {
            this.PromotionIds().Add(id);
        }

        /// <summary>
        /// The converter runs on each item in enumeration order, and duplicate results are kept.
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
