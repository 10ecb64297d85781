/*
 * A tree-view entry with up to four text lines, each paired with its own Visibility value, plus a
 * color given as a string.
 */
using AtgUX;
using System.Windows;
using System.Windows.Controls;

namespace TalbeZo.ViewModels
{
    interface IEntryVM : ITreeViewItem
    {
        Visibility Line1Visibility { get; }
        string Line1 { get; }
        Visibility Line2Visibility { get; }
        string Line2 { get; }
        Visibility Line3Visibility { get; }
        string Line3 { get; }
        Visibility Line4Visibility { get; }
		string Line4 { get; }
        string EntryColor { get; }
	}
}
