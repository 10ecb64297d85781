/*
 * Tree node for a modifier group with one ModifierItemVM per modifier item. A static counter
 * shared by every instance tracks how many group loads are nested on the call stack and stops
 * loading past a fixed depth.
 */
using System;
using System.Linq;
using AtgConnect;
using AtgUX;
using TelteBex;

namespace TalbeZo.ViewModels {
  class ModifierGroupVM : TreeViewItem<ModifierGroupVM, ITreeViewItem, ModifierItemVM> {
    private ModifierGroup _modifierGroup;

    private static int _curLevel;
    public ModifierGroupVM(ModifierGroup modGroup, ITreeViewItem parent)
      : base(parent, true) {

      TestWindowVM.Debout.WriteFunctionStart(DebLevel.Low, "ModifierGroupVM(ctor)", modGroup, parent);

      _modifierGroup = modGroup;

      TestWindowVM.Debout.WriteFunctionEnd(DebLevel.Low, "ModifierGroupVM(ctor)");
    }

    protected override void LoadChildren() {
      TestWindowVM.Debout.WriteFunctionStart(DebLevel.Low, "ModifierGroupVM.LoadChildren", _modifierGroup.Id);
      try {
        Children.Clear();

        TestWindowVM.Debout.Write(DebLevel.Mid, "_curLevel == {0}", _curLevel);
        // The check comes before the increment, so five nested loads fill their children (seeing 0
        // to 4) and a sixth sees 5 and returns empty; this return skips the decrement because
        // nothing was incremented.
        if (_curLevel > 4) {
          return;
        }

        _curLevel++;
        try {
          TestWindowVM.Debout.Write(DebLevel.Mid, "Loading {0} Modifier Items", _modifierGroup.ModifierItems.Count);
          foreach (var modItem in _modifierGroup.ModifierItems) {
            Children.Add(new ModifierItemVM(modItem, this));
          }
        }
        finally {
          // Runs even if an exception is thrown above, so the shared level is restored for all
          // later loads.
          _curLevel--;
        }
      }
      catch(Exception ex) {
        TestWindowVM.Debout.WriteException("ModifierGroupVM.LoadChildren", ex);
      }
      finally {
        TestWindowVM.Debout.WriteFunctionEnd(DebLevel.Low, "ModifierGroupVM.LoadChildren");
      }
    }

    public string LongName {
      get { return _modifierGroup.LongName; }
    }

    public int Id {
      get { return _modifierGroup.Id; }
    }

    public int Minimum {
      get { return _modifierGroup.Minimum; }
    }

    public int Maximum {
      get { return _modifierGroup.Maximum; }
    }

    /// <summary>
    /// Always true; Minimum and Maximum are not consulted.
    /// </summary>
    public bool IsSatisfied {
      get { return true; }
    }
  }
}
