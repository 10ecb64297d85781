using System;
using System.Collections.ObjectModel;
using AtgConnect;
using System.Windows.Controls;
using TalbeZo.Connections;
using System.Windows;

namespace TalbeZo.ViewModels
{
    /// <summary>
    /// Shows the site's configuration data for one connection, reloading it as the connection goes
    /// on and offline and as the remote side becomes ready.
    /// </summary>
    class DepotViewerVM : AtgUX.BindableObject, ITestWindowPanelVM
    {
        /// <summary>
        /// The event wrapper for the Ready State changed event
        /// </summary>
        private ReadyStateChangedWrapper readyStateWrapper;
        /// <summary>
        /// The event wrapper for the Config Object Changed event
        /// </summary>
        private ConfigurationObjectChangedWrapper configChangedWrapper;
        /// <summary>
        /// The backing field for AlohaEntities
        /// </summary>
        private ConnectionBase<IAlohaEntities> _AlohaEntities;
        /// <summary>
        /// The backing field for DataTypes
        /// </summary>
        private ObservableCollection<DataTypeVM> _dataTypes;
        /// <summary>
        /// The panel shown in the window
        /// </summary>
        private UserControl _WindowPanel;
        /// <summary>
        /// The backing field for LocalTerminals
        /// </summary>
        private ObservableCollection<Terminal> _localTerminals;
        /// <summary>
        /// The backing field for Products
        /// </summary>
        private ObservableCollection<ProductInfo> _Products;
        /// <summary>
        /// The backing field for LaborGroups
        /// </summary>
        private ObservableCollection<LaborGroupVM> _laborList;
        /// <summary>
        /// The backing field for DepotVisibility
        /// </summary>
        private Visibility _depotVisibility = Visibility.Collapsed;

        /// <summary>
        /// Gets the debout
        /// </summary>
        private static TelteBex.ILogWriter Debout
        {
            get
            {
                return TestWindowVM.Debout;
            }
        }

        /// <summary>
        /// Constructs a new instance of DepotViewerVM
        /// </summary>
        /// <param name="alohaEntities">The connection we are wrapping</param>
        public DepotViewerVM(ConnectionBase<IAlohaEntities> alohaEntities)
        { 
            Debout.WriteFunctionStart("DepotViewerVM(ctor)", alohaEntities.Name);
            try
            {
                _AlohaEntities = alohaEntities;
                // Handlers are attached before the online check so a change after this point is
                // not missed.
                _AlohaEntities.BackOnline += new ConnectionChangedDelegate(_AlohaEntities_BackOnline);
                _AlohaEntities.WentOffline += new ConnectionChangedDelegate(_AlohaEntities_WentOffline);
                // If already online no BackOnline event will come, so the handler is run directly
                // to load the first data.
                if (_AlohaEntities.IsOnline)
                {
                    _AlohaEntities_BackOnline();
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DepotViewerVM(ctor)", ex);
            }
            Debout.WriteFunctionEnd("DepotViewerVM(ctor)");
        }

        /// <summary>
        /// Gets the name to display on the panel
        /// </summary>
        public string PanelName
        {
            get
            {
                return String.Format("Depot Viewer({0})", _AlohaEntities.Name);
            }
        }

        /// <summary>
        /// Gets the window content for the panel
        /// </summary>
        public UserControl WindowPanel
        {
            get
            {
                UserControl panel = GetWindowPanel();
                // The DataContext is set on the UI thread because this getter may be reached from
                // another thread.
                Application.Current.Dispatcher.Invoke((Action<Object>)delegate(Object dc) { panel.DataContext = dc; }, this);
                return panel;
            }
        }

        /// <summary>
        /// Gets the status of the connection
        /// </summary>
        public string Status
        {
            get
            {
                if (IsEnabled)
                {
                    // Status reads the product version only when IsEnabled, since Client is only
                    // used while online and ready.
                    return "Online " + _AlohaEntities.Client.AtgInfo.ProductVersion.ToString();
                }

                return "Offline";
            }
        }

        /// <summary>
        /// Gets if the Connection is Up and Running
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _AlohaEntities.IsOnline && _AlohaEntities.Client.IsReady;
            }
        }

        /// <summary>
        /// Creates the panel, or returns it if it already exists
        /// </summary>
        /// <returns>ThePanel</returns>
        private UserControl GetWindowPanel()
        {
            // The panel is built once and reused, so every WindowPanel call returns the same
            // control.
            if (_WindowPanel == null)
            {
                _WindowPanel = new UserControls.DepotViewer();
            }
            return _WindowPanel;
        }

         /// <summary>
        /// When we go offline, clear the data and the ready state
        /// </summary>
        void _AlohaEntities_WentOffline()
        {
            Debout.WriteFunctionStart(PanelName + "._AlohaEntities_WentOffline");
            try
            {
                ClearData();
                RaisePropertyChanged(() => Status);
                RaisePropertyChanged(() => IsEnabled);
            }
            catch (Exception ex)
            {
                Debout.WriteException(PanelName + "._AlohaEntities_WentOffline", ex);
            }
            finally
            {
                Debout.WriteFunctionEnd(PanelName + "._AlohaEntities_WentOffline");
            }
        }

        /// <summary>
        /// When we come back online, hook up the events and load the data
        /// </summary>
        void _AlohaEntities_BackOnline()
        {
            Debout.WriteFunctionStart(PanelName + "._AlohaEntities_BackOnline");
            try
            {
                // Each panel keeps its own wrappers; the previous handlers are removed before the
                // client is subscribed again.
                if (readyStateWrapper != null)
                {
                    _AlohaEntities.Client.ReadyStateChanged -= new ReadyStateChangedDel(readyStateWrapper.ReadyStateChangedHander);
                    readyStateWrapper.ReadyStateChanged -= new ReadyStateChangedDel(Remote_ReadyStateChanged);
                }
                if (configChangedWrapper != null)
                {
                    _AlohaEntities.Client.ConfigurationObjectChanged -= configChangedWrapper.ConfigurationObjectChangedHandler;
                    configChangedWrapper.configObjectChanged -= configChangedWrapper_configObjectChanged;
                }
                readyStateWrapper = new ReadyStateChangedWrapper();
                _AlohaEntities.Client.ReadyStateChanged += new ReadyStateChangedDel(readyStateWrapper.ReadyStateChangedHander);
                readyStateWrapper.ReadyStateChanged += new ReadyStateChangedDel(Remote_ReadyStateChanged);
                configChangedWrapper = new ConfigurationObjectChangedWrapper();
                _AlohaEntities.Client.ConfigurationObjectChanged += configChangedWrapper.ConfigurationObjectChangedHandler;
                configChangedWrapper.configObjectChanged += configChangedWrapper_configObjectChanged;
                // Being online does not mean the remote is ready; data is loaded only when ready,
                // otherwise cleared and filled later by the ready-state event.
                if (_AlohaEntities.Client.IsReady)
                {
                    FillData();
                }
                else
                {
                    ClearData();
                }
                RaisePropertyChanged(() => Status);
                RaisePropertyChanged(() => IsEnabled);
            }
            catch (Exception ex)
            {
                Debout.WriteException(PanelName + "._AlohaEntities_BackOnline", ex);
            }
            finally
            {

                Debout.WriteFunctionEnd(PanelName + "._AlohaEntities_BackOnline");
            }
        }

        /// <summary>
        /// Handles the config objects changing
        /// </summary>
        /// <param name="args">The list of items that have changed</param>
        void configChangedWrapper_configObjectChanged(ConfigurationObjectChangedArgs[] args)
        {
            Debout.Write("Processing {0} config object changes", args.Length);
            foreach (ConfigurationObjectChangedArgs arg in args)
            {
                Debout.Write("{0}", arg);
                // Only these three data types trigger a reload; every other type skips to the next
                // argument through continue.
                switch (arg.DataType)
                {
                    case TelteBex.ConfigDataTypes.HOUSE_ACCOUNT_INFO:
                    case TelteBex.ConfigDataTypes.SYSTEM_UNITS:
                    case TelteBex.ConfigDataTypes.PRODUCTINFO:
                        break;
                    default:
                        continue;
                }
                // FillData runs once per matching argument, so a batch of three matching changes
                // reloads three times.
                FillData();
            }
        }

        /// <summary>
        /// Handles the remote ready state changing
        /// </summary>
        /// <param name="args">Is it ready, or not</param>
        void Remote_ReadyStateChanged(ReadyStateChangedArgs args)
        {
            Debout.WriteFunctionStart(PanelName + ".Remote_ReadyStateChanged", args.NewState, args.Line1);
            try
            {
                if (args.NewState)
                {
                    FillData();
                }
                else
                {
                    ClearData();
                }
                RaisePropertyChanged(() => Status);
                RaisePropertyChanged(() => IsEnabled);
            }
            catch (Exception ex)
            {
                Debout.WriteException(PanelName + ".Remote_ReadyStateChanged", ex);
            }
            finally
            {
                Debout.WriteFunctionEnd(PanelName + ".Remote_ReadyStateChanged");
            }
        }



        /// <summary>
        /// Puts the data into the panel for display
        /// </summary>
        private void FillData()
        {
            Debout.WriteFunctionStart(PanelName + ".FillData");
            try
            {
                // A new collection is assigned instead of clearing, so views bound to the old one
                // must be told through the property change below.
                _dataTypes = new ObservableCollection<DataTypeVM>();
                _dataTypes.Add(new DataTypeVM("Terminals", "NameList"));
                // A third argument names a property of this view model, such as LocalTerminals,
                // Products or LaborGroups, that supplies the data.
                _dataTypes.Add(new DataTypeVM("TerminalOps", "NameList", "LocalTerminals"));
                _dataTypes.Add(new DataTypeVM("Printers", "NameList"));
                _dataTypes.Add(new DataTypeVM("Employees", "EmployeeList"));
                _dataTypes.Add(new DataTypeVM("JobCodes", "JobCodeList"));
                _dataTypes.Add(new DataTypeVM("Menus", "MenuTemplate"));
                _dataTypes.Add(new DataTypeVM("Submenus", "SubMenuTemplate"));
                _dataTypes.Add(new DataTypeVM("ModifierGroups", "ModifierGroupList"));
                _dataTypes.Add(new DataTypeVM("ModifierCodes", "ModifierCodeList"));
                _dataTypes.Add(new DataTypeVM("Items", "ItemNameList"));
                _dataTypes.Add(new DataTypeVM("SmartPanels", "SmartPanelTemplate"));
                _dataTypes.Add(new DataTypeVM("Buttons", "ButtonList"));
                _dataTypes.Add(new DataTypeVM("Panels", "PanelTemplate"));
                _dataTypes.Add(new DataTypeVM("Categories", "CategoriesTemplate"));
                _dataTypes.Add(new DataTypeVM("Drawers", "OposnameList"));
                _dataTypes.Add(new DataTypeVM("OrderModes", "NameList"));
                _dataTypes.Add(new DataTypeVM("PettyCash", "NameList"));
                _dataTypes.Add(new DataTypeVM("Tenders", "NameList"));
                _dataTypes.Add(new DataTypeVM("Reasons", "NameList"));
                _dataTypes.Add(new DataTypeVM("CompTypes", "CompTypeList"));
                _dataTypes.Add(new DataTypeVM("PromoTypes", "PromoTypeList"));
                _dataTypes.Add(new DataTypeVM("AccessLevels", "NameList"));
                _dataTypes.Add(new DataTypeVM("TableDefinitions", "TableList"));
                _dataTypes.Add(new DataTypeVM("LaborCategories", "NameList"));
                _dataTypes.Add(new DataTypeVM("BreakReminderMessages", "BreakMessageTemplate"));
                _dataTypes.Add(new DataTypeVM("WaiveBreakMessages", "BreakMessageTemplate"));
                _dataTypes.Add(new DataTypeVM("GuestCheckMessages", "GuestCheckTemplate"));
                _dataTypes.Add(new DataTypeVM("MainScreenMessages", "MainScreenTemplate"));
                _dataTypes.Add(new DataTypeVM("ClockInMessages", "ClockInTemplate"));
                _dataTypes.Add(new DataTypeVM("Products", "ProductList", "Products"));
                _dataTypes.Add(new DataTypeVM("LaborCategories", "LaborCategoryList"));
                _dataTypes.Add(new DataTypeVM("LaborGroupData", "LaborGroupTemplate", "LaborGroups"));
                _dataTypes.Add(new DataTypeVM("HouseAccounts", "HouseAccountList"));
                _dataTypes.Add(new DataTypeVM("QuickComboPromos", "QuickComboPromoList"));
                RaisePropertyChanged(() => DataTypes);

                // The terminal list is rebuilt and announced like the other lists.
                _localTerminals = new ObservableCollection<Terminal>();
                foreach (ITerminalOps t in _AlohaEntities.Client.TerminalOps)
                {
                    _localTerminals.Add(t.Data);
                }
                RaisePropertyChanged(() => LocalTerminals);
                // Product info is built only when missing; ClearData sets it to null so the next
                // fill rebuilds it.
                if(_Products== null)
                {
                    _Products = new ObservableCollection<ProductInfo>();
                    _Products.Add(_AlohaEntities.Client.FenviviaInfo);
                    _Products.Add(_AlohaEntities.Client.AtgInfo);
                }
                RaisePropertyChanged(() => Products);

                // The labor group list is created empty here.
                _laborList = new ObservableCollection<LaborGroupVM>();
                RaisePropertyChanged(() => LaborGroups);
            }
            catch (Exception ex)
            {
                Debout.WriteException(PanelName + ".FillData", ex);
            }
            Debout.WriteFunctionEnd(PanelName + ".FillData");
        }

        /// <summary>
        /// Clears the data out of the panel
        /// </summary>
        private void ClearData()
        {
            Debout.WriteFunctionStart(PanelName + ".ClearData");
            try
            {
                // Lists are set to null, not emptied, so bindings show nothing until the next
                // fill.
                _dataTypes = null;
                RaisePropertyChanged(() => DataTypes);

                _localTerminals = null;
                RaisePropertyChanged(() => LocalTerminals);
                _Products = null;
                RaisePropertyChanged(() => Products);

                _laborList = null;
                RaisePropertyChanged(() => LaborGroups);
            }
            catch (Exception ex)
            {
                Debout.WriteException(PanelName + ".ClearData", ex);
            }
            Debout.WriteFunctionEnd(PanelName + ".ClearData");
        }

        /// <summary>
        /// Gets the list of datatypes
        /// </summary>
        public ObservableCollection<DataTypeVM> DataTypes
        {
            get { return _dataTypes; }
        }

        /// <summary>
        /// Gets the connection to Aloha
        /// </summary>
        public IAlohaEntities AlohaEntities
        {
            get { return _AlohaEntities.Client; }
        }

        /// <summary>
        /// Gets and sets the visibility of the final panel
        /// </summary>
        public Visibility DepotVisibility
        {
            get { return _depotVisibility; }
            set 
            {
                if (_depotVisibility != value)
                {
                    _depotVisibility = value;
                    RaisePropertyChanged(() => DepotVisibility);
                }
            }
        }
        /// <summary>
        /// Gets a list of local terminals
        /// </summary>
        public ObservableCollection<Terminal> LocalTerminals
        {
            get { return _localTerminals; }
        }
        /// <summary>
        /// Gets the list of product info
        /// </summary>
        public ObservableCollection<ProductInfo> Products
        {
            get { return _Products; }
        }
        /// <summary>
        /// Gets a list of Labor Groups
        /// </summary>
        public ObservableCollection<LaborGroupVM> LaborGroups
        {
            get { return _laborList; }
        }
    }
}
