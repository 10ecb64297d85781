/*
 * Tree node for a submenu, with one ItemVM per submenu entry that has an item, and access to the
 * submenu's exception group.
 */
using System;
using AtgConnect;
using AtgUX;

namespace TalbeZo.ViewModels {
  class SubmenuVM : TreeViewItem<SubmenuVM, MenuVM, ItemVM> {
    private Submenu _submenu;

    /// <summary>
    /// Leaves the submenu null, so LoadChildren and the properties read null unless overridden.
    /// </summary>
    public SubmenuVM(MenuVM parent)
      : base(parent, true) {

    }

    public SubmenuVM(Submenu submenu, MenuVM parent)
      : base(parent, true) {

        if (submenu == null) {
          throw new ArgumentNullException("submenu");
        }
        _submenu = submenu;
    }

    protected override void LoadChildren() {
      Children.Clear();
      foreach (var submenuItem in _submenu.SubmenuItems) {
        // Entries without an item are skipped.
        if(submenuItem.Item != null) {
          Children.Add(new ItemVM(submenuItem.Item, this));
        }
      }
    }

    public virtual int Id {
      get { return _submenu.Id; }
    }

    public virtual string LongName {
      get { return _submenu.LongName; }
    }

    public virtual ModifierGroup ExceptionGroup {
      get { return _submenu.Exceptions; }
    }
  }
}
