using AtgConnect;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using TalbeZo;
using AtgUX;

namespace TalbeZo.ViewModels
{
    /// <summary>
    /// A view model for the AddItemCommand
    /// </summary>
    class AddItemVM : BindableObject
    {
        /// <summary>
        /// The ATG Entities model
        /// </summary>
        private IAlohaEntities _AlohaEntities;
        /// <summary>
        /// The backing field for CurrentItem
        /// </summary>
        private ItemVM _currentItem;
        /// <summary>
        /// The backing field for Menus
        /// </summary>
        private ObservableCollection<MenuVM> _menus;

        /// <summary>
        /// Constructs a new instance of AddItemVM
        /// </summary>
        /// <param name="alohaEntities">The ATG Entities model</param>
        public AddItemVM(IAlohaEntities alohaEntities)
        {
            _AlohaEntities = alohaEntities;
            _menus = new ObservableCollection<MenuVM>();
            // With no menus configured, a single placeholder menu stands in so the item picker
            // still has something to bind to.
            if (_AlohaEntities.Menus.Count > 0)
            {
                foreach (AtgConnect.Menu m in _AlohaEntities.Menus)
                {
                    _menus.Add(new MenuVM(m));
                }
            }
            else  // We are probably trying to modify a combo, so create a dummy menu for it to work with
            {
                _menus.Add(new DummyMenuVM(alohaEntities));
            }
        }

        /// <summary>
        /// Constructs a new instance of AddItemVM
        /// </summary>
        /// <param name="alohaEntities">The ATG Entities model</param>
        /// <param name="itemToModify">Item we want to modify</param>
        public AddItemVM(IAlohaEntities alohaEntities, Item itemToModify)
        {
            _AlohaEntities = alohaEntities;
            _menus = new ObservableCollection<MenuVM>();

            foreach (AtgConnect.Menu m in _AlohaEntities.Menus)
            {
                _menus.Add(new MenuVM(m));
            }

            // Menus are searched in order and the first one that knows the item's Id wins; if none
            // does, CurrentItem stays null and IsItemOk is false.
            foreach (MenuVM m in Menus)
            {
                // The cast assumes the item's Id fits in an int; the lookup is by Id only, so
                // duplicate Ids across menus resolve to the first menu.
                CurrentItem = m.FindItemVM((int)itemToModify.Id);
                if (CurrentItem != null)
                {
                    // The found view model is seeded with the existing order item so the editor
                    // starts from its current state.
                    CurrentItem.SetOrderItem(itemToModify);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets and sets the Current Item (For a Single Item Add)
        /// </summary>
        public ItemVM CurrentItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                if (_currentItem != value)
                {
                    _currentItem = value;
                    RaisePropertyChanged(() => CurrentItem);
                    // IsItemOk depends on CurrentItem, so it must be re-raised here or bindings to
                    // it go stale.
                    RaisePropertyChanged(() => IsItemOk);
                }
            }
        }

        /// <summary>
        /// Does the currentItem exist
        /// </summary>
        public bool IsItemOk
        {
            get
            {
                if (CurrentItem == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets the Menus
        /// </summary>
        public ObservableCollection<MenuVM> Menus
        {
            get
            {
                return _menus;
            }
        }
    }
}
