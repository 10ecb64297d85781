/*
 * Drives stress and timing tests against one entity connection and exposes the results for
 * binding. The connection's BackOnline and WentOffline events and a ReadyStateChangedWrapper on
 * its client decide when login data and the start table are filled or cleared. Commands registered
 * in InitCommands start two background loops: a login, read and logout cycle, and a repeated
 * open-tables read. Each loop runs until its running flag is cleared, and a third command times
 * reads of definition lists. Every result line is inserted at the top of Timings, and each insert
 * raises a Timings change for bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Diagnostics;

using AtgConnect;
using TalbeZo.Commands;
using TalbeZo.UserControls;
using AtgUX;
using TelteBex;
using TalbeZo.Connections;

using Debug = System.Diagnostics.Debug;

namespace TalbeZo.ViewModels
{
    class StressTestVM : BindableObject, ITestWindowPanelVM
    {
      #region Constants
        /// <summary>
        /// Serves as the millisecond sleep between test phases and passes, and also as the number
        /// of Name reads per table in GetAllTablesTest.
        /// </summary>
        const int WAIT_FOR_FENVIVIA = 100;
      #endregion
        /// <summary>
        /// This panel's wrapper; each BackOnline unsubscribes it before subscribing a new one.
        /// </summary>
        ReadyStateChangedWrapper readyStateWrapper;

        /// <summary>
        /// Created on the first WindowPanel read by GetWindowPanel and reused after that.
        /// </summary>
        UserControl _WindowPanel;
        ConnectionBase<IAlohaEntities> _AlohaEntities;
        LoginVM _loginVM;
        /// <summary>
        /// Number of consecutive table ids AddTables works through, counting up from
        /// StartTableDef.Id.
        /// </summary>
        int _numTables;
        /// <summary>
        /// Set to the first table definition when data is filled, and set back to null when the
        /// client is not ready or goes offline.
        /// </summary>
        TableDefinition _startTableDef;
        Visibility _stressTestVisibility = Visibility.Collapsed;

        /// <summary>
        /// Result lines, newest first, because every writer inserts at index 0.
        /// </summary>
        SafeObservable<string> _timings;
        
        /// <summary>
        /// Each background loop runs while its flag is true, so clearing the flag through a stop
        /// command ends the loop at its next check.
        /// </summary>
        bool _isTableTestRunning;
        bool _isGetAllTablesTestRunning;

        /// <summary>
        /// Started as background threads, so a test that is still running does not keep the process
        /// alive on exit.
        /// </summary>
        Thread _tableTestThread;
        Thread _getAllTablesThread;

        public string PanelName
        {
            get { return string.Format("Stress Tests({0})", _AlohaEntities.Name); }
        }

        public UserControl WindowPanel
        {
            get
            {
                UserControl panel = GetWindowPanel();

                // Dispatcher.Invoke is synchronous, so the DataContext is set on the UI thread
                // before the panel is returned, even if this getter runs on another thread.
                Application.Current.Dispatcher.Invoke( (Action<object>)delegate(object dc)
                    {
                        UserControl localPanel = panel;
                        localPanel.DataContext = dc;
                    }, this);
                return panel;
            }
        }
        
        public string Status 
        { 
            get
            {
                // The product version is read only while enabled; any other state shows "Offline".
                if (IsEnabled)
                    return "Online " + _AlohaEntities.Client.AtgInfo.ProductVersion.ToString();
                return "Offline";
            }
        }

        public bool IsEnabled
        {
            // Needs both the connection online and its client ready; Status, TableDefinitions and
            // the run, add and timing commands all depend on this same test.
            get { return _AlohaEntities.IsOnline && _AlohaEntities.Client.IsReady; }
        }
      #region Debout
        static ILogWriter Debout
        {
            get { return TestWindowVM.Debout; }
        }
      #endregion
        private UserControl GetWindowPanel()
        {
            if (_WindowPanel == null)
                _WindowPanel = new StressTest();
            return _WindowPanel;
        }
        
        public StressTestVM(TalbeZo.Connections.ConnectionBase<IAlohaEntities> alohaEntities)
        {
          #region Debout_WriteFunctionStart
            Debout.WriteFunctionStart("StressTestVM(ctor)",alohaEntities.Name);
          #endregion

            try
            {
                _timings = new SafeObservable<string>();
                // Every change to Timings raises a Timings property change, so bound lists refresh
                // as lines are inserted.
                _timings.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_timings_CollectionChanged);

                _AlohaEntities = alohaEntities;
                _AlohaEntities.BackOnline += _AlohaEntities_BackOnline;
                _AlohaEntities.WentOffline += _AlohaEntities_WentOffline;
                // A connection that is already online gets the same subscription and data fill it
                // would get from a later BackOnline event.
                if (_AlohaEntities.IsOnline)
                    _AlohaEntities_BackOnline();
            }
            catch (Exception e)
            {
              #region Debout_WriteException
                // Setup failures are logged and swallowed, so the object is still built, possibly
                // without its event handlers.
                Debout.WriteException("StressTestVM(ctor)",(Exception)e,".ctor",106);
              #endregion
            }

          #region Debout_WriteFunctionEnd
            Debout.WriteFunctionEnd("StressTestVM(ctor)");
          #endregion
        }

        void _AlohaEntities_WentOffline()
        {
            // Drops login data and the start table, then raises Status and IsEnabled so bindings
            // read them again.
            ClearData();
            RaisePropertyChanged(() => Status);
            RaisePropertyChanged(() => IsEnabled);
        }

        void _AlohaEntities_BackOnline()
        {
            // Detaches the previous wrapper from the client and from this handler before creating
            // a new one, so repeated BackOnline calls leave a single subscription chain.
            if (readyStateWrapper != null)
            {
                _AlohaEntities.Client.ReadyStateChanged -= readyStateWrapper.ReadyStateChangedHander;
                readyStateWrapper.ReadyStateChanged -= Remote_ReadyStateChanged;
            }
            readyStateWrapper = new ReadyStateChangedWrapper();
            _AlohaEntities.Client.ReadyStateChanged += readyStateWrapper.ReadyStateChangedHander;
            readyStateWrapper.ReadyStateChanged += Remote_ReadyStateChanged;

            // The client's current ready state sets the initial data; later changes arrive through
            // Remote_ReadyStateChanged.
            if (_AlohaEntities.Client.IsReady)
                FillData();
            else
                ClearData();

            RaisePropertyChanged(() => Status);
            RaisePropertyChanged(() => IsEnabled);
        }

        void Remote_ReadyStateChanged(ReadyStateChangedArgs args)
        {            
            // A true new state fills data and a false one clears it, the same choice BackOnline
            // makes from IsReady.
            if (args.NewState)
                FillData();
            else
                ClearData();

            RaisePropertyChanged(() => Status);
            RaisePropertyChanged(() => IsEnabled);
        }

        private void FillData()
        {
          #region Debout_WriteFunctionStart
            Debout.WriteFunctionStart("StressTestVM.FillData");
          #endregion
            try
            { 
                // A new LoginVM on each fill; while it is non-null, RunTableTest and AddTables can
                // be enabled.
                _loginVM = new LoginVM(_AlohaEntities.Client);

                // FirstOrDefault gives null for an empty list, which keeps AddTables disabled. The
                // field is assigned directly, so no StartTableDef change is raised here.
                _startTableDef = _AlohaEntities.Client.TableDefinitions.FirstOrDefault();

                RaisePropertyChanged( () => TableDefinitions);
            }
            catch (Exception e)
            {
              #region Debout_WriteException
                Debout.WriteException("StressTestVM.FillData",(Exception)e,"FillData",163);
              #endregion
            }
          #region Debout_WriteFunctionEnd
            Debout.WriteFunctionEnd("StressTestVM.FillData");
          #endregion
        }

        void _timings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => Timings);
        }

        private void ClearData()
        {
          #region Debout_WriteFunctionStart
            Debout.WriteFunctionStart("StressTestVM.ClearData");
          #endregion
            try
            {
                _loginVM = null;

                _startTableDef = null;
                
                // With IsEnabled false, TableDefinitions now reads null.
                RaisePropertyChanged( () => TableDefinitions);
            }
            catch (Exception e)
            {
              #region Debout_WriteException
                Debout.WriteException("StressTestVM.ClearData",(Exception)e,"ClearData",185);
              #endregion
            }
          #region Debout_WriteFunctionEnd
            Debout.WriteFunctionEnd("StressTestVM.ClearData");
          #endregion
        }

        public LoginVM LoginVM
        {
            get { return _loginVM; }
        }

        public IList<TableDefinition> TableDefinitions 
        {
            get
            {
                if (IsEnabled)
                    return _AlohaEntities.Client.TableDefinitions;
                return null;
            }
        }

        public int NumTables
        {
            get { return _numTables; }
            set
            {
                if (_numTables != value)
                {
                    _numTables = value;
                    RaisePropertyChanged(() => NumTables);
                }
            }
        }

        public TableDefinition StartTableDef
        {
            get { return _startTableDef; }
            set
            {
                if (_startTableDef != value)
                {
                    _startTableDef = value;
                    RaisePropertyChanged(() => StartTableDef);
                }
            }
        }

        public Visibility StressTestVisibility
        {
            get { return _stressTestVisibility; }
            set
            {
                if (_stressTestVisibility != value)
                {
                    _stressTestVisibility = value;
                    RaisePropertyChanged(() => StressTestVisibility);
                }
            }
        }

        public SafeObservable<string> Timings
        {
            get { return _timings; }
        }

        public bool IsTableTestRunning
        {
            get { return _isTableTestRunning; }
            set
            {
                if (_isTableTestRunning != value)
                {
                    _isTableTestRunning = value;
                    RaisePropertyChanged(() => IsTableTestRunning);
                }
            }
        }

        public bool IsGetAllTablesTestRunning
        {
            get { return _isGetAllTablesTestRunning; }
            set
            {
                if (_isGetAllTablesTestRunning != value)
                {
                    _isGetAllTablesTestRunning = value;
                    RaisePropertyChanged(() => IsGetAllTablesTestRunning);
                }
            }

        }

        /// <summary>
        /// Registers each command name with its execute method and its can-execute predicate.
        /// </summary>
        protected override void InitCommands()
        {
            base.InitCommands();
            Commands.AddCommand("RunTableTest", RunTableTest, IsRunTableTestEnabled);
            Commands.AddCommand("StopTableTest", StopTableTest, IsStopTableTestEnabled);

            Commands.AddCommand("AddTables", AddTables, IsAddTablesEnabled);

            Commands.AddCommand("GetAllTablesStart", GetAllTablesStart, IsGetAllTablesStartEnabled);
            Commands.AddCommand("GetAllTablesEnd", GetAllTablesEnd, IsGetAllTablesEndEnabled);

            Commands.AddCommand("ReadDataTiming", ReadDataTiming, IsReadDataTimingEnabled);
            
        }

        #region RunTableTest, StopTableTest
        bool IsRunTableTestEnabled(object param)
        {
            // LoginVM exists only between a FillData and the next ClearData, so the client must be
            // ready.
            return (!_isTableTestRunning && IsEnabled && LoginVM != null);
        }

        void RunTableTest(object param)
        {
            // The flag is set before the thread starts, so the loop's first check sees true and
            // the run command turns off.
            IsTableTestRunning = true;
            _tableTestThread = new Thread(TableTest);
            _tableTestThread.Name = "TableTest";
            _tableTestThread.IsBackground = true;
            _tableTestThread.Start();
        }

        /// <summary>
        /// Each pass logs in with the current LoginVM selections, collects open and team tables,
        /// reads them, reads every check's entries, then logs out. Each phase is timed with the one
        /// shared stopwatch.
        /// </summary>
        void TableTest()
        {
            Stopwatch sw = new Stopwatch();
            while (IsTableTestRunning)
            {
                #region LogIn
                sw.Start();
                // Login values are read from LoginVM on every pass, so a selection changed during
                // a run applies from the next pass.
                ITerminalOps terminalOps = _AlohaEntities.Client.FindTerminalOps(LoginVM.CurrentTerminal.Id);

                LogInCommand cmd = new LogInCommand(LoginVM.CurrentTerminal, terminalOps, 
                    LoginVM.CurrentEmployee, LoginVM.EmployeePassword, LoginVM.EmployeeMagcard, LoginVM.CurrentJobCode,false);

                TestWindowVM.ExecuteCommand(cmd);

                CaptureTime("LogIn", sw);
                #endregion
                #region Get Tables
                sw.Start();
                // The logged-in employee is taken from CommandAction.CurrentTerminal after the
                // login command has run.
                IEmployeeOps employee = CommandAction.CurrentTerminal.CurrentLoggedInEmployee;
                if (employee == null)
                {
                    Debout.Write(LogSeverityLevel.Error, "Could not log in emp {0}", LoginVM.CurrentEmployee.Id);
                    // Clearing the flag and continuing makes the while check fail, so the loop
                    // ends and "Done" is inserted.
                    StopTableTest(null);
                    continue;
                }
                List<ITableOps> tableOpsList = new List<ITableOps>();
                foreach (ITableOps to in employee.OpenTables)
                    tableOpsList.Add(to);
                foreach (ITableOps to in employee.TeamTables)
                    tableOpsList.Add(to);
                Debout.Write("Retrieved {0} tables", tableOpsList.Count);
                CaptureTime("GetTables", sw);
                #endregion

                #region READ_TABLE_NAMES
                sw.Start();
                foreach (ITableOps to in tableOpsList)
                    GetTableInfo(to);
                CaptureTime("Read Table Names", sw);
                #endregion

                #region RetrieveChecks
                sw.Start();
                foreach (ITableOps to in tableOpsList)
                {
                    IList<ICheckOps> checkOpsList = to.GetChecks();
                    foreach (ICheckOps co in checkOpsList)
                        co.GetEntries();
                }
                CaptureTime("Get All Check info", sw);

                // Pauses WAIT_FOR_FENVIVIA milliseconds before logout; the check phase's time was
                // already captured, so the pause is not in it.
                Thread.Sleep(WAIT_FOR_FENVIVIA);
                #endregion
                #region LogOff
                sw.Start();
                LogOutCommand logoutCmd = new LogOutCommand();
                TestWindowVM.ExecuteCommand(logoutCmd);
                CaptureTime("LogOut", sw);
                Thread.Sleep(WAIT_FOR_FENVIVIA);
                #endregion
            }
            // Inserted after the loop ends, whether it was stopped by command or by a failed
            // login.
            Timings.Insert(0, "Done");
        }

        /// <summary>
        /// Reads id, name, definition, saved-card state and checks from one table, inside the "Read
        /// Table Names" timing. The id is replaced by the definition's id when the table has a
        /// definition.
        /// </summary>
        void GetTableInfo(ITableOps t)
        {
            int id = t.Id; 
            string name = t.Name;
            TableDefinition td = t.TableDef;
            if (td != null)
            {
                id = td.Id;
            }
            bool isSaved;
            t.IsSavedCardAttached(out isSaved);
            IList<ICheckOps> checkOpsList = t.GetChecks();
        }

        /// <summary>
        /// Stops the stopwatch and inserts "title - hh:mm:ss.cc" at the top of Timings. For
        /// example, 1 minute 2.345 seconds gives "LogIn - 00:01:02.34", because 345 ms / 10 = 34
        /// hundredths; whole days are not shown.
        /// </summary>
        void CaptureTime(string title, Stopwatch sw)
        {
            sw.Stop();
            TimeSpan elapsed = sw.Elapsed;

            string m1 = string.Format("{4} - {0:00}:{1:00}:{2:00}.{3:00}"
                , elapsed.Hours
                , elapsed.Minutes
                , elapsed.Seconds
                , elapsed.Milliseconds / 10
                , title);
            Timings.Insert(0, m1);
            Debout.Write(m1);
            // Sleep(0) gives up the rest of the time slice to other ready threads.
            Thread.Sleep(0);
            // Reset zeroes the stopwatch, so the next Start times only the next phase rather than
            // adding to the last one.
            sw.Reset();
        }

        bool IsStopTableTestEnabled(object param)
        {
            return _isTableTestRunning;
        }

        void StopTableTest(object param)
        {
            IsTableTestRunning = false;
        }
        #endregion
        #region AddTables
        bool IsAddTablesEnabled(object param)
        {
            // Besides the table-test conditions, AddTables also needs a start table.
            return (!_isTableTestRunning && IsEnabled && LoginVM != null && StartTableDef != null);
        }

        /// <summary>
        /// Runs synchronously in the command call: it logs in once, adds a table and a check for
        /// each id, then logs out.
        /// </summary>
        void AddTables(object param)
        {
            ITerminalOps terminalOps = _AlohaEntities.Client.FindTerminalOps(LoginVM.CurrentTerminal.Id);

            LogInCommand logInCmd = new LogInCommand(LoginVM.CurrentTerminal, terminalOps,
                LoginVM.CurrentEmployee, LoginVM.EmployeePassword, LoginVM.EmployeeMagcard, LoginVM.CurrentJobCode, false);
            TestWindowVM.ExecuteCommand(logInCmd);

            // for each table, add a check and a table for the specified table def
            int startTableNum = StartTableDef.Id;
            // Ids are consecutive from the start table. Start id 10 with NumTables 3 uses 10, 11
            // and 12; NumTables 0 only logs in and out.
            for (int i = 0; i < NumTables; i++)
            {
                TableDefinition td = _AlohaEntities.Client.FindTableDefinition(startTableNum + i);
                AddTableCommand addTableCmd = new AddTableCommand(td, 2);
                TestWindowVM.ExecuteCommand(addTableCmd);

                AddCheckCommand addCheckCmd = new AddCheckCommand();
                TestWindowVM.ExecuteCommand(addCheckCmd);
            }

            LogOutCommand logout = new LogOutCommand();
            TestWindowVM.ExecuteCommand(logout);
        }
        #endregion
        #region GetAllTablesStart, GetAllTablesEnd
        bool IsGetAllTablesStartEnabled(object param)
        {
            return (!IsGetAllTablesTestRunning);
        }

        void GetAllTablesStart(object param)
        {
            IsGetAllTablesTestRunning = true;
            _getAllTablesThread = new Thread(GetAllTablesTest);
            _getAllTablesThread.Name = "GetAllTablesTest";
            _getAllTablesThread.IsBackground = true;
            _getAllTablesThread.Start();
        }

        void GetAllTablesTest()
        {
            try
            {
                ITerminalOps term = null;
                // Picks the first terminal whose data is not marked as a server terminal.
                foreach (ITerminalOps to in _AlohaEntities.Client.TerminalOps)
                    if (!to.Data.IsServerTerminal)
                    {
                        term = to;
                        break;
                    }
                // With no such terminal, the method logs and returns, and the finally block clears
                // the running flag.
                if (term == null)
                {
                    Debout.Write("Did not find terminalOps");
                    return;
                }

                int count = 0;
                while (IsGetAllTablesTestRunning)
                {

                    count++;
                    IList<ITableOps> tableOpsList = term.GetAllOpenTables();

                    // Reads each table's Name WAIT_FOR_FENVIVIA (100) times per pass.
                    foreach (ITableOps to in tableOpsList)
                        for (int i = 0; i < WAIT_FOR_FENVIVIA; i++)
                        {
                            string name = to.Name;
                        }
                    // The table list fetched in this pass is closed before the next
                    // GetAllOpenTables call.
                    term.CloseTableOps(tableOpsList);
                    // Reports only on every tenth pass, for example passes 10 and 20, to limit
                    // Timings growth.
                    if (count % 10 == 0)
                    {
                        var message = String.Format("Processed GetAllTables {0} times", count);
                        Timings.Insert(0, message);
                        Debout.Write(message);
                    }

                    Thread.Sleep(WAIT_FOR_FENVIVIA);
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("GetAllTablesTest", e, "GetAllTablesTest", 643);
            }
            finally
            {
                // Runs after a stop, after a missing terminal and after an exception, so the start
                // command turns back on.
                IsGetAllTablesTestRunning = false;
            }
        }

        bool IsGetAllTablesEndEnabled(object param)
        {
            return IsGetAllTablesTestRunning;
        }

        void GetAllTablesEnd(object param)
        {
            IsGetAllTablesTestRunning = false;
        }
        #endregion


        bool IsReadDataTimingEnabled(object param)
        {
            // The same condition IsEnabled uses.
            return _AlohaEntities.IsOnline && _AlohaEntities.Client.IsReady;
        }

        /// <summary>
        /// Runs synchronously on the calling thread. It first records which of the four lists are
        /// selected, then times RepeatCount passes that read each selected client list.
        /// </summary>
        void ReadDataTiming(object param)
        {
            Timings.Insert(0, "Read Data Timing Test Started");
            Timings.Insert(0, string.Format("Tables: {0}, Items: {1}, Tenders {2}, Terminals: {3}"
                , _readTables, _readItems, _readTenders, _readTerminals));

            Stopwatch total = new Stopwatch();
            total.Start();

            Stopwatch sw = new Stopwatch();
            // Each pass gets its own line: with RepeatCount 50 these are "GetData 0" through
            // "GetData 49". A count of 0 or less records only the header lines and the total.
            for (int i = 0; i < RepeatCount; i++)
            {
                sw.Start();
                if (_readTables)
                {
                    IList<TableDefinition> tl = _AlohaEntities.Client.TableDefinitions;
                }
                if (_readItems)
                {
                    IList<ItemDefinition> il = _AlohaEntities.Client.Items;
                }
                if (_readTenders)
                {
                    IList<TenderDefinition> tl = _AlohaEntities.Client.Tenders;
                }
                if (_readTerminals)
                {
                    IList<TerminalDefinition> tl = _AlohaEntities.Client.Terminals;
                }
                CaptureTime(string.Format("GetData {0}", i), sw);
            }

            // The total also includes the time CaptureTime spends recording each pass.
            CaptureTime("Read Data Timing Finished", total);
        }

        #region ReadTables
        /// <summary>
        /// All four read flags start true and RepeatCount starts at 50, so the timing test reads
        /// every list 50 times unless the bindings change them.
        /// </summary>
        private bool _readTables = true;
        public bool ReadTables
        {
            get { return _readTables; }
            set
            {
                if (_readTables != value)
                {
                    _readTables = value;
                    RaisePropertyChanged(() => ReadTables);
                }
            }
        }
        #endregion
        #region ReadItems
        private bool _readItems = true;
        public bool ReadItems
        {
            get { return _readItems; }
            set
            {
                if (_readItems != value)
                {
                    _readItems = value;
                    RaisePropertyChanged(() => ReadItems);
                }
            }
        }
        #endregion
        #region ReadTenders
        private bool _readTenders = true;
        public bool ReadTenders
        {
            get { return _readTenders; }
            set
            {
                if (_readTenders != value)
                {
                    _readTenders = value;
                    RaisePropertyChanged(() => ReadTenders);
                }
            }
        }
        #endregion
        #region ReadTerminals
        private bool _readTerminals = true;
        public bool ReadTerminals
        {
            get { return _readTerminals; }
            set
            {
                if (_readTerminals != value)
                {
                    _readTerminals = value;
                    RaisePropertyChanged(() => ReadTerminals);
                }
            }
        }
        #endregion
        #region RepeatCount
        private int _repeatCount = 50;
        public int RepeatCount
        {
            get { return _repeatCount; }
            set
            {
                if (_repeatCount != value)
                {
                    _repeatCount = value;
                    RaisePropertyChanged(() => RepeatCount);
                }
            }
        }
        #endregion
    }
}
