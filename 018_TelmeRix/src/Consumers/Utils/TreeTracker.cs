/*
 * Turns each new check tree into a list of its top-level entries, each paired with all of its
 * descendants flattened into one modifier list. That list is compared position by position with
 * the list kept from the previous Compare call, and the differences are returned as display-board
 * commands with 1-based ids. Because the stored list is replaced on every call, calls must arrive
 * in the order the board should see the trees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;

namespace TelmeRix.Consumers.Utils
{
    public class TreeTracker
    {
        /// <summary>
        /// Snapshot from the previous Compare; it starts empty, so the first call produces only
        /// AddItem and AddModifier commands.
        /// </summary>
        private List<EntryAndChildren> _lastCheckInfo = new List<EntryAndChildren>();

        public TelmeRix.Consumers.CommandInfo[] Compare(CheckTree newTree)
        {
            // The whole subtree under each top-level child is flattened depth-first, so a child B
            // holding C becomes the modifier list [B, C] of its parent.
            var newCheckInfo = newTree.Children.Select(x => new EntryAndChildren
            {
                Entry = new QuantityEntry
                {
                    Entry = x.Entry,
                    Quantity = x.Quantity,
                },
                Children = x.Children.SelectMany(Flatten).Select(y => new QuantityEntry
                {
                    Entry = y.Entry,
                    Quantity = y.Quantity,
                }).ToList()
            }).ToList();
            // GetCommands is lazy, but it holds references to both lists, so the snapshot can be
            // swapped before ToArray runs it to completion.
            var commands = GetCommands(_lastCheckInfo, newCheckInfo);
            _lastCheckInfo = newCheckInfo;
            return commands.ToArray();
        }

        /// <summary>
        /// Entries are matched only by position, not by identity. Example: old [X, Y, Z] against
        /// new [X, Y2] gives UpdateItem 2 if Y2 differs, then deletes Z's modifiers followed by
        /// DeleteItem 3.
        /// </summary>
        public static IEnumerable<TelmeRix.Consumers.CommandInfo> GetCommands(List<EntryAndChildren> lastCheckInfo, List<EntryAndChildren> newCheckInfo)
        {
            var index = 0;
            while (index < newCheckInfo.Count)
            {
                // Positions past the end of the old list are new items, added together with every
                // one of their modifiers.
                if (index >= lastCheckInfo.Count)
                {
                    var entryAndChildren = newCheckInfo[index];
                    yield return AddItem(index, entryAndChildren.Entry);

                    for (int childIndex = 0; childIndex < entryAndChildren.Children.Count; childIndex++)
                    {
                        yield return AddModifier(index, childIndex, entryAndChildren.Children[childIndex]);
                    }
                }
                else
                {
                    var newEntryAndChildren = newCheckInfo[index];
                    var oldEntryAndChildren = lastCheckInfo[index];
                    if (AreEntriesDifferent(oldEntryAndChildren.Entry, newEntryAndChildren.Entry))
                    {
                        yield return UpdateItem(index, newEntryAndChildren.Entry);
                    }
                    // Modifiers are matched by position as well; new positions are added and
                    // changed ones updated.
                    var childIndex = 0;
                    while (childIndex < newEntryAndChildren.Children.Count)
                    {
                        // New entry:
                        if (childIndex >= oldEntryAndChildren.Children.Count)
                        {
                            yield return AddModifier(index, childIndex, newEntryAndChildren.Children[childIndex]);
                        }
                        // Entry changed:
                        else if (AreEntriesDifferent(oldEntryAndChildren.Children[childIndex], newEntryAndChildren.Children[childIndex]))
                        {
                            yield return UpdateModifier(index, childIndex, newEntryAndChildren.Children[childIndex]);
                        }
                        childIndex++;
                    }
                    // Delete old entries
                    while (childIndex < oldEntryAndChildren.Children.Count)
                    {
                        yield return DeleteModifier(index, childIndex);
                        childIndex++;
                    }
                }

                index++;
            }

            // Delete old items
            while (index < lastCheckInfo.Count)
            {
                var entryAndChildren = lastCheckInfo[index];

                for (int childIndex = 0; childIndex < entryAndChildren.Children.Count; childIndex++)
                {
                    yield return DeleteModifier(index, childIndex);
                }

                yield return DeleteItem(index);
                index++;
            }
        }

        /// <summary>
        /// Name and price are compared as strings using the current culture, and quantity as an
        /// integer; any difference counts as a change.
        /// </summary>
        private static bool AreEntriesDifferent(QuantityEntry oldEntry, QuantityEntry newEntry)
        {
            return !oldEntry.Entry.Name.Equals(newEntry.Entry.Name, StringComparison.CurrentCulture)
                   || !oldEntry.Entry.Price.Equals(newEntry.Entry.Price, StringComparison.CurrentCulture)
                   || (oldEntry.Quantity != newEntry.Quantity);
        }

        /// <summary>
        /// Ids sent to the board are 1-based, so list index 0 becomes Id1 1.
        /// </summary>
        private static TelmeRix.Consumers.CommandInfo DeleteItem(int index)
        {
            return new TelmeRix.Consumers.CommandInfo
            {
                Command = TelmeRix.Consumers.DisplayBoardCommand.DeleteItem,
                Id1 = index + 1,
            };
        }

        private static TelmeRix.Consumers.CommandInfo DeleteModifier(int index, int childIndex)
        {
            return new TelmeRix.Consumers.CommandInfo
            {
                Command = TelmeRix.Consumers.DisplayBoardCommand.DeleteModifier,
                Id1 = index + 1,
                Id2 = childIndex + 1,
            };
        }

        /// <summary>
        /// Modifiers carry an indented name that reflects their depth, while items use the plain
        /// name.
        /// </summary>
        private static TelmeRix.Consumers.CommandInfo UpdateModifier(int index, int childIndex, QuantityEntry entry)
        {
            return new TelmeRix.Consumers.CommandInfo
            {
                Command = TelmeRix.Consumers.DisplayBoardCommand.UpdateModifier,
                Id1 = index + 1,
                Id2 = childIndex + 1,
                Name = GetPaddedName(entry.Entry),
                Price = entry.Entry.Price,
                Quantity = entry.Quantity,
            };
        }

        private static TelmeRix.Consumers.CommandInfo UpdateItem(int index, QuantityEntry entry)
        {
            return new TelmeRix.Consumers.CommandInfo
            {
                Command = TelmeRix.Consumers.DisplayBoardCommand.UpdateItem,
                Id1 = index + 1,
                Name = entry.Entry.Name,
                Price = entry.Entry.Price,
                Quantity = entry.Quantity,
            };
        }

        private static TelmeRix.Consumers.CommandInfo AddModifier(int index, int childIndex, QuantityEntry entry)
        {
            return new TelmeRix.Consumers.CommandInfo
            {
                Command = TelmeRix.Consumers.DisplayBoardCommand.AddModifier,
                Id1 = index + 1,
                Id2 = childIndex + 1,
                Name = GetPaddedName(entry.Entry),
                Price = entry.Entry.Price,
                Quantity = entry.Quantity,
            };
        }

        private static TelmeRix.Consumers.CommandInfo AddItem(int index, QuantityEntry entry)
        {
            return new TelmeRix.Consumers.CommandInfo
            {
                Command = TelmeRix.Consumers.DisplayBoardCommand.AddItem,
                Id1 = index + 1,
                Name = entry.Entry.Name,
                Price = entry.Entry.Price,
                Quantity = entry.Quantity,
            };
        }

        /// <summary>
        /// Adds two spaces per level beyond the first, so a level 3 entry gets four leading spaces;
        /// levels of 1 or less are unpadded.
        /// </summary>
        private static string GetPaddedName(DisplayBoardEntryDto entry)
        {
            var entryPath = entry.GetPath();
            var level = entryPath.Level;
            return level > 1 ? new string(' ', (level - 1) * 2) + entry.Name : entry.Name;
        }

        /// <summary>
        /// Yields the node before its descendants, giving a pre-order listing of the whole subtree.
        /// </summary>
        private IEnumerable<DisplayInfo> Flatten(DisplayInfo info)
        {
            yield return info;
            foreach (var child in info.Children.SelectMany(Flatten))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// One top-level entry plus its flattened descendants, as stored between Compare calls.
    /// </summary>
    public class EntryAndChildren
    {
        public QuantityEntry Entry { get; set; }
        public List<QuantityEntry> Children { get { return _children; } set { _children = value; } }

        /// <summary>
        /// Starts as an empty list, so instances that never set Children can still be counted and
        /// indexed.
        /// </summary>
        private List<QuantityEntry> _children = new List<QuantityEntry>(); 
    }

    /// <summary>
    /// Pairs a display-board entry with its quantity, copied out of the tree so later comparisons
    /// use these saved values.
    /// </summary>
    public class QuantityEntry
    {
        public DisplayBoardEntryDto Entry { get; set; }
        public int Quantity { get; set; }
    }
}
