/*
 * Clones the given check tree, consolidates the clone's children through CheckTree, and returns
 * the clone.
 */
using TelmeRix.Data;

namespace TelmeRix.Consumers.Utils
{
    public static class TreeConsolidator
    {
        public static CheckTree Consolidate(CheckTree tree)
        {
            var clone = tree.Clone();
            clone.ConsolidateChildren();
            return clone;
        }
    }
}
