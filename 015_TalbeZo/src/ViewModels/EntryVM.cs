/*
 * Shows one order entry of a check as a single text row whose color reflects its mode and modifier
 * code. Only Line1 is ever visible.
 */
using System.Windows;
using AtgConnect;
using AtgUX;

namespace TalbeZo.ViewModels {
  class EntryVM : TreeViewItem<EntryVM, CheckVM, ITreeViewItem>, IEntryVM {
    private Entry _entry;

    public EntryVM(CheckVM parent, Entry entry)
      :base(parent, false) {

      _entry = entry;
    }

    #region IEntryVM implementation

    public int Id {
      get { return _entry.Id; }
    }

    public Visibility Line1Visibility {
      get { return Visibility.Visible; }
    }
    public string Line1 {
      get {
        // Builds the row as id, two spaces per Level, mod-code indicator, H for mode 'R', then
        // name, price and total as currency and the modifier group id; e.g. Id 7, Level 1, Mode
        // 'R', name Soup, price and total 4.5, group 0 give "7  H Soup, $4.50 (T:$4.50) 0" under
        // en-US.
        var indent = string.Empty;
        for (var i = 0; i < _entry.Level; i++) {
          indent += "  ";
        }
        var modCode = string.Empty;
        if (_entry.ModCode != null) {
          modCode = _entry.ModCode.Indicator;
        }
        var holdInd = string.Empty;
        if (_entry.Mode == 'R') {
          holdInd = "H";
        }
        return string.Format("{0}{1}{2}{3} {4}, {5:C} (T:{6:C}) {7}", Id, indent, modCode, holdInd, _entry.DispName, 
                                                                      _entry.Price, _entry.TotalPrice, _entry.ModifierGroupId);
      }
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
      get {
        // Checked first, so a mod code with id 8 or 12 makes the row gray whatever the mode;
        // otherwise 'R', 'P' and the null char map to magenta, blue and red, and any other mode to
        // black.
        if (_entry.ModCode != null) {
          if(_entry.ModCode.Id == 8 || _entry.ModCode.Id == 12) {
            return "Gray";
          }
        }
        if (_entry.Mode == 'R') {
          return "Magenta";
        }
        if (_entry.Mode == 'P') {
          return "Blue";
        }
        if (_entry.Mode == '\0') {
          return "Red";
        }
        return "Black";
      }
    }
    #endregion

    public Entry Entry {
      get { return _entry; }
    }
  }
}
