using System.Collections.ObjectModel;
using System.Linq.Expressions;
using AtgConnect;

namespace TalbeZo.ViewModels
{
    /// <summary>
    /// The view model for AddSmartItemCommand
    /// </summary>
    class AddSmartItemVM : AtgUX.BindableObject
    {
        /// <summary>
        /// The ATG Entities model
        /// </summary>
        private IAlohaEntities _AlohaEntities;
        /// <summary>
        /// The backing field for Panels
        /// </summary>
        private ObservableCollection<SmartPanelVM> _panels;
        /// <summary>
        /// The backing field for CurrentPanel
        /// </summary>
        private SmartPanelVM _currentPanel;

        /// <summary>
        /// Constructs a new instance of AddSmartItemVM
        /// </summary>
        /// <param name="alohaEntities">The ATG Entities model</param>
        public AddSmartItemVM(IAlohaEntities alohaEntities)
        {
            _AlohaEntities = alohaEntities;
            _panels = new ObservableCollection<SmartPanelVM>();
            // Panels are listed in the order the entities model returns them; CurrentPanel starts
            // null until the view selects one.
            foreach (SmartPanel sp in _AlohaEntities.SmartPanels)
            {
                _panels.Add(new SmartPanelVM(sp));
            }
        }

        /// <summary>
        /// Gets the smart panels
        /// </summary>
        public ObservableCollection<SmartPanelVM> Panels
        {
            get
            {
                return _panels;
            }
        }

        /// <summary>
        /// Gets and sets the current selected panel
        /// </summary>
        public SmartPanelVM CurrentPanel
        {
            get { return _currentPanel; }
            set
            {
                // Reference comparison, so setting the same panel again raises no change
                // notification.
                if (_currentPanel != value)
                {
                    _currentPanel = value;

                    RaisePropertyChanged(() => CurrentPanel);
                }
            }
        }
    }
}
