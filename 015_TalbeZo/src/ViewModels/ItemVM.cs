/*
 * Presents a menu item with its modifier groups as a tree and turns picks in that tree back into
 * the item's modifier list. SetOrderItem walks an existing item's modifiers and marks matching
 * ModifierItemVM nodes picked, level by level; GetOrderItem does the reverse, rebuilding the
 * wrapped item's Modifiers from picked nodes. The parent submenu's exception group is appended
 * after the item's own groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AtgConnect;
using AtgUX;
using TelteBex;

namespace TalbeZo.ViewModels {
  class ItemVM : TreeViewItem<ItemVM, SubmenuVM, ModifierGroupVM> {
    private Item _item;

    #region Construction

    public ItemVM(Item item, SubmenuVM parent)
      : base(parent, false) {

      if (item == null) {
        throw new ArgumentNullException("item");
      }

      _item = item;
      // Children are filled during construction, so they are present by the time SetOrderItem or
      // GetOrderItem runs.
      LoadChildren();
    }

    protected override void LoadChildren() {
      TestWindowVM.Debout.WriteFunctionStart(DebLevel.Mid, "ItemVM.LoadChildren", _item.Id);
      try {
        Children.Clear();

        TestWindowVM.Debout.Write(DebLevel.Mid, "Loading {0} Modifier Groups", _item.ModifierGroups.Count);
        foreach (var modGroup in _item.ModifierGroups) {
          Children.Add(new ModifierGroupVM(modGroup, this));
        }
        // The submenu's exception group is added once, after the item's modifier groups.
        if (Parent.ExceptionGroup != null) {
          Children.Add(new ModifierGroupVM(Parent.ExceptionGroup, this));
        }
      }
      catch(Exception ex) {
        // A failure is logged and swallowed, leaving whatever groups were added before it.
        TestWindowVM.Debout.WriteException("ItemVM.LoadChildren", ex);
      }
      finally {
        TestWindowVM.Debout.WriteFunctionEnd(DebLevel.Mid, "ItemVM.LoadChildren");
      }
    }

    #endregion

    #region Properties

    public int Id {
      get { return (int)_item.Id; }
    }

    public string LongName {
      get { return _item.LongNames[0]; }
    }

    #endregion

    #region Methods

    public void SetOrderItem(Item item) {

      SetOrderItem(item.Modifiers, Children);
    }

    private void SetOrderItem(IList<ModifierItem> itemMods, IList<ModifierGroupVM> modGroups) {
      foreach(var itemMod in itemMods) {
        // Matches each modifier by item id, then recurses into the matched node's child groups
        // with that modifier's own modifiers; a modifier with no match is skipped along with its
        // sub-modifiers.
        var modItem = FindModItem(itemMod.ItemId, modGroups);
        if(modItem != null) {
          modItem.IsPicked = true;
          SetOrderItem(itemMod.Modifiers, modItem.Children);
        }
      }
    }

    private ModifierItemVM FindModItem(int itemId, IList<ModifierGroupVM> modGroups) {
      foreach(var modGroup in modGroups) {
        // A group still holding its dummy child is expanded before its Children are scanned; the
        // first item with the id across all groups wins.
        if (modGroup.HasDummyChild) {
          modGroup.IsExpanded = true;
        }
        foreach(var modItem in modGroup.Children) {
          if(modItem.Id == itemId) {
            return modItem;
          }
        }
      }
      return null;
    }

    public Item GetOrderItem() {
      // Clears and rebuilds the wrapped item's modifiers, so the same Item instance is returned
      // and its earlier modifiers are lost. Groups still holding a dummy child add nothing;
      // top-level picks also get their group id, nested picks only their mod code.
      _item.Modifiers.Clear();
      foreach(var modGroupVM in Children) {
        if (!modGroupVM.HasDummyChild) {
          foreach (var modItemVM in modGroupVM.Children) {
            if (modItemVM.IsPicked) {
              modItemVM.ModItem.ModCode = (int)modItemVM.ModCode;
              modItemVM.ModItem.ModGroupId = modGroupVM.Id;
              _item.Modifiers.Add(modItemVM.ModItem);
              foreach (var subModGroupVM in modItemVM.Children) {
                AddSubItemModifiers(modItemVM.ModItem, subModGroupVM);
              }
            }
          }
        }
      }

      return _item;
    }

    private void AddSubItemModifiers(ModifierItem modItem, ModifierGroupVM modGroupVM) {
      if (!modGroupVM.HasDummyChild) {
        foreach (var modItemVM in modGroupVM.Children) {
          if (modItemVM.IsPicked) {
            modItemVM.ModItem.ModCode = (int)modItemVM.ModCode;
            modItem.Modifiers.Add(modItemVM.ModItem);
            foreach (var subModGroupVM in modItemVM.Children) {
              AddSubItemModifiers(modItemVM.ModItem, subModGroupVM);
            }
          }
        }
      }
    }
    #endregion

    public Item Item {
      get { return _item; }
    }
  }
}
