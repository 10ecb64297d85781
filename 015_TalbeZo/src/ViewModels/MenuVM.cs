/*
 * Root tree node for a Menu, with one SubmenuVM per submenu and a search that opens the tree down
 * to an item by id. The parameterless constructor leaves the menu null, so LoadChildren, Id and
 * Longname read null unless overridden.
 */
using System;
using AtgConnect;
using AtgUX;

namespace TalbeZo.ViewModels {
  class MenuVM : TreeViewItem<MenuVM, ITreeViewItem, SubmenuVM> {
    private Menu _menu;

    public MenuVM(Menu menu)
      : base(null, true) {

        if (menu == null) {
          throw new ArgumentNullException("menu");
        }
        _menu = menu;
    }

    public MenuVM()
      : base (null, true) {
    }

    protected override void LoadChildren() {
      Children.Clear();
      foreach (var submenu in _menu.SubMenus) {
        Children.Add(new SubmenuVM(submenu, this));
      }
    }

    public ItemVM FindItemVM(int itemId) {
      // Expands while searching: the match is selected and it and its submenu stay open; submenus
      // without a match collapse again, and on no match the menu collapses and null is returned.
      IsExpanded = true;
      if (HasDummyChild) {
        LoadChildren();
      }

      foreach(var submenu in Children) {
        submenu.IsExpanded = true;
        foreach(var item in submenu.Children) {
          if(item.Id == itemId) {
            item.IsSelected = true;
            return item;
          }
        }
        submenu.IsExpanded = false;
      }

      IsExpanded = false;
      return null;
    }

    public virtual int Id {
      get { return _menu.Id; }
    }

    public virtual string Longname {
      get { return _menu.LongName; }
    }
  }
}
