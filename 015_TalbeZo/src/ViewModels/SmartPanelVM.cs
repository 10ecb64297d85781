/*
 * Lets the user pick a select and an item from a SmartPanel and asks the panel to build the order
 * item from that pair. Selects and items are copied into observable collections once, at
 * construction; CurrentSelect and CurrentItem start null and notify on change.
 */
using System.Collections.ObjectModel;
using AtgConnect;
using AtgUX;

namespace TalbeZo.ViewModels {
  class SmartPanelVM : BindableObject {
    private SmartPanel _panel;
    private ObservableCollection<SmartSelect> _selects;
    private SmartSelect _currentSelect;
    private ObservableCollection<SmartItem> _items;
    private SmartItem _currentItem;

    public SmartPanelVM(SmartPanel panel) {
      _panel = panel;
      _selects = new ObservableCollection<SmartSelect>();
      // Copied once, so later changes to the panel's lists do not reach these collections.
      foreach (var select in _panel.Selects) {
        _selects.Add(select);
      }

      _items = new ObservableCollection<SmartItem>();
      foreach (var items in _panel.Items) {
        _items.Add(items);
      }
    }

    #region Properties

    public SmartPanel Panel {
      get { return _panel; }
    }

    public string Name {
      // The panel is cast to FenviviaPanel to get its name; a SmartPanel that is not an FenviviaPanel
      // throws here.
      get { return ((FenviviaPanel)_panel).Name; }
    }

    public ObservableCollection<SmartSelect> Selects {
      get { return _selects; }
    }

    public SmartSelect CurrentSelect {
      get { return _currentSelect; }
      set {
        if(_currentSelect != value) {
          _currentSelect = value;
          RaisePropertyChanged(() => CurrentSelect);
        }
      }
    }

    public ObservableCollection<SmartItem> Items {
      get { return _items; }
    }

    public SmartItem CurrentItem {
      get { return _currentItem; }
      set {
        if (_currentItem != value) {
          _currentItem = value;
          RaisePropertyChanged(() => CurrentItem);
        }
      }
    }
    #endregion

    #region Methods

    public Item GetOrderItem() {
      // Passes the current selections as they stand, null if nothing was chosen; the resulting
      // item comes from the panel.
      return Panel.PickItem(_currentSelect, _currentItem);
    }
    #endregion
  }
}
