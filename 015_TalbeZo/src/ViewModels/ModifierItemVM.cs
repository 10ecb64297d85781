/*
 * Tree node for one modifier choice: it resolves the modifier's item through
 * TestWindowVM.ItemsById and shows that item's own modifier groups as children, so modifiers can
 * carry modifiers. IsPicked and ModCode hold the user's selection, which ItemVM sets and reads
 * when converting to and from an order.
 */
using System;
using System.Linq;
using AtgConnect;
using AtgUX;
using TelteBex;

namespace TalbeZo.ViewModels {
  class ModifierItemVM : TreeViewItem<ModifierItemVM, ModifierGroupVM, ModifierGroupVM> {
    private ModifierItem _modifierItem;
    private Item _item;
    private bool _isPicked;
    private ModCodes _modCode;

    public ModifierItemVM(ModifierItem modItem, ModifierGroupVM parent)
      : base(parent, false) {

      TestWindowVM.Debout.WriteFunctionStart(DebLevel.Low, "ModifierItemVM(ctor)", modItem, parent);
      _modifierItem = modItem;
      // Name, Id and child groups all come from this looked-up item, not from the modifier record
      // itself.
      _item = TestWindowVM.ItemsById[_modifierItem.ItemId];

      // Children are built during construction; each child group is a ModifierGroupVM, whose own
      // item loading is depth-limited by its shared counter.
      LoadChildren();

      TestWindowVM.Debout.WriteFunctionEnd(DebLevel.Low, "ModifierItemVM(ctor)");
    }

    protected override void LoadChildren() {
      TestWindowVM.Debout.WriteFunctionStart(DebLevel.Low, "ModifierItemVM.LoadChildren", _modifierItem.ItemId);
      try {
        Children.Clear();

        TestWindowVM.Debout.Write(DebLevel.Mid, "Loading {0} Modifier Groups", _item.ModifierGroups.Count);
        foreach (var modGroup in _item.ModifierGroups) {
          // Groups flagged Refill are left out of the child list.
          if (!modGroup.Refill) {
            Children.Add(new ModifierGroupVM(modGroup, this));
          }
        }
      }
      catch (Exception ex) {
        TestWindowVM.Debout.WriteException("ModifierItemVM.LoadChildren", ex);
      }
      finally {
        TestWindowVM.Debout.WriteFunctionEnd(DebLevel.Low, "ModifierItemVM.LoadChildren");
      }
    }

    public ModifierItem ModItem {
      get { return _modifierItem; }
    }

    public long Id {
      get { return _item.Id; }
    }

    public int Index {
      get { return _modifierItem.Index; }
    }

    public string LongName {
      get { return _item.LongNames[0]; }
    }

    public bool IsPicked {
      get { return _isPicked; }
      set {
        if (_isPicked != value) {
          _isPicked = value;
          RaisePropertyChanged(() => IsPicked);
        }
      }
    }

    public ModCodes ModCode {
      get { return _modCode; }
      set {
        if (_modCode != value) {
          _modCode = value;
          RaisePropertyChanged(() => ModCode);
        }
      }
    }
  }
}
