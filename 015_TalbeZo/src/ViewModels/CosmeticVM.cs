/*
 * Holds up to four fixed text lines for a check entry that wraps no record, shown in red. Each
 * line is stored as given at construction and never changes afterward.
 */
using System.Windows;
using AtgConnect;
using AtgUX;

namespace TalbeZo.ViewModels {
  class CosmeticVM : TreeViewItem<CosmeticVM, CheckVM, ITreeViewItem>, IEntryVM {
    /// <summary>
    /// Stored as passed; null is allowed and simply hides the matching row.
    /// </summary>
    private string _line1;
    private string _line2;
    private string _line3;
    private string _line4;

    public CosmeticVM(CheckVM parent, string line1, string line2, string line3, string line4)
      : base(parent, false) {

      _line1 = line1;
      _line2 = line2;
      _line3 = line3;
      _line4 = line4;
    }

    #region IEntryVM implementation

    public Visibility Line1Visibility {
      // Each row's visibility follows its text: a null or empty line is collapsed, so passing only
      // line1 and line2 shows two rows.
      get { return string.IsNullOrEmpty(_line1) ? Visibility.Collapsed : Visibility.Visible; }
    }

    public string Line1 {
      get { return _line1; }
    }

    public Visibility Line2Visibility {
      get { return string.IsNullOrEmpty(_line2) ? Visibility.Collapsed : Visibility.Visible; }
    }

    public string Line2 {
      get { return _line2; }
    }

    public Visibility Line3Visibility {
      get { return string.IsNullOrEmpty(_line3) ? Visibility.Collapsed : Visibility.Visible; }
    }

    public string Line3 {
      get { return _line3; }
    }

    public Visibility Line4Visibility {
      get { return string.IsNullOrEmpty(_line4) ? Visibility.Collapsed : Visibility.Visible; }
    }

    public string Line4 {
      get { return _line4; }
    }

    public string EntryColor {
      get { return "Red"; }
    }

    #endregion
  }
}
