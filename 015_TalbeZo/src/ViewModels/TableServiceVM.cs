/*
 * Backs a WPF panel that exercises table service against the two connections handed to the
 * constructor: an entity connection that supplies order modes, reasons, comps, promos and items,
 * and an event connection that delivers print XML. Online, offline and ready-state events fill or
 * clear the cached lists, and bound properties are refreshed with RaisePropertyChanged. The
 * signed-in employee, terminal, table and check come from CommandAction, and every operation is
 * sent through TestWindowVM.ExecuteCommand. Table and check operations first make the chosen table
 * and check current by sending SetTableCommand and SetCheckCommand, then send the operation
 * itself, and finally refresh the check's entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using TelteBex;
using AtgConnect;
using TalbeZo.Commands;
using TalbeZo.Connections;
using TalbeZo.UserControls;
using AtgUX;

namespace TalbeZo.ViewModels
{
    class TableServiceVM : BindableObject, ITestWindowPanelVM, IAlohaEntitesItems
    {
        /// <summary>
        /// Created anew on each return online, so _AlohaEntities_BackOnline can detach the previous
        /// wrapper before attaching a new one and handlers are not added twice.
        /// </summary>
        private ReadyStateChangedWrapper _readyStateWrapper;
        private ConfigurationObjectChangedWrapper _configChangedWrapper;
        /// <summary>
        /// Static, so every instance of this class reads and replaces the same print wrapper.
        /// </summary>
        private static SybeDorAlohaActivityReceiver.PrintXMLWrapper _printXmlWrapper;
        private UserControl _WindowPanel;
        ConnectionBase<IAlohaEntities> _AlohaEntities;
        ConnectionBase<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents> _alohaEvents;
        private Visibility _tableServiceVisibility;
        private ObservableCollection<string> _checkContents;
        private bool _showPrintCapture;
        private bool _throwPrintError;
        private ObservableCollection<TableVM> _openTables;
        private TableVM _currentTable;
        private bool _partialSearch = false;
        private bool _includeTables = true;
        private bool _includeTabs = true;
        private CheckVM _currentCheck;
        /// <summary>
        /// Created inline because the constructor subscribes to its CollectionChanged and the
        /// CurrentCheck setter clears it; both expect it to be non-null from the start.
        /// </summary>
        private ObservableCollection<IEntryVM> _currentEntries = new ObservableCollection<IEntryVM>();
        private int _seatNumber;
        private ObservableCollection<OrderMode> _orderModes;
        private OrderMode _currrentOrderMode;
        /// <summary>
        /// Starts at 1; the setter accepts any int.
        /// </summary>
        private int _holdTime = 1;
        private ObservableCollection<Reason> _reasons;
        private Reason _currentReason;
        private double _amount;
        /// <summary>
        /// Placeholder text shown in the bound fields and passed to ApplyCompCommand or
        /// ApplyPromoCommand if the user leaves it unchanged.
        /// </summary>
        private string _unit = "UnitName";
        private ObservableCollection<CompType> _comps;
        private CompType _currentComp;
        private string _name = "Comp Name";
        private string _ident = "Promo Ident";
        private ObservableCollection<PromoType> _promos;
        private PromoType _currentPromo;


        public TableServiceVM(ConnectionBase<IAlohaEntities> alohaEntities,
            ConnectionBase<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents> alohaEvents)
        {
            // The opening log line reads alohaEntities.Name, so a null alohaEntities fails here,
            // before the try block.
            Debout.WriteFunctionStart("TableServiceVM(ctor)", alohaEntities.Name);
            try
            {
                // Handlers are attached first and then run by hand when the connection is already
                // online, because BackOnline fires only on a change and would otherwise never
                // reach a connection that was online before construction.
                _alohaEvents = alohaEvents;
                _alohaEvents.BackOnline += AlohaEventsOnBackOnline;
                _alohaEvents.WentOffline += AlohaEventsOnWentOffline;
                if (_alohaEvents.IsOnline)
                    AlohaEventsOnBackOnline();
                _AlohaEntities = alohaEntities;
                _AlohaEntities.BackOnline += _AlohaEntities_BackOnline;
                _AlohaEntities.WentOffline += _AlohaEntities_WentOffline;
                // Attached before the online check so that any change made while filling data
                // already updates IsPaymentSelected.
                _currentEntries.CollectionChanged += _currentEntries_CollectionChanged;
                if (_AlohaEntities.IsOnline)
                {
                    _AlohaEntities_BackOnline();
                }
            }
            catch (Exception e)
            {
                // A failure is logged and construction still completes, leaving the instance
                // partly connected.
                Debout.WriteException("TableServiceVM(ctor)", e);
            }
            Debout.WriteFunctionEnd("TableServiceVM(ctor)");
        }

        public string PanelName
        {
            // Reads _AlohaEntities.Name directly, so it needs the constructor to have stored the
            // connection.
            get { return string.Format("Table Service({0})", _AlohaEntities.Name); }
        }

        public UserControl WindowPanel
        {
            get
            {
                UserControl panel = GetWindowPanel();
                // DataContext is set through the application dispatcher, so this getter works when
                // called off the UI thread; this is passed as the argument to the delegate.
                Application.Current.Dispatcher.Invoke((Action<object>)(dc => panel.DataContext = dc), this);
                return panel;
            }
        }

        public string Status
        {
            // Reads the product version only when IsEnabled is true, so the client's AtgInfo is
            // touched only while the connection is online and ready.
            get { return (IsEnabled ? "Online " + _AlohaEntities.Client.AtgInfo.ProductVersion.ToString() : "Offline"); }
        }

        public bool IsEnabled
        {
            get { return (_AlohaEntities.IsOnline && _AlohaEntities.Client.IsReady); }
        }
        static ILogWriter Debout { get { return TestWindowVM.Debout; } }
        /// <summary>
        /// Builds the TableService control once and returns that same instance on every later call.
        /// </summary>
        UserControl GetWindowPanel()
        {
            if (_WindowPanel == null)
            {
                _WindowPanel = new TableService();
            }
            return _WindowPanel;
        }


        void AlohaEventsOnBackOnline()
        {
            Debout.WriteFunctionStart("TableServiceVM.AlohaEventsOnBackOnline");
            try
            {
                // A new wrapper is made on each return online and chained between the client's
                // PrintXMLEvent and printWrapper_PrintXML.
                _printXmlWrapper = new SybeDorAlohaActivityReceiver.PrintXMLWrapper();
                _alohaEvents.Client.PrintXMLEvent += _printXmlWrapper.PrintXMLHandler;
                _printXmlWrapper.PrintXML += printWrapper_PrintXML;
            }
            catch (Exception e)
            {
                Debout.WriteException("TableServiceVM.AlohaEventsOnBackOnline", e);
            }
            finally
            {
                Debout.WriteFunctionEnd("TableServiceVM.AlohaEventsOnBackOnline");
            }
        }

        void AlohaEventsOnWentOffline()
        {
            Debout.WriteFunctionStart("TableServiceVM.AlohaEventsOnWentOffline");
            try
            {
                // Only the wrapper's link to this handler is removed here; the wrapper is then
                // dropped by setting the static field to null.
                _printXmlWrapper.PrintXML -= printWrapper_PrintXML;
                _printXmlWrapper = null;
            }
            catch (Exception e)
            {
                Debout.WriteException("TableServiceVM.AlohaEventsOnWentOffline", e);
            }
            finally
            {
                Debout.WriteFunctionEnd("TableServiceVM.AlohaEventsOnWentOffline");
            }
        }

        void _AlohaEntities_WentOffline()
        {
            Debout.WriteFunctionStart("TableServiceVM._AlohaEntities_WentOffline");
            try
            {
                // Going offline clears the lists and selections, then refreshes Status and
                // IsEnabled, which both read IsOnline.
                ClearData();
                RaisePropertyChanged(() => Status);
                RaisePropertyChanged(() => IsEnabled);
            }
            catch (Exception e)
            {
                Debout.WriteException("TableServiceVM._AlohaEntities_WentOffline", e);
            }
            finally
            {
                Debout.WriteFunctionEnd("TableServiceVM._AlohaEntities_WentOffline");
            }
        }

        /// <summary>
        /// Wrappers for ready state and configuration changes are made anew on each return online,
        /// after the previous ones are unsubscribed. Data is filled only when the client also
        /// reports ready; otherwise it is cleared until a ready state change arrives.
        /// </summary>
        void _AlohaEntities_BackOnline()
        {
            Debout.WriteFunctionStart("TableServiceVM._AlohaEntities_BackOnline");
            try
            {
                if (_readyStateWrapper != null)
                {
                    _AlohaEntities.Client.ReadyStateChanged -= _readyStateWrapper.ReadyStateChangedHander;
                    _readyStateWrapper.ReadyStateChanged -= Remote_ReadyStateChanged;
                }
                if (_configChangedWrapper != null)
                {
                    _AlohaEntities.Client.ConfigurationObjectChanged -= _configChangedWrapper.ConfigurationObjectChangedHandler;
                    _configChangedWrapper.configObjectChanged -= configChangedWrapper_configObjectChanged;
                }
                _readyStateWrapper = new ReadyStateChangedWrapper();
                _AlohaEntities.Client.ReadyStateChanged += _readyStateWrapper.ReadyStateChangedHander;
                _readyStateWrapper.ReadyStateChanged += Remote_ReadyStateChanged;

                _configChangedWrapper = new ConfigurationObjectChangedWrapper();
                _AlohaEntities.Client.ConfigurationObjectChanged += _configChangedWrapper.ConfigurationObjectChangedHandler;
                _configChangedWrapper.configObjectChanged += configChangedWrapper_configObjectChanged;

                if (_AlohaEntities.Client.IsReady)
                    FillData();
                else
                    ClearData();
                RaisePropertyChanged(() => Status);
                RaisePropertyChanged(() => IsEnabled);
            }
            catch (Exception e)
            {
                Debout.WriteException("TableServiceVM._AlohaEntities_BackOnline", e);
            }
            finally
            {
                Debout.WriteFunctionEnd("TableServiceVM._AlohaEntities_BackOnline");
            }
        }

        /// <summary>
        /// Reloads only the collections whose configuration changed; data types other than promo
        /// and comp methods are ignored, and each matching entry in the array triggers its own
        /// reload.
        /// </summary>
        void configChangedWrapper_configObjectChanged(ConfigurationObjectChangedArgs[] args)
        {
            foreach (var arg in args)
            {
                switch (arg.DataType)
                {
                    case ConfigDataTypes.PromoMethod:
                        LoadPromos();
                        break;
                    case ConfigDataTypes.CompMethod:
                        LoadComps();
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors the ready check in _AlohaEntities_BackOnline: true fills the data, false clears
        /// it, and both cases refresh Status and IsEnabled.
        /// </summary>
        void Remote_ReadyStateChanged(ReadyStateChangedArgs args)
        {
            if (args.NewState)
                FillData();
            else
                ClearData();
            RaisePropertyChanged(() => Status);
            RaisePropertyChanged(() => IsEnabled);
        }

        /// <summary>
        /// Rebuilds all cached lists from the client. A failure in any step is logged and skips the
        /// remaining steps, including the IsTableService refresh.
        /// </summary>
        void FillData()
        {
            Debout.WriteFunctionStart("TableServiceVM.FillData");
            try
            {
                // Content
                _checkContents = new ObservableCollection<string> { "<No check selected>" };

                // OrderModes
                _orderModes = new ObservableCollection<OrderMode>();
                foreach (OrderMode orderMode in _AlohaEntities.Client.OrderModes)
                {
                    _orderModes.Add(orderMode);
                }
                // OrderModes is announced before CurrentOrderMode is set, so a bound selector
                // already holds the new list when its selected item changes; an empty list yields
                // a null selection.
                RaisePropertyChanged(() => OrderModes);
                CurrentOrderMode = OrderModes.FirstOrDefault();

                // Reasons
                _reasons = new ObservableCollection<Reason>();
                foreach (Reason reason in _AlohaEntities.Client.Reasons)
                {
                    _reasons.Add(reason);
                }
                RaisePropertyChanged(() => Reasons);
                // Same order as for order modes: the list is raised first and then the first
                // reason, or null, is selected.
                CurrentReason = Reasons.FirstOrDefault();

                // Comps
                LoadComps();

                // Promos
                LoadPromos();

                // Items
                LoadItems();

                // Table Info
                RaisePropertyChanged(() => IsTableService);
            }
            catch (Exception e)
            {
                Debout.WriteException("TableServiceVM.FillData", e);
            }
            Debout.WriteFunctionEnd("TableServiceVM.FillData");
        }

        /// <summary>
        /// Keeps only comp types whose Active flag is set. If the client lists no active comp,
        /// Comps is empty and CurrentComp becomes null.
        /// </summary>
        void LoadComps()
        {
            // Comps
            _comps = new ObservableCollection<CompType>();
            foreach (CompType compType in _AlohaEntities.Client.CompTypes)
            {
                if (compType.Active)
                    _comps.Add(compType);
            }
            RaisePropertyChanged(() => Comps);
            CurrentComp = Comps.FirstOrDefault();
        }

        /// <summary>
        /// Keeps only active promo types and selects the first one. It is also called from the
        /// configuration handler outside FillData's try block.
        /// </summary>
        void LoadPromos()
        {
            // Promos
            _promos = new ObservableCollection<PromoType>();
            foreach (PromoType promoType in _AlohaEntities.Client.PromoTypes)
            {
                if (promoType.Active)
                    _promos.Add(promoType);
            }
            RaisePropertyChanged(() => Promos);
            CurrentPromo = Promos.FirstOrDefault();
        }

        /// <summary>
        /// Replaces ItemsById with a new map keyed by item Id. Dictionary.Add throws on a repeated
        /// Id, and FillData's catch then stops the rest of that fill.
        /// </summary>
        void LoadItems()
        {
            ItemsById = new Dictionary<long, Item>();
            foreach (Item item in _AlohaEntities.Client.Items)
            {
                ItemsById.Add(item.Id, item);
            }
        }

        /// <summary>
        /// Resets the check contents to the single placeholder line and sets every list and
        /// selection to null. The selections are cleared through their setters, so those raise
        /// change notifications.
        /// </summary>
        void ClearData()
        {
            Debout.WriteFunctionStart("TableServiceVM.ClearData");
            try
            {
                _checkContents = new ObservableCollection<string> { "<No check selected>" };

                _orderModes = null;
                CurrentOrderMode = null;

                _reasons = null;
                CurrentReason = null;

                _comps = null;
                CurrentComp = null;

                _promos = null;
                CurrentPromo = null;
            }
            catch (Exception e)
            {
                Debout.WriteException("TableServiceVM.ClearData", e);
            }
            Debout.WriteFunctionEnd("TableServiceVM.ClearData");
        }

        public Visibility TableServiceVisibility
        {
            get
            {
                return _tableServiceVisibility;
            }
            set
            {
                if (_tableServiceVisibility != value)
                {
                    _tableServiceVisibility = value;
                    RaisePropertyChanged(() => TableServiceVisibility);
                }
            }
        }

        public IAlohaEntities AlohaEntities
        {
            get
            {
                // Returns the underlying client, which the Login and AddTable dialogs receive as
                // their data source.
                return _AlohaEntities.Client;
            }
        }
        public ObservableCollection<string> CheckContents
        {
            get { return _checkContents; }
        }

        public bool ShowPrintCapture
        {
            get { return _showPrintCapture; }
            set
            {
                if (_showPrintCapture != value)
                {
                    _showPrintCapture = value;
                    RaisePropertyChanged(() => ShowPrintCapture);
                }
            }
        }

        public bool ThrowPrintError
        {
            get { return _throwPrintError; }
            set
            {
                if (_throwPrintError != value)
                {
                    _throwPrintError = value;
                    RaisePropertyChanged(() => ThrowPrintError);
                }
            }
        }

        /// <summary>
        /// Handles each print request from the event connection. The output XML is always set equal
        /// to the input, and when ThrowPrintError is on, the handler then throws on purpose to
        /// report a print failure to the caller.
        /// </summary>
        void printWrapper_PrintXML(ref SybeDorAlohaActivityReceiver.PrintXMLArgs args)
        {
            Debout.WriteFunctionStart("TableServiceVM.printWrapper_PrintXML",
                                           args);
            try
            {
                if (ShowPrintCapture)
                {
                    // A ref parameter cannot be captured by a lambda, so the text is copied into a
                    // local before the thread starts.
                    var printText = args.InXML;
                    // The message box runs on its own background thread so the print callback
                    // returns at once; because the thread is a background thread, an open box does
                    // not keep the process alive.
                    new Thread(() => MessageBox.Show(printText)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("TableServiceVM.printWrapper_PrintXML", e);
            }
            finally
            {
                // Set in finally so the input is echoed back even when showing the message box
                // fails.
                args.OutXML = args.InXML;
            }

            if (ThrowPrintError)
            {
                Debout.WriteFunctionEnd("TableServiceVM.printWrapper_PrintXML(ERROR)");
                // Thrown after OutXML has been set, so the caller receives the echoed XML and also
                // an exception.
                throw new DivideByZeroException("Yes, Divide By Zero!");
            }

            Debout.WriteFunctionEnd("TableServiceVM.printWrapper_PrintXML");
        }

        public bool IsTableService
        {
            // IsOnline is checked first, so Client.IsTableService is never read while offline.
            get { return _AlohaEntities.IsOnline && _AlohaEntities.Client.IsTableService; }
        }

        public ITerminalOps CurrentTerminalOps
        {
            get { return CommandAction.CurrentTerminal; }
        }

        public Terminal CurrentTerminal
        {
            get
            {
                if (CurrentTerminalOps != null)
                    return CurrentTerminalOps.Data;
                return null;
            }
        }
        /// <summary>
        /// Any exception while reading the terminal or its logged-in employee is turned into null,
        /// so every login-dependent property treats a failure as logged out.
        /// </summary>
        public IEmployeeOps CurrentEmployeeOps
        {
            get
            {
                try
                {
                    var terminal = CommandAction.CurrentTerminal;
                    return (terminal == null ? null : CommandAction.CurrentTerminal.CurrentLoggedInEmployee);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public Employee CurrentEmployee
        {
            get
            {
                if (CurrentEmployeeOps != null)
                    return CurrentEmployeeOps.Data;
                return null;
            }
        }

        public AtgConnect.Menu EmployeeMenu
        {
            get
            {
                if (CurrentEmployeeOps != null)
                    return CurrentEmployeeOps.EmployeeMenu;
                return null;
            }
        }

        public Employee ManagerOnDuty
        {
            get
            {
                return (CommandAction.ManagerOnDuty == null ? null : CommandAction.ManagerOnDuty.Data);
            }
        }

        public bool IsLoggedOut { get { return CurrentEmployeeOps == null; } }

        public bool IsLoggedIn { get { return CurrentEmployeeOps != null; } }

        /// <summary>
        /// When an employee is still logged in at finalization, the terminal is logged out.
        /// </summary>
        ~TableServiceVM()
        {
            if (CurrentEmployeeOps != null)
                CurrentTerminalOps.LogOut();
        }

        /// <summary>
        /// Dropping the cached list makes the next OpenTables read rebuild it from the employee's
        /// current tables.
        /// </summary>
        public void ResetTables()
        {
            _openTables = null;
            _currentTable = null;
            _currentCheck = null;
            RaisePropertyChanged(() => OpenTables);
            RaisePropertyChanged(() => CurrentTable);
            RaisePropertyChanged(() => CurrentCheck);
        }
        /// <summary>
        /// Built lazily on the first read after a reset or logout. The employee's own open tables
        /// come first, then team tables, and the first table is selected. While nobody is logged
        /// in, this stays null.
        /// </summary>
        public ObservableCollection<TableVM> OpenTables
        {
            get
            {
                if (_openTables == null)
                {
                    if (CurrentEmployeeOps != null)
                    {
                        // Fill the list with the employee's open tables and any team tables.
                        EmployeeJob ej = CurrentEmployeeOps.CurrentShift.EmployeeJob;
                        _openTables = new ObservableCollection<TableVM>();
                        foreach (ITableOps tableOps in CurrentEmployeeOps.OpenTables)
                        {
                            _openTables.Add(new TableVM(tableOps, CurrentTerminalOps));
                        }
                        foreach (ITableOps tableOps in CurrentEmployeeOps.TeamTables)
                        {
                            _openTables.Add(new TableVM(tableOps, CurrentTerminalOps));
                        }
                        CurrentTable = OpenTables.FirstOrDefault();
                    }
                }
                return _openTables;
            }
        }

        /// <summary>
        /// The selection is kept in step with CurrentCheck. Selecting a table keeps the current
        /// check if that check belongs to the table and otherwise picks the table's first check;
        /// clearing the table clears the check.
        /// </summary>
        public TableVM CurrentTable
        {
            get { return _currentTable; }
            set
            {
                if (_currentTable != value)
                {
                    _currentTable = value;
                    RaisePropertyChanged(() => CurrentTable);
                    RaisePropertyChanged(() => IsTableSelected);
                    if (_currentTable != null)
                    {
                        if (!_currentTable.Children.Contains(CurrentCheck))
                            CurrentCheck = _currentTable.Children.FirstOrDefault();
                    }
                    else
                        CurrentCheck = null;
                }
            }
        }

        public bool IsTableSelected
        {
            get
            {
                if (IsLoggedOut)
                    return false;
                return (CurrentTable != null);
            }
        }

        public bool PartialSearch
        {
            get { return _partialSearch; }
            set
            {
                if (_partialSearch != value)
                {
                    _partialSearch = value;
                    RaisePropertyChanged(() => PartialSearch);
                }
            }
        }

        public bool IncludeTables
        {
            get { return _includeTables; }
            set
            {
                if (_includeTables != value)
                {
                    _includeTables = value;
                    RaisePropertyChanged(() => IncludeTables);
                }
            }
        }
        public bool IncludeTabs
        {
            get { return _includeTabs; }
            set
            {
                if (_includeTabs != value)
                {
                    _includeTabs = value;
                    RaisePropertyChanged(() => IncludeTabs);
                }
            }
        }

        /// <summary>
        /// Setting a check also selects its parent table. The two setters call each other, but the
        /// equality guards stop the loop. Example: choosing check c of table T first stores c, then
        /// sets CurrentTable to T; T already holds c, so the check stays as it is. Every change of
        /// check empties CurrentEntries.
        /// </summary>
        public CheckVM CurrentCheck
        {
            get { return _currentCheck; }
            set
            {
                if (_currentCheck != value)
                {
                    _currentCheck = value;
                    if (_currentCheck != null)
                        CurrentTable = _currentCheck.Parent;
                    CurrentEntries.Clear();
                    RaisePropertyChanged(() => CurrentCheck);
                    RaisePropertyChanged(() => IsCheckSelected);
                }
            }
        }

        public bool IsCheckSelected
        {
            get
            {
                if (IsLoggedOut)
                    return false;
                return (CurrentCheck != null);
            }
        }

        public ObservableCollection<IEntryVM> CurrentEntries
        {
            get { return _currentEntries; }
        }

        void _currentEntries_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => IsPaymentSelected);
        }

        public bool IsPaymentSelected
        {
            // True only when exactly one entry is selected and its runtime type is PaymentVM
            // itself; a subclass of PaymentVM does not count.
            get { return (CurrentEntries != null && CurrentEntries.Count == 1 && CurrentEntries[0].GetType() == typeof(PaymentVM)); }
        }

        public int SeatNumber
        {
            get { return _seatNumber; }
            set
            {
                if (_seatNumber != value)
                {
                    _seatNumber = value;
                    RaisePropertyChanged(() => SeatNumber);
                }
            }
        }

        public ObservableCollection<OrderMode> OrderModes
        {
            get { return _orderModes; }
        }

        public OrderMode CurrentOrderMode
        {
            get { return _currrentOrderMode; }
            set
            {
                if (_currrentOrderMode != value)
                {
                    _currrentOrderMode = value;
                    RaisePropertyChanged(() => CurrentOrderMode);
                }
            }
        }

        public int HoldTime
        {
            get { return _holdTime; }
            set
            {
                if (_holdTime != value)
                {
                    _holdTime = value;
                    RaisePropertyChanged(() => HoldTime);
                }
            }
        }

        public ObservableCollection<Reason> Reasons
        {
            get { return _reasons; }
        }

        public Reason CurrentReason
        {
            get { return _currentReason; }
            set
            {
                if (_currentReason != value)
                {
                    _currentReason = value;
                    RaisePropertyChanged(() => CurrentReason);
                }
            }
        }

        public double Amount
        {
            get { return _amount; }
            set
            {
                if (_amount != value)
                {
                    _amount = value;
                    RaisePropertyChanged(() => Amount);
                }
            }
        }

        public string Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    RaisePropertyChanged(() => Unit);
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(() => Name);
                }
            }
        }

        public ObservableCollection<CompType> Comps
        {
            get { return _comps; }
        }

        public CompType CurrentComp
        {
            get { return _currentComp; }
            set
            {
                if (_currentComp != value)
                {
                    _currentComp = value;
                    RaisePropertyChanged(() => CurrentComp);
                }
            }
        }

        public string Ident
        {
            get { return _ident; }
            set
            {
                if (_ident != value)
                {
                    _ident = value;
                    RaisePropertyChanged(() => Ident);
                }
            }
        }

        public ObservableCollection<PromoType> Promos
        {
            get { return _promos; }
        }

        public PromoType CurrentPromo
        {
            get { return _currentPromo; }
            set
            {
                if (_currentPromo != value)
                {
                    _currentPromo = value;
                    RaisePropertyChanged(() => CurrentPromo);
                }
            }
        }

        #region Commands

        /// <summary>
        /// Registers each command by name with its execute method and its enabled check; the base
        /// commands are set up first.
        /// </summary>
        protected override void InitCommands()
        {
            base.InitCommands();
            Commands.AddCommand("Login", Login, IsLoginEnabled);
            Commands.AddCommand("Logout", Logout, IsLogoutEnabled);
            Commands.AddCommand("AddTable", AddTable, IsAddTableEnabled);
            Commands.AddCommand("AddCheck", AddCheck, IsAddCheckEnabled);
            Commands.AddCommand("CloseTable", CloseTable, IsCloseTableEnabled);
            Commands.AddCommand("CloseCheck", CloseCheck, IsCloseCheckEnabled);
            Commands.AddCommand("ApplyComp", ApplyComp, IsApplyCompEnabled);
            Commands.AddCommand("DeleteComp", DeleteComp, IsDeleteCompEnabled);
            Commands.AddCommand("ApplyPromo", ApplyPromo, IsApplyPromoEnabled);
            Commands.AddCommand("DeletePromo", DeletePromo, IsDeletePromoEnabled);
        }

        /// <summary>
        /// Opens the login dialog on the entity client. The bound properties are refreshed only
        /// when the dialog returns true, and with the table cache empty, OpenTables is rebuilt when
        /// it is next read.
        /// </summary>
        void Login(object param)
        {
            var dlg = new WLogin();
            var vm = new LoginVM(AlohaEntities);
            dlg.DataContext = vm;
            var result = dlg.ShowDialog();
            if (result.Value)
            {
                RaisePropertyChanged(() => CurrentTerminal);
                RaisePropertyChanged(() => ManagerOnDuty);
                RaisePropertyChanged(() => CurrentEmployeeOps);
                RaisePropertyChanged(() => CurrentEmployee);
                RaisePropertyChanged(() => EmployeeMenu);
                RaisePropertyChanged(() => OpenTables);
                RaisePropertyChanged(() => CurrentTable);
                RaisePropertyChanged(() => CurrentCheck);
            }
        }

        bool IsLoginEnabled(object param)
        {
            return (CurrentEmployeeOps == null);
        }

        /// <summary>
        /// The logout command is sent first, and then the cache is emptied. The check is cleared
        /// before the table; clearing the check does not touch the table, so the table has to be
        /// cleared separately.
        /// </summary>
        void Logout(object param)
        {
            var cmd = new LogOutCommand();
            TestWindowVM.ExecuteCommand(cmd);
            _openTables = null;
            CurrentCheck = null;
            CurrentTable = null;
            RaisePropertyChanged(() => CurrentTerminal);
            RaisePropertyChanged(() => ManagerOnDuty);
            RaisePropertyChanged(() => CurrentEmployeeOps);
            RaisePropertyChanged(() => CurrentEmployee);
            RaisePropertyChanged(() => EmployeeMenu);
            RaisePropertyChanged(() => OpenTables);
        }

        bool IsLogoutEnabled(object param)
        {
            return (CurrentEmployeeOps != null);
        }

        /// <summary>
        /// After the dialog succeeds, CommandAction.CurrentTable holds the new table. It is
        /// wrapped, added to the list, selected and given a first check through AddCheck, and then
        /// that check is marked selected in the expanded table.
        /// </summary>
        void AddTable(object param)
        {
            var dlg = new WAddTable();
            var vm = new AddTableVM(AlohaEntities);
            dlg.DataContext = vm;
            var result = dlg.ShowDialog();
            if (result.Value)
            {
                ITableOps tableOps = CommandAction.CurrentTable;
                if (tableOps != null)
                {
                    var newTable = new TableVM(tableOps, CommandAction.CurrentTerminal);
                    OpenTables.Add(newTable);
                    CurrentTable = newTable;
                    // Must run after CurrentTable is set, because AddCheck adds the new check to
                    // CurrentTable.Children, and the First call two lines below needs that check
                    // to exist.
                    AddCheck(null);
                    newTable.IsExpanded = true;
                    newTable.Children.First().IsSelected = true;
                    RaisePropertyChanged(() => OpenTables);
                    RaisePropertyChanged(() => CurrentTable);
                    RaisePropertyChanged(() => CurrentCheck);
                }
            }
        }
        bool IsAddTableEnabled(object param)
        {
            return (CurrentEmployeeOps != null);
        }

        /// <summary>
        /// Sends AddCheckCommand and wraps whichever check CommandAction then reports as current.
        /// The check is added under CurrentTable but does not become CurrentCheck.
        /// </summary>
        void AddCheck(object param)
        {
            var cmd = new AddCheckCommand();
            TestWindowVM.ExecuteCommand(cmd);
            var newCheck = new CheckVM(CurrentTable, CommandAction.CurrentCheck);
            CurrentTable.Children.Add(newCheck);
            RaisePropertyChanged(() => OpenTables);
            RaisePropertyChanged(() => CurrentTable);
            RaisePropertyChanged(() => CurrentCheck);
        }
        bool IsAddCheckEnabled(object param)
        {
            return (CurrentTable != null);
        }

        /// <summary>
        /// SetTableCommand makes this table current before CloseTableCommand runs. Afterwards, the
        /// table CommandAction reports as current is matched by TableDef Id and selected if it is
        /// still open; the check is then cleared in every case.
        /// </summary>
        void CloseTable(object param)
        {
            TableVM tableToClose = CurrentTable;
            var tableCmd = new SetTableCommand(CurrentTable.TableOps.TableDef);
            TestWindowVM.ExecuteCommand(tableCmd);
            var cmd = new CloseTableCommand();
            TestWindowVM.ExecuteCommand(cmd);
            OpenTables.Remove(tableToClose);
            CurrentTable = null;
            foreach (var tableVM in OpenTables)
            {
                if (tableVM.TableOps.TableDef.Id == CommandAction.CurrentTable.TableDef.Id)
                {
                    CurrentTable = tableVM;
                    break;
                }
            }
            CurrentCheck = null;
        }
        bool IsCloseTableEnabled(object param)
        {
            return (CurrentTable != null);
        }

        /// <summary>
        /// Table first, then the check's index within that table: SetCheckCommand picks the check
        /// by its index, so the table must already be current. The closed check is only refreshed,
        /// not removed, and the table's first check is selected afterwards.
        /// </summary>
        void CloseCheck(object param)
        {
            CheckVM checkToClose = CurrentCheck;
            TableVM table = CurrentTable;
            var tableCmd = new SetTableCommand(CurrentTable.TableOps.TableDef);
            TestWindowVM.ExecuteCommand(tableCmd);
            var checkCmd = new SetCheckCommand(table.GetCheckIndex(checkToClose));
            TestWindowVM.ExecuteCommand(checkCmd);
            var cmd = new CloseCheckCommand();
            TestWindowVM.ExecuteCommand(cmd);
            checkToClose.UpdateEntries();
            RaisePropertyChanged(() => OpenTables);
            CurrentCheck = CurrentTable.Children.FirstOrDefault();
        }
        bool IsCloseCheckEnabled(object param)
        {
            return (CurrentCheck != null);
        }

        /// <summary>
        /// After making the table and check current, applies CurrentComp to the indexes of the
        /// selected entries, together with the manager on duty and the Amount, Unit and Name
        /// fields.
        /// </summary>
        void ApplyComp(object param)
        {
            CheckVM checkToConfirm = CurrentCheck;
            TableVM table = CurrentTable;
            var tableCmd = new SetTableCommand(CurrentTable.TableOps.TableDef);
            TestWindowVM.ExecuteCommand(tableCmd);
            var checkCmd = new SetCheckCommand(table.GetCheckIndex(checkToConfirm));
            TestWindowVM.ExecuteCommand(checkCmd);
            IList<int> entryIndexList = checkToConfirm.GetSelectedEntryIndexList(CurrentEntries);
            var cmd = new ApplyCompCommand(CurrentComp, ManagerOnDuty, Amount, Unit, Name, entryIndexList);
            TestWindowVM.ExecuteCommand(cmd);
            checkToConfirm.UpdateEntries();
        }
        bool IsApplyCompEnabled(object param)
        {
            return (CurrentCheck != null);
        }

        /// <summary>
        /// Reads the first selected entry; with none selected it does nothing, and a selected entry
        /// that is not a comp leaves the check unchanged apart from the refresh.
        /// </summary>
        void DeleteComp(object param)
        {
            // An empty selection returns before any command is sent, so nothing is made current.
            if (CurrentEntries.Count == 0)
                return;
            CheckVM checkToConfirm = CurrentCheck;
            TableVM table = CurrentTable;
            var tableCmd = new SetTableCommand(CurrentTable.TableOps.TableDef);
            TestWindowVM.ExecuteCommand(tableCmd);
            var checkCmd = new SetCheckCommand(table.GetCheckIndex(checkToConfirm));
            TestWindowVM.ExecuteCommand(checkCmd);
            // Only the first selected entry is used; if it is not a CompVM, no delete is sent.
            CompVM compVM = CurrentEntries[0] as CompVM;
            if (compVM != null)
            {
                var cmd = new DeleteCompCommand(compVM.Comp, ManagerOnDuty);
                TestWindowVM.ExecuteCommand(cmd);
            }
            checkToConfirm.UpdateEntries();
        }
        bool IsDeleteCompEnabled(object param)
        {
            return (CurrentCheck != null);
        }

        /// <summary>
        /// Follows the same steps as ApplyComp, but passes CurrentPromo, Amount and Ident to
        /// ApplyPromoCommand.
        /// </summary>
        void ApplyPromo(object param)
        {
            CheckVM checkToConfirm = CurrentCheck;
            TableVM table = CurrentTable;
            var tableCmd = new SetTableCommand(CurrentTable.TableOps.TableDef);
            TestWindowVM.ExecuteCommand(tableCmd);
            var checkCmd = new SetCheckCommand(table.GetCheckIndex(checkToConfirm));
            TestWindowVM.ExecuteCommand(checkCmd);
            IList<int> entryIndexList = checkToConfirm.GetSelectedEntryIndexList(CurrentEntries);
            var cmd = new ApplyPromoCommand(CurrentPromo, ManagerOnDuty, Amount, Ident, entryIndexList);
            TestWindowVM.ExecuteCommand(cmd);
            checkToConfirm.UpdateEntries();
        }
        bool IsApplyPromoEnabled(object param)
        {
            return (CurrentCheck != null);
        }

        /// <summary>
        /// Reads the first selected entry; with none selected it does nothing, and a selected entry
        /// that is not a promo removes nothing.
        /// </summary>
        void DeletePromo(object param)
        {
            if (CurrentEntries.Count == 0)
                return;
            CheckVM checkToConfirm = CurrentCheck;
            TableVM table = CurrentTable;
            var tableCmd = new SetTableCommand(CurrentTable.TableOps.TableDef);
            TestWindowVM.ExecuteCommand(tableCmd);
            var checkCmd = new SetCheckCommand(table.GetCheckIndex(checkToConfirm));
            TestWindowVM.ExecuteCommand(checkCmd);
            PromoVM promoVM = CurrentEntries[0] as PromoVM;
            if (promoVM != null)
            {
                var cmd = new DeletePromoCommand(promoVM.Promo, ManagerOnDuty);
                TestWindowVM.ExecuteCommand(cmd);
            }
            checkToConfirm.UpdateEntries();
        }
        bool IsDeletePromoEnabled(object param)
        {
            return (CurrentCheck != null);
        }


        #endregion //Commands

        /// <summary>
        /// Rebuilt by each LoadItems call and null until the first FillData.
        /// </summary>
        public Dictionary<long, Item> ItemsById
        {
            get;
            private set;
        }
    }
}
