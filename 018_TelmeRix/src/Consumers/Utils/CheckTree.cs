using System.Collections.Generic;
using System.Linq;
using TelmeRix.Data;

namespace TelmeRix.Consumers.Utils
{
    /// <summary>
    /// One row of a CheckTree: the entry, how many alike rows it stands for (0 once deleted) and the
    /// rows under it.
    /// </summary>
    public class DisplayInfo
    {
        public DisplayInfo()
        {
            Quantity = 1;
            Children = new List<DisplayInfo>();
        }

        public DisplayBoardEntryDto Entry { get; set; }
        public int Quantity { get; set; }
        public List<DisplayInfo> Children { get; set; }
    }

    /// <summary>
    /// The rows of one check as the boards show them: each entry under its parent row. A deleted row
    /// stays, with quantity 0, until Cleanup, so the compare after the deletion still sees it.
    /// </summary>
    public class CheckTree
    {
        private List<DisplayInfo> _children = new List<DisplayInfo>();

        public List<DisplayInfo> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Adds the entry under its parent row, or at the top when it has none or the parent is not
        /// in the tree.
        /// </summary>
        public void Add(DisplayBoardEntryDto entry)
        {
            var parent = entry.Parent == null ? null : Find(_children, entry.Parent);
            (parent == null ? _children : parent.Children).Add(new DisplayInfo { Entry = entry });
        }

        public void Delete(DisplayBoardEntryDto entry)
        {
            var node = Find(_children, entry);
            if (node != null)
            {
                SetDeleted(node);
            }
        }

        public void Modify(DisplayBoardEntryDto originalEntry, DisplayBoardEntryDto changedEntry)
        {
            var node = Find(_children, originalEntry);
            if (node != null)
            {
                node.Entry = changedEntry;
            }
        }

        /// <summary>
        /// Removes the deleted rows.
        /// </summary>
        public void Cleanup()
        {
            Trim(_children);
        }

        public CheckTree Clone()
        {
            return new CheckTree { _children = CloneRows(_children) };
        }

        /// <summary>
        /// Alike sibling rows (same name and price, with alike rows under them) become one row whose
        /// quantity is their sum.
        /// </summary>
        public void ConsolidateChildren()
        {
            _children = Consolidate(_children);
        }

        private static DisplayInfo Find(IEnumerable<DisplayInfo> rows, DisplayBoardEntryDto entry)
        {
            foreach (var row in rows.Where(x => x.Quantity > 0))
            {
                var found = row.Entry.Equals(entry) ? row : Find(row.Children, entry);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static void SetDeleted(DisplayInfo row)
        {
            row.Quantity = 0;
            row.Children.ForEach(SetDeleted);
        }

        private static void Trim(List<DisplayInfo> rows)
        {
            rows.RemoveAll(x => x.Quantity == 0);
            rows.ForEach(x => Trim(x.Children));
        }

        private static List<DisplayInfo> CloneRows(IEnumerable<DisplayInfo> rows)
        {
            return rows.Select(x => new DisplayInfo { Entry = x.Entry, Quantity = x.Quantity, Children = CloneRows(x.Children) }).ToList();
        }

        private static List<DisplayInfo> Consolidate(IEnumerable<DisplayInfo> rows)
        {
            var result = new List<DisplayInfo>();
            foreach (var row in rows)
            {
                row.Children = Consolidate(row.Children);
                var alike = result.FirstOrDefault(x => AreAlike(x, row));
                if (alike == null)
                {
                    result.Add(row);
                }
                else
                {
                    alike.Quantity += row.Quantity;
                }
            }
            return result;
        }

        private static bool AreAlike(DisplayInfo left, DisplayInfo right)
        {
            return left.Entry.Name == right.Entry.Name
                   && left.Entry.Price == right.Entry.Price
                   && left.Children.Count == right.Children.Count
                   && left.Children.Zip(right.Children, (x, y) => x.Quantity == y.Quantity && AreAlike(x, y)).All(x => x);
        }
    }
}
