/*
 * Menu root built without a Menu record: it overrides each MenuVM member that reads one, giving a
 * fixed Id of -1, a fixed name and a single DummySubmenuVM child.
 */
using AtgConnect;
using AtgUX;

namespace TalbeZo.ViewModels {
  class DummyMenuVM : MenuVM {
    private IAlohaEntities entities;

    public DummyMenuVM(IAlohaEntities entities) {
      this.entities = entities;
    }

    protected override void LoadChildren() {
      Children.Clear();
      Children.Add(new DummySubmenuVM(entities, this));
    }

    public override int Id {
      get { return -1; }
    }

    public override string Longname {
      get { return "Dummy menu"; }
    }
  }
}
