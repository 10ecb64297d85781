using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using AtgConnect;
using TalbeZo.Commands;

namespace TalbeZo.ViewModels
{
    /// <summary>
    /// The View Model for the AddTableCommand
    /// </summary>
    class AddTableVM : AtgUX.BindableObject
    {
        /// <summary>
        /// The ATG Entities model
        /// </summary>
        private IAlohaEntities _AlohaEntities;
        /// <summary>
        /// The backing field for TableDefinitions
        /// </summary>
        private ObservableCollection<TableDefinition> _tableDefs;
        /// <summary>
        /// The backing field for CurrentTableDefinition
        /// </summary>
        private TableDefinition _currentTableDefinition;
        /// <summary>
        /// The backing field for NumberOfGuests
        /// </summary>
        private int _numberOfGuests = 2;
        /// <summary>
        /// Default tab name, so the AddTab command is enabled without typing anything.
        /// </summary>
        private string _tabName = "Tab1";

        /// <summary>
        /// Constructs a new instance of AddTableVM
        /// </summary>
        /// <param name="alohaEntities">The ATG Entities model</param>
        public AddTableVM(IAlohaEntities alohaEntities)
        {
            _AlohaEntities = alohaEntities;

            _tableDefs = new ObservableCollection<TableDefinition>();
            foreach (TableDefinition td in _AlohaEntities.TableDefinitions)
            {
                _tableDefs.Add(td);
            }
            // Preselects the first definition so AddTable is enabled at once; with no definitions
            // this is null and AddTable stays disabled.
            CurrentTableDefinition = _tableDefs.FirstOrDefault();
        }
        /// <summary>
        /// Gets the TableDefinitions
        /// </summary>
        public ObservableCollection<TableDefinition> TableDefinitions
        {
            get
            {
                return _tableDefs;
            }
        }

        /// <summary>
        /// Gets and sets the currentTableDefinition
        /// </summary>
        public TableDefinition CurrentTableDefinition
        {
            get
            {
                return _currentTableDefinition;
            }
            set
            {
                if (_currentTableDefinition != value)
                {
                    _currentTableDefinition = value;
                    RaisePropertyChanged(() => CurrentTableDefinition);
                }
            }
        }   

        /// <summary>
        /// Gets and sets the number of guests
        /// </summary>
        public int NumberOfGuests
        {
            get
            {
                return _numberOfGuests;
            }
            set
            {
                if (_numberOfGuests != value)
                {
                    _numberOfGuests = value;
                    RaisePropertyChanged(() => NumberOfGuests);
                }
            }
        }


        /// <summary>
        /// Gets and sets TabName
        /// </summary>
        public string TabName
        {
            get
            {
                return _tabName;
            }
            set
            {
                if (_tabName != value)
                {
                    _tabName = value;
                    RaisePropertyChanged(() => TabName);
                }
            }
        }

        /// <summary>
        /// Initialize the Commands
        /// </summary>
        protected override void InitCommands()
        {
            // Init the default commands
            base.InitCommands();

            // Add any custom ones
            Commands.AddCommand("AddTable", AddTable, IsAddTableEnabled);
            // Each command is paired with its own enable check, evaluated by the command system
            // against current property values.
            Commands.AddCommand("AddTab", AddTab, IsAddTabEnabled);
        }

        private void AddTable(object param)
        {
            AddTableCommand cmd = new AddTableCommand(CurrentTableDefinition, NumberOfGuests);
            // Execution goes through TestWindowVM so the result is recorded the same way as every
            // other call.
            TestWindowVM.ExecuteCommand(cmd);
        }

        private void AddTab(object param)
        {
            AddTabCommand cmd = new AddTabCommand(TabName);
            TestWindowVM.ExecuteCommand(cmd);
        }

        /// <summary>
        /// A table needs both a layout and at least one guest.
        /// </summary>
        private bool IsAddTableEnabled(object param)
        {
            if (CurrentTableDefinition == null)
            {
                return false;
            }
            if (NumberOfGuests < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A tab also requires at least one guest even though NumberOfGuests is not passed to
        /// AddTabCommand.
        /// </summary>
        private bool IsAddTabEnabled(object param)
        {
            if (String.IsNullOrEmpty(TabName))
            {
                return false;
            }
            if (NumberOfGuests < 1)
            {
                return false;
            }
            return true;
        }
    }
}
