/*
 * Presents every item from an entities source as one submenu with fixed values: id -1, a constant
 * name and no exception group.
 */
using AtgConnect;

namespace TalbeZo.ViewModels
{
  internal class DummySubmenuVM:SubmenuVM
  {
    IAlohaEntities entities;

    public DummySubmenuVM(IAlohaEntities entities, MenuVM parent):base(parent) {
      this.entities = entities;
    }


    protected override void LoadChildren() {
      // Every item in entities.Items becomes a child, with no filtering, and each child gets this
      // submenu as its parent.
      foreach(var item in entities.Items) {
        this.Children.Add(new ItemVM(item,this));  
      }      
    }

    public override int Id {
      get { return -1; }
    }

    public override string LongName {
      get {
        return "Dummy Submenu";
      }
    }

    public override ModifierGroup ExceptionGroup {
      get {
        return null;
      }
    }
  }
}
