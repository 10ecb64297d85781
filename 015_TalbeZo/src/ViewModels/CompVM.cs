/*
 * Adapts a CheckComp for display as a single red row in a check's entry list, under its parent
 * CheckVM; only the first of the four rows is ever shown.
 */
using System.Windows;
using AtgConnect;
using AtgUX;

namespace TalbeZo.ViewModels {
  class CompVM : TreeViewItem<CompVM, CheckVM, ITreeViewItem>, IEntryVM {
    private CheckComp _comp;

    public CompVM(CheckVM parent, CheckComp comp)
      : base(parent, false) {

      _comp = comp;
    }

    public int Id {
      get { return _comp.Id; }
    }

    #region IEntryVM implementation

    public Visibility Line1Visibility {
      get { return Visibility.Visible; }
    }

    public string Line1 {
      // Formats id, name and amount, the amount as currency in the current culture; e.g. Id 3,
      // name Staff and amount 5 give "3 Comp: Staff Amount: $5.00" under en-US.
      get { return string.Format("{0} Comp: {1} Amount: {2:C}", Id, _comp.Name, _comp.Amount); }
    }

    public Visibility Line2Visibility {
      get { return Visibility.Collapsed; }
    }

    public string Line2 {
      get { return null; }
    }

    public Visibility Line3Visibility {
      get { return Visibility.Collapsed; }
    }

    public string Line3 {
      get { return null; }
    }

    public Visibility Line4Visibility {
      get { return Visibility.Collapsed; }
    }

    public string Line4 {
      get { return null; }
    }

    public string EntryColor {
      get { return "Red"; }
    }

    #endregion

    public CheckComp Comp {
      get { return _comp; }
    }
  }
}
