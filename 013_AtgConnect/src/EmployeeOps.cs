/*
 * Wraps one POS employee. It pairs the Employee record with the TerminalOps it was created through
 * and carries out clock-in and clock-out, checkout, table lookup and transfer, cash drawer work,
 * access checks, clock-in messages, tips and table combining. The status properties keep no copy
 * of their own: each one reads the employee's live FenviviaObject from the base class, and each
 * action calls a COM interface fetched from AlohaConnectFactory at that moment. Table, check and
 * shift wrappers are looked up with FindNestedOpsById and added to NestedOps the first time they
 * are built, so repeated lookups return the same object. Open and incoming table ids come from a
 * serialized EmployeeDto when the serializer or POS version allows it, and from FenviviaEnum walks
 * otherwise. Most public methods catch exceptions and report them in an AtgResult rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using TelteBex;
using AtgConnect.Helpers;

namespace AtgConnect
{
    /// <summary>
    /// One instance per employee. The base class is given the employee id and the FENVIVIA_EMPLOYEE
    /// object type, and Id and GetFenviviaObject, which almost every member here uses, come from
    /// that base.
    /// </summary>
    internal class EmployeeOps : OpsBase, IEmployeeOps
    {
        /// <summary>
        /// The Employee record passed at construction. It is never reassigned, and it is read for
        /// TeamMembers and AvailableJobCodes when finding team tables, shifts and access levels.
        /// </summary>
        private Employee _data;
        /// <summary>
        /// The terminal this object acts through. Its Id or Data.Id is passed as the terminal
        /// argument of most COM calls, and it is handed to every TableOps and CheckOps created
        /// here.
        /// </summary>
        private TerminalOps _term;
        /// <summary>
        /// Filled lazily by EmployeeMenu. It stays null until a lookup with a positive login
        /// terminal succeeds, so a failed lookup is tried again on the next read.
        /// </summary>
        private Menu _employeeMenu = null;
        
        /// <summary>
        /// emp must not be null: emp.Id is read for the base constructor before the body runs.
        /// </summary>
        public EmployeeOps(Employee emp, TerminalOps term)
		    : base(emp.Id, TelteBex.COMEnums.FENVIVIA_EMPLOYEE)
	    {
            _data = emp;
            _term = term;
        }

        /// <summary>
        /// Gets the Employee dto associated with this employee
        /// </summary>
        public Employee Data { get { return _data; } }
        /// <summary>
        /// Clocks the employee in using the JobcodeId specified
        /// </summary>
        /// <param name="jobcodeId"> Jobcode for the employee to clock in with</param>
        /// <returns> Result code with Success or Failure</returns>
        public AtgResult ClockIn(int jobcodeId)
        {
			// Logs the call and its argument, then clocks in only when the POS reports the
			// employee as not clocked in. A second call while already clocked in makes no COM call
			// and returns the untouched default result.
			AlohaEntities.Debout.WriteFunctionStart("ClockIn", new object[] { jobcodeId });

            AtgResult result = new AtgResult();
			// The interface is fetched anew on every call rather than kept in a field.
			AlohaFOHLib.IFenviviaFuncs lFunc = AlohaConnectFactory.GetFenviviaFuncs();
            
            try
            {
                // clock the employee in 
                if (!ClockedIn)
                {
                    // The terminal argument is _term.Data.Id, not the employee's LoginTerminal.
                    lFunc.ClockIn(_term.Data.Id, jobcodeId);
                    
                }
            }
            catch(COMException exception)
            {
                // A COMException is written into the existing result by HandleExceptionResult. Any
                // other exception is logged and replaces the result with one built from the
                // exception.
                AlohaConnectError.HandleExceptionResult("EmployeeOps.ClockIn", result, exception);
            }
            catch (Exception x)
            {
				AlohaEntities.Debout.WriteException("EmployeeOps.ClockIn", x, "ClockIn", 49);
                result = new AtgResult(x);
            }
			// WriteFunctionReturning logs the result and hands back the same object, so it can be
			// returned directly.
			return AlohaEntities.Debout.WriteFunctionReturning("ClockIn", result);
        }

        /// <summary>
        /// Clocks employee out of shift and jobcode
        /// </summary>
        /// <param name="declaredTips">Declared tips for this employee that shift</param>
        /// <returns>Result code with success or failure</returns>
        public AtgResult ClockOut(double declaredTips)
        {
			// Mirror of ClockIn: the ClockOut call is made only while ClockedIn reads true, so
			// clocking out an employee who is not clocked in returns the default result.
			AlohaEntities.Debout.WriteFunctionStart("ClockOut", new object[] { declaredTips });

            AtgResult result = new AtgResult();
            AlohaFOHLib.IFenviviaFuncs lFunc = AlohaConnectFactory.GetFenviviaFuncs();
            
            try
            {
                // clock the employee out
                if(ClockedIn)
                {
                    // declaredTips is passed through unchanged, with no range check.
                    lFunc.ClockOut(_term.Data.Id, declaredTips);
                       
                }
            }
            catch(COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.ClockOut", result, exception);
            }
            catch (Exception x)
            {
				AlohaEntities.Debout.WriteException("EmployeeOps.ClockOut", x, "ClockOut", 73);
                result = new AtgResult(x);
            }
			return AlohaEntities.Debout.WriteFunctionReturning("ClockOut", result);
        }

        /// <summary>
        /// Performs the checkout function on this employee.
        /// </summary>
        /// <param name="declaredCash">Declared Cash</param>
        /// <returns>Result code with success or failure</returns>
        public AtgResult CheckOut(double declaredCash)
        {
			// Unlike ClockIn and ClockOut, checkout is not gated on any state read. The POS
			// receives the call every time and decides whether it is valid.
			AlohaEntities.Debout.WriteFunctionStart("CheckOut", new object[] { declaredCash });

            AtgResult result = new AtgResult();
            AlohaFOHLib.IFenviviaFuncs lFunc = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                // do the checkout
                lFunc.PerformCheckout(_term.Data.Id, declaredCash);
            }
            catch(COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.ClockOut", result, exception);
            }
            catch (Exception x)
            {
				AlohaEntities.Debout.WriteException("EmployeeOps.ClockOut", x, "CheckOut", 94);
                result = new AtgResult(x);
            }
			return AlohaEntities.Debout.WriteFunctionReturning("CheckOut", result);
       }

        /// <summary>
        /// Performs the cashdrawer paid in/out function on this employee.
        /// </summary>
        /// <param name="terminalId">Terminal Id</param>
        /// <param name="employeeId">Processing Employee Id</param>
        /// <param name="managerId">Manager Id</param>
        /// <param name="amount">Amount of Paid In or Out</param>
        /// <param name="petId">Petty Cash Account Id</param>
        /// <param name="printChit">Print Chit</param>
        /// <returns>Result code with success or failure</returns>
        public AtgResult PerformCheckoutPaidInOut(int terminalId, int employeeId, int managerId, double amount, int petId, bool printChit, int drawerId, int tipEmployeeId, double sales)
        {
            // Every id comes from the arguments rather than from this employee or _term, so the
            // call can act for any terminal, employee, manager and drawer the caller names.
            AtgResult result = new AtgResult();
            AlohaFOHLib.IFenviviaFuncs7 lFunc = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                // do the checkout
                lFunc.PerformCashDrawerPaidInOut(terminalId, employeeId, managerId, drawerId, amount, petId, (printChit == true) ? 1 : 0);
            }
            catch (COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.PerformCheckoutPaidInOut", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.PerformCheckoutPaidInOut", x, "PerformCheckoutPaidInOut", 115);
                // A non-COM exception returns a new result at once. A COM error falls through and
                // returns the result filled in by HandleExceptionResult.
                return new AtgResult(x);
            }
            return result;
        }

        /// <summary>
        /// Gets all the open tables for this employee id. This is also used so no need for CloudOps.TransferTable.
        /// </summary>
        /// <returns>List of Tables</returns>
        public IList<ITableOps> OpenTables
        {
            get 
            {
				// Each open table id is mapped to a TableOps. A cached wrapper is reused and a
				// missing one is created and added to NestedOps. For example, with ids [5, 9] and
				// only 5 cached, the list holds the cached 5 and a new 9, and NestedOps grows by
				// one.
				AlohaEntities.Debout.Write("Getting Open Tables for {0}", Id);

                List<ITableOps> list = new List<ITableOps>();

                IList<int> ids = GetOpenTableIds();
                foreach (int id in ids)
                {
                    TableOps table = FindNestedOpsById<TableOps>(id);
                    if (table == null)
                    {
                       table = new TableOps(id, _term);
                       NestedOps.Add(table);
                    }

                    list.Add(table);
                }
                
                // AsReadOnly wraps the list, so callers cannot add or remove tables through the
                // returned IList.
                return list.AsReadOnly(); 
            }
        }

        /// <summary>
        /// Same table walk as OpenTables, and it also gathers a TableOpsInfoBundle for every table,
        /// cached or new. bundles[i] always belongs to the i-th returned table, because both lists
        /// are appended in the same loop pass.
        /// </summary>
        public IList<ITableOps> GetOpenTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles)
        {
            AlohaEntities.Debout.Write("Getting Open Tables with TableOpsInfoBundle for {0}", Id);

            List<ITableOps> list = new List<ITableOps>();
            bundles = new List<TableOpsInfoBundle>();

            IList<int> ids = GetOpenTableIds();
            foreach (int id in ids)
            {
                TableOps table = FindNestedOpsById<TableOps>(id);
                if (table == null)
                {
                    table = new TableOps(id, _term);
                    NestedOps.Add(table);
                }

                TableOpsInfoBundle bundle;
                // The two flags are passed straight to each table to choose which extra data the
                // bundle collects.
                table.GetTableOpsInfoBundle(getEmployees, getHasHeldEntries, out bundle);
                bundles.Add(bundle);
                AlohaEntities.Debout.Write("Got TableOpsInfoBundle {0} for {1}", bundle, id);

                list.Add(table);
            }

            return list.AsReadOnly();
        }

        /// <summary>
        /// Fallback used by GetOpenTableIds when no IAlohaData serializer is available. It walks
        /// the FENVIVIA_OPEN_TABLE enumeration under this employee's object and reads each child's
        /// Id.
        /// </summary>
        private IList<int> GetOpenTableIdsViaFenviviaDepot()
        {
            AlohaEntities.Debout.WriteFunctionStart("EmployeeOps.GetOpenTableIdsViaFenviviaDepot");

            IList<int> ids = new List<int>();

            try
            {
                AlohaFOHLib.FenviviaEnum e = GetFenviviaObject().GetEnum((int)COMEnums.FENVIVIA_OPEN_TABLE);

                foreach (AlohaFOHLib.FenviviaObject t in e)
                {
                    int tableId = t.GetLongVal(FenviviaObjectStrings.Id);
                    ids.Add(tableId);

                    // Sleep(0) gives up the rest of the current time slice to any other ready
                    // thread after each table is read.
                    Thread.Sleep(0);
                }
            }
            catch (COMException ex)
            {
                // A COMException whose ErrorCode matches REC_NOT_FOUND is swallowed without
                // logging, and any other is logged. Either way, the ids read before the failure
                // are returned. REC_NOT_FOUND is a local variable, not a const, so the (int) cast
                // runs unchecked at run time and gives the same negative bit pattern that
                // ErrorCode holds.
                uint REC_NOT_FOUND = 0x80004005;
                if (ex.ErrorCode != (int)REC_NOT_FOUND)
                {
                    AlohaEntities.Debout.WriteException("EmployeeOps.GetOpenTableIdsViaFenviviaDepot", ex, "GetOpenTableIdsViaFenviviaDepot", 194);
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.GetOpenTableIdsViaFenviviaDepot", x, "GetOpenTableIdsViaFenviviaDepot", 199);

            }

            // Ends the method by logging and returning the gathered ids.
            return AlohaEntities.Debout.WriteFunctionReturning("EmployeeOps.GetOpenTableIdsViaFenviviaDepot", ids);
        }

        /// <summary>
        /// Gets all the team tables for this employee id. This is also used
        /// so no need for CloudOps.TransferTable.
        /// </summary>
        /// <returns>List of Tables</returns>
        public IList<ITableOps> TeamTables
        {
            get
            {
                // Wraps the ids from GetTeamTableIds in the same reuse-or-create way as
                // OpenTables. It returns the plain List rather than a read-only wrapper.
                AlohaEntities.Debout.Write(2, "Getting Team Tables for {0}", Id);

                IList<int> ids = GetTeamTableIds();
                IList<ITableOps> tables = new List<ITableOps>();
                foreach (int id in ids)
                {
                    TableOps table = FindNestedOpsById<TableOps>(id);
                    if (table == null)
                    {
                        table = new AtgConnect.TableOps(id, _term);
                        NestedOps.Add(table);
                    }
                    tables.Add(table);
                }

                return tables;
            }
        }

        /// <summary>
        /// Team-table form of the bundle query. bundles is filled in step with the returned tables,
        /// so index i of each list refers to the same table.
        /// </summary>
        public IList<ITableOps> GetTeamTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles)
        {
            AlohaEntities.Debout.Write(2, "Getting Team Tables with TableOpsInfoBundle for {0}", Id);

            IList<int> ids = GetTeamTableIds();
            IList<ITableOps> tables = new List<ITableOps>();
            bundles = new List<TableOpsInfoBundle>();

            foreach (int id in ids)
            {
                TableOps table = FindNestedOpsById<TableOps>(id);
                if (table == null)
                {
                    table = new AtgConnect.TableOps(id, _term);
                    NestedOps.Add(table);
                }
                TableOpsInfoBundle bundle;
                table.GetTableOpsInfoBundle(getEmployees, getHasHeldEntries, out bundle);
                bundles.Add(bundle);
                AlohaEntities.Debout.Write(2, "Got TableOpsInfoBundle {0} for {1}", bundle, id);
                tables.Add(table);
            }

            return tables;
        }

        /// <summary>
        /// Collects the open tables of clocked-in teammates who share the current job's team labor
        /// category, leaving out each teammate's fast-tab tables. It needs the employee to be
        /// clocked in: otherwise CurrentShift is null, the dereference throws, and the outer catch
        /// logs it and returns an empty list.
        /// </summary>
        private IList<int> GetTeamTableIds()
        {
            List<int> ids = new List<int>();
            try
            {
                JobCode currentJob = CurrentShift.EmployeeJob.JobCode;

                AlohaEntities.Debout.Write(2, "Clocked in with JobCode {0}", currentJob);

                // The team labor category for the current job. OnMyTeam treats a null category as
                // matching every clocked-in teammate.
                LaborCategory myTeamLabor = AlohaEntities.Instance.FindLaborCategory(CurrentShift.EmployeeJob.JobCode.TeamLabor);

                // TeamMembers is keyed by job code id. When the current job id has no entry, no
                // teammates are checked and the list stays empty.
                if (Data.TeamMembers.ContainsKey(currentJob.Id))
                {
                    List<int> teamEmployeeIds = Data.TeamMembers[currentJob.Id];

                    foreach (int teamEmpId in teamEmployeeIds)
                    {
                        AlohaEntities.Debout.Write(2, "Checking team Id {0}", teamEmpId);

                        IEmployeeOps teamOps = null;
                        // A teammate is used only when the terminal returns result code 0. The
                        // cast to EmployeeOps below assumes that concrete type, and a failed cast
                        // would end the whole search through the outer catch.
                        AtgResult result = _term.GetEmployeeOps(AlohaEntities.Instance.FindEmployee(teamEmpId), out teamOps);
                        if (result.Code == 0)
                        {
                            // Whether or not the teammate passes OnMyTeam, its EmployeeOps is
                            // disposed once checked.
                            if (OnMyTeam(teamOps, myTeamLabor))
                            {
                                // The teammate's fast-tab ids are read first, and any open table
                                // found in that list is skipped. For example, open tables [3, 4,
                                // 7] with fast-tab [4] add 3 and 7.
                                List<int> fastTabIds = ((EmployeeOps)teamOps).GetEmpFastTabTables();

                                foreach (int tableId in ((EmployeeOps)teamOps).GetOpenTableIds())
                                {
                                    if(fastTabIds.Contains(tableId))
                                    {
                                        AlohaEntities.Debout.Write(3, "Skipping FastTab table Id {0}", tableId);
                                        continue;
                                    }
                                    AlohaEntities.Debout.Write(3, "Table id {0} not fast tab", tableId);
                                    ids.Add(tableId);
                                }
                            }
                            ((EmployeeOps)teamOps).Dispose();
                        }
                    }
                }
                else
                    AlohaEntities.Debout.Write(2, "No team members found for jobcode");
            }
            catch (Exception x)
            {
				AlohaEntities.Debout.WriteException("get_TeamTables", x, "GetTeamTableIds", 317);
            }
            return ids;
        }

        /// <summary>
        /// A teammate counts only when it is clocked in and either no category applies or the
        /// category's JobIds contains the teammate's current job code id. A teammate with job 12
        /// and a category whose JobIds are {10, 12} passes. Job 15 against the same category fails.
        /// </summary>
        private bool OnMyTeam(IEmployeeOps teamOps, LaborCategory teamLaborCategory)
        {
            AlohaEntities.Debout.WriteFunctionStart(3, "OnMyTeam", teamOps, teamLaborCategory);

            bool ans =  teamOps.ClockedIn && (teamLaborCategory == null || 
                                             teamLaborCategory.JobIds.Contains(teamOps.CurrentShift.EmployeeJob.JobCode.Id));

            return AlohaEntities.Debout.WriteFunctionReturning(3, "OnMyTeam", ans); 
        }

        /// <summary>
        /// Reads the fast-tab table ids under this employee's FENVIVIA_FAST_TAB_TABLE enumeration.
        /// GetTeamTableIds calls it on teammates, not on the current employee. REC_NOT_FOUND errors
        /// are handled as in GetOpenTableIdsViaFenviviaDepot.
        /// </summary>
        private List<int> GetEmpFastTabTables()
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "GetEmpFastTabTables");

            AlohaFOHLib.FenviviaEnum fastTabTables = null;
            List<int> ids = new List<int>();

            try
            {
                fastTabTables = GetFenviviaObject().GetEnum((int)COMEnums.FENVIVIA_FAST_TAB_TABLE);

                foreach (AlohaFOHLib.FenviviaObject t in fastTabTables)
                {
                    int tableId = t.GetLongVal(FenviviaObjectStrings.Id);
                    ids.Add(tableId);
                }

                // The count is logged only when the whole enumeration finished without an
                // exception.
                AlohaEntities.Debout.Write(3, "Found {0} fast tab tables", ids.Count);
            }
            catch (COMException ex)
            {
                uint REC_NOT_FOUND = 0x80004005;
                if (ex.ErrorCode != (int)REC_NOT_FOUND)
                {
                    AlohaEntities.Debout.WriteException("EmployeeOps.GetEmpFastTabTables", ex, "GetEmpFastTabTables", 357);
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.GetEmpFastTabTables", x, "GetEmpFastTabTables", 362);

            }

            return AlohaEntities.Debout.WriteFunctionReturning(2, "GetEmpFastTabTables", ids);
        }


        /// <summary>
        /// Gets all the shared tables for this employee id.
        /// </summary>
        /// <returns>List of Tables</returns>
        public IList<ITableOps> SharedTables
        {
            get
            {
				// Shared tables are the employee's incoming tables from GetIncomingTableIds,
				// wrapped and cached as in OpenTables and returned read-only.
				AlohaEntities.Debout.Write("Getting Shared Tables for {0}", Id);

                List<int> tableIds = GetIncomingTableIds();
                List<ITableOps> tables = new List<ITableOps>();

                if (tableIds != null)
                {
                    foreach (int id in tableIds)
                    {
                        TableOps table = FindNestedOpsById<TableOps>(id);
                        if (table == null)
                        {
                            table = new AtgConnect.TableOps(id, _term);
                            NestedOps.Add(table);
                        }

                        tables.Add(table);
                    }
                 }

                 return tables.AsReadOnly(); 
            }
        }

        /// <summary>
        /// Bundle form of SharedTables. It also fills bundles in the same order as the returned
        /// tables.
        /// </summary>
        public IList<ITableOps> GetSharedTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles)
        {
            AlohaEntities.Debout.Write("Getting Shared Tables for {0}", Id);

            List<int> tableIds = GetIncomingTableIds();
            List<ITableOps> tables = new List<ITableOps>();
            bundles = new List<TableOpsInfoBundle>();
            if (tableIds != null)
            {
                foreach (int id in tableIds)
                {
                    TableOps table = FindNestedOpsById<TableOps>(id);
                    if (table == null)
                    {
                        table = new AtgConnect.TableOps(id, _term);
                        NestedOps.Add(table);
                    }
                    TableOpsInfoBundle bundle;
                    table.GetTableOpsInfoBundle(getEmployees, getHasHeldEntries, out bundle);
                    bundles.Add(bundle);
                    AlohaEntities.Debout.Write("Got TableOpsInfoBundle {0} for {1}", bundle, id);
                    tables.Add(table);
                }
            }
            return tables.AsReadOnly();
        }

        /// <summary>
        /// Gets a Table given an id.
        /// </summary>
        /// <param name="tableId">Table Id</param>
        /// <returns>Table object or null if not found</returns>
        public ITableOps FindTable(int tableId)
        {
			// Never checks that the id belongs to this employee or exists in the POS. Any id gets
			// a wrapper, and a new one is added to NestedOps. The result is null only when
			// building the TableOps throws.
			AlohaEntities.Debout.WriteFunctionStart(2, "EmployeeOps.FindTable", new object[] { tableId});

            ITableOps foundTable = null;
            try
            {
                foundTable = FindNestedOpsById<TableOps>(tableId);
                if (foundTable == null)
                {
                    foundTable = new AtgConnect.TableOps(tableId, _term); 
                    NestedOps.Add((TableOps)foundTable);
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.FindTable",x, "FindTable", 440);
            }

			return AlohaEntities.Debout.WriteFunctionReturning("EmployeeOps.FindTable", foundTable);
        }

        /// <summary>
        /// Creates a new check for the table
        /// </summary>
        /// <param name="table">Pointer to the table</param>
        /// <param name="check">Output Parameter to the check created</param>
        /// <returns>Result code with success or failure</returns>
        public AtgResult AddCheck (ITableOps table, out ICheckOps check)
        {
            // check is set to null before the try, so on any failure the caller gets null along
            // with the error result.
            AtgResult result = new AtgResult();
            AlohaFOHLib.IFenviviaFuncs lFunc = AlohaConnectFactory.GetFenviviaFuncs();
            check = null;
            try
            {
                // The terminal argument is LoginTerminal, the terminal the employee is logged
                // into, rather than _term. table.Id is read inside the try, so a null table ends
                // up as a result built from the exception. The new check is registered in
                // NestedOps so it is released with this object's nested ops.
                int retCheckId = lFunc.AddCheck(LoginTerminal, table.Id);
                check = new AtgConnect.CheckOps(retCheckId, _term);
                    
                NestedOps.Add((CheckOps)check);
            }
            catch(COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.AddCheck", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.AddCheck", x, "AddCheck", 466);
                return new AtgResult(x);
            }
            return result;
        }

        /// <summary>
        /// Looks up the menu once and keeps it. After a non-null menu is found it is never re-read,
        /// even if the login terminal changes later.
        /// </summary>
        public Menu EmployeeMenu
        {
            get
            {
                if (_employeeMenu == null)
                {
					AlohaFOHLib.IFenviviaFuncs17 lFunc = AlohaConnectFactory.GetFenviviaFuncs();

					try
					{
						int loginTermId = LoginTerminal;
						// A login terminal of 0 or less means there is no usable login. The lookup
						// is skipped with a warning, and null is returned, so the next read tries
						// again.
						if (loginTermId > 0)
						{
							int menuid = lFunc.GetMenuID(loginTermId);
							_employeeMenu = AlohaEntities.Instance.FindMenu(menuid);
						}
						else
						{
							AlohaEntities.Debout.Write(3, LogSeverityLevel.Warning, "No menu found for employee{0}, invalid login term", Id);
						}
					}
					catch (Exception x)
					{
						AlohaEntities.Debout.WriteException("EmployeeOps.EmployeeMenu", x, "EmployeeMenu", 496);
					}
                }

                return _employeeMenu;
            }
        }

		/// <summary>
		/// Not cached: it asks the POS on every read and passes LoginTerminal without checking it
		/// is positive. An exception is logged and reported as menu id 0.
		/// </summary>
		public int EmployeeMenuId
		{
			get
			{
				AlohaFOHLib.IFenviviaFuncs17 lFunc = AlohaConnectFactory.GetFenviviaFuncs();

				try
				{
					return lFunc.GetMenuID(LoginTerminal);
				}
				catch (Exception x)
				{
					AlohaEntities.Debout.WriteException("EmployeeOps.EmployeeMenu", x, "EmployeeMenuId", 516);
				}

				return 0;
			}
		}

        /// <summary>
        /// Gets the Shift ops for this shift number. 1 based.
        /// </summary>
        /// <param name="shiftNumber"> The Shift number, 1 based. Not zero based.</param>
        /// <returns>Shift Pointer or Null if not found..</returns>
        public IShiftOps GetShift(int shiftNumber)
        {
            // Shift wrappers use SHIFT_BASE plus the 1-based shift number both as their nested-ops
            // id and as the enumeration type, so shift 2 is id SHIFT_BASE + 2. Any exception while
            // fetching or building the shift is logged, and null is returned.
            ShiftOps shiftOps = null;
            try
            {
                shiftOps = FindNestedOpsById<ShiftOps>((int)COMEnums.SHIFT_BASE + shiftNumber);
                if (shiftOps == null)
                {
                    AlohaFOHLib.FenviviaObject shiftObj = GetFenviviaObject()
                            .GetEnum((int)COMEnums.SHIFT_BASE + shiftNumber)
                            .First();

                    
                    shiftOps = new AtgConnect.ShiftOps((int)COMEnums.SHIFT_BASE + shiftNumber, shiftObj); 
                    // The shift's job is matched against the employee's AvailableJobCodes by the
                    // shift's jobcode id. That job later supplies the job code and access level
                    // used by team and access checks.
                    shiftOps.EmployeeJob = HelperFunctions.FindEmployeeJobByShiftJobcodeId(shiftOps.JobcodeId, Data.AvailableJobCodes);

                    NestedOps.Add(shiftOps);
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.GetShift", x, "GetShift", 541);
            }
            return shiftOps;
        }

        /// <summary>
        /// Gets the Shift ops for this employee.
        /// </summary>
        /// <returns>Shift Pointer or Null if not found..</returns>
        public IShiftOps CurrentShift
        {
            // Returns null when not clocked in. Otherwise it returns the newest shift: numbers are
            // 1-based and NumShifts is the count, so NumShifts 3 gives GetShift(3).
            get 
            {
                if (!ClockedIn)
                    return null;

                return GetShift(NumShifts);     
            }
        }

        /// <summary>
        /// Read live from the employee object on every access. No value is cached here.
        /// </summary>
        public int NumShifts
        {
            get
            {
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.NumShifts);
            }
        }

        public bool LoggedIn
        {
            get
            {
                // Only a stored value of exactly 1 counts as logged in. Any other number gives
                // false.
                return (GetFenviviaObject().GetLongVal(FenviviaObjectStrings.LoggedIn) == 1);
            }
        }

        public int LoginTerminal
        {
            get
            {
                // Used as the terminal argument by AddCheck and the menu lookups. EmployeeMenu
                // treats values of 0 or less as no login.
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.LoginTerminal);
            }
        }

        public Boolean ClockedIn
        {
            get
            {
                // Same exactly-1 test as LoggedIn. ClockIn, ClockOut, CurrentShift, OnMyTeam and
                // the table-service access check all depend on it.
                return (GetFenviviaObject().GetLongVal(FenviviaObjectStrings.ClockedIn) == 1);
            }
        }

        public Boolean CheckedOut
        {
            get
            {
                // Read with GetBoolVal, so any nonzero value means true. This differs from the
                // exactly-1 test used by LoggedIn and ClockedIn.
                return (GetFenviviaObject().GetBoolVal(FenviviaObjectStrings.CheckedOut) != 0);
            }
        }

        public Boolean Locked
        {
            get
            {
                // Same nonzero test as CheckedOut.
                return (GetFenviviaObject().GetBoolVal(FenviviaObjectStrings.Locked) != 0);
            }
        }

        public int Lockterminal
        {
            get
            {
                // Lock terminal as stored in the employee object, read live.
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.LockTerm);
            }
        }

        public long Locktime
        {
            get
            {
                // GetLongVal returns an int here, and it is widened to long for the property.
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.LockTime);
            }
        }

        public int TotalGuests
        {
            get
            {
                // Each of these totals is a separate COM read, so reading several of them costs
                // one round trip apiece.
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.TotalGuests);
            }
        }

        public int TotalChecks
        {
            get
            {
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.TotalChecks);
            }
        }

        public double TotalSales
        {
            get
            {
                // The only total read as a double, through GetDoubleVal.
                return GetFenviviaObject().GetDoubleVal(FenviviaObjectStrings.TotalSales);
            }
        }

        public long TotalIntervalSeconds
        {
            get
            {
                // Stored as an int value and widened to long.
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.TotalInterValSeconds);
            }
        }

        public long TotalOpenSeconds
        {
            get
            {
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.TotalOpenSeconds);
            }
        }

        public Boolean OnBreak
        {
            get
            {
                // Nonzero-means-true test, as for CheckedOut.
                return (GetFenviviaObject().GetBoolVal(FenviviaObjectStrings.OnBreak) != 0);
            }
        }

        public Boolean OnDelivery
        {
            get
            {
                return (GetFenviviaObject().GetBoolVal(FenviviaObjectStrings.OnDelivery) != 0);
            }
        }

        public long Inouttime
        {
            get
            {
                // Read live on every access, as the other status properties are.
                return GetFenviviaObject().GetLongVal(FenviviaObjectStrings.InOutTime);
            }
        }

        /// <summary>
        /// Transfers a table from this employee id to another employee id.
        /// </summary>
        /// <param name="tableId">Id of the table to transfer</param>
        /// <param name="toEmployeeId">Id of the employee to transfer to</param>
        /// <returns>Result code with success or failure</returns>
        public AtgResult TransferTable(int tableId, int toEmployeeId)
        {
            // Moves one table from this employee to toEmployeeId. The terminal argument is
            // _term.Id, and this employee's Id is the source.
            AtgResult result = new AtgResult();

            AlohaFOHLib.IFenviviaFuncs24 lFunc24 = AlohaConnectFactory.GetFenviviaFuncs24();
            // The `as` cast gives null when the ARad API object does not implement
            // IARadFenviviaFuncs24, and the branch below depends on that.
            AlohaFOHLib.IARadFenviviaFuncs24 aradFunc24 = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.IARadFenviviaFuncs24;
            

            try
            {
				// The table is transferred through IFenviviaFuncs24 when it is available, and through
				// IARadFenviviaFuncs24 otherwise. When neither exists, the result holds code -1 and no
				// COM call is made.
				if(lFunc24 == null)
				{
					AlohaEntities.Debout.Write(LogSeverityLevel.Warning, "IFenviviaFuncs24 not available using IARadFenviviaFuncs24");

					if (aradFunc24 == null)
					{
						AlohaEntities.Debout.Write(LogSeverityLevel.Error, "IARadFenviviaFuncs24 not available");
						result = new AtgResult(-1, "No interface for table transfer found", "No interface for table transfer found", false);
					}
					else
						aradFunc24.TransferTable(_term.Id, tableId, Id, toEmployeeId);
				}
				else
					lFunc24.TransferTable(_term.Id, tableId, Id, toEmployeeId);
            }
            catch (COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.TransferTable", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.TransferTable", x, "TransferTable", 610);
                return new AtgResult(x);
            }
            finally
            {
				// The finally block logs the table and target employee whether the transfer
				// succeeded, failed or returned early.
				AlohaEntities.Debout.Write(LogSeverityLevel.Data, "TransferTable table:{0} employee:{1}", tableId, toEmployeeId);
            }
            return result;
        }

        public AtgResult AcceptTable(ITableOps sourceTable, ITableOps targetTable)
        {
            // Takes an incoming source table into targetTable through IARadFenviviaFuncs24, using
            // _term.Id and this employee's Id.
            AtgResult result = new AtgResult();

            AlohaFOHLib.IARadFenviviaFuncs24 aradFunc24 = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.IARadFenviviaFuncs24;
            
            try
            {
                if (aradFunc24 == null)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Error, "IARadFenviviaFuncs24 not available");
                }

                // need check to accept into, so create one
                IList<ICheckOps> lChecks = targetTable.GetChecks();
                // The accept needs a check to receive into. When the target has none, one is
                // created through AddCheck. If that fails, its result is returned and no accept
                // call is made, although the finally block still logs.
                if (lChecks.Count == 0)
                {
                    ICheckOps check;
                    result = this.AddCheck(targetTable, out check);
                    if (result.Code != 0)
                        return result;
                }
                
                aradFunc24.AcceptTable(_term.Id, Id, sourceTable.Id, targetTable.Id);
                // The target's cached table definition is reset after the accept, so the next read
                // reloads it from the POS.
                targetTable.ResetTableDef(); // I think this is needed so we get the appropriate table def
            }
            catch (COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.AcceptTable", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.AcceptTable", x, "AcceptTable", 653);
                return new AtgResult(x);
            }
            finally
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Data, "AcceptTable sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable.Id);
            }
            return result;
        }

        public AtgResult AcceptTable(ITableOps sourceTable, out ITableOps targetTable)
        {
            AtgResult result = new AtgResult();

            // The `as` cast gives null when the ARad API object does not implement
            // IARadTableTransfer2.
            AlohaFOHLib.IARadTableTransfer2 aradFunc2 = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.IARadTableTransfer2;

            targetTable = null;

            try
            {
                // The POS returns the id of the table it creates for the transfer. The source's
                // TableDef id is passed, or 0 when the source has none, along with the source's
                // name.
                int newTableId = aradFunc2.AcceptTransfer(_term.Id, Id, sourceTable.Id, 0, sourceTable.TableDef == null ? 0 :sourceTable.TableDef.Id, sourceTable.Name);

                // The new table is resolved through the terminal, not through this employee's
                // NestedOps, and its table definition is reset so it is re-read. targetTable stays
                // null on failure, and the finally log then shows 0.
                targetTable = _term.FindTable(newTableId);
                targetTable.ResetTableDef(); // I think this is needed so we get the appropriate table def
            }
            catch (COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.AcceptTable", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.AcceptTable", x, "AcceptTable", 684);
                return new AtgResult(x);
            }
            finally
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Data, "AcceptTransfer sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable == null ? 0 : targetTable.Id);
            }
            return result;
        }

        public AtgResult AcceptTable(ITableOps sourceTable, TableDefinition tableDefinition, out ITableOps targetTable)
        {
            AtgResult result = new AtgResult();

            AlohaFOHLib.IARadTableTransfer2 aradFunc2 = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.IARadTableTransfer2;

            targetTable = null;

            try
            {
                // Same accept as the overload above, but the target table definition comes from
                // the caller and the name is an empty string.
                int newTableId = aradFunc2.AcceptTransfer(_term.Id, Id, sourceTable.Id, 0, tableDefinition.Id, string.Empty);

                targetTable = _term.FindTable(newTableId);
                targetTable.ResetTableDef(); // I think this is needed so we get the appropriate table def
            }
            catch (COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.AcceptTable", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.AcceptTable", x, "AcceptTable", 714);
                return new AtgResult(x);
            }
            finally
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Data, "AcceptTransfer sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable == null ? 0 : targetTable.Id);
            }
            return result;
        }

        public AtgResult AcceptTable(ITableOps sourceTable, string tabName, out ITableOps targetTable)
        {
            AtgResult result = new AtgResult();

            AlohaFOHLib.IARadTableTransfer2 aradFunc2 = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.IARadTableTransfer2;

            targetTable = null;

            try
            {

				// Accepts into a table named by tabName with table definition 0, rather than into
				// a chosen table definition.
				int newTableId = aradFunc2.AcceptTransfer(_term.Id, Id, sourceTable.Id, 0, 0, tabName);


                targetTable = _term.FindTable(newTableId);
                targetTable.ResetTableDef(); // I think this is needed so we get the appropriate table def

            }
            catch (COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.AcceptTable", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.AcceptTable", x, "AcceptTable", 744);
                return new AtgResult(x);
            }
            finally
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Data, "AcceptTransfer sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable == null ? 0 : targetTable.Id);
            }
            return result;
        }

        #region Revised POS API
 
        /// <summary>
        /// Revised form of PerformCheckoutPaidInOut that takes the terminal from _term and the
        /// employee from this object. manager, drawer and acct must be non-null: their Ids are read
        /// inside the try, so a null becomes an exception result.
        /// </summary>
        public AtgResult PerformCashDrawerPaidInOut(Employee manager, Drawer drawer, double amount, PettyCash acct, bool printChit)
        {
            AtgResult result = new AtgResult();
            AlohaFOHLib.IFenviviaFuncs7 lFunc = AlohaConnectFactory.GetFenviviaFuncs();
            try
            {
                lFunc.PerformCashDrawerPaidInOut(_term.Id, Id, manager.Id, drawer.Id, amount, acct.Id, printChit ? 1 : 0);
            }
            catch (COMException exception)
            {
                AlohaConnectError.HandleExceptionResult("EmployeeOps.PerformCheckoutPaidInOut", result, exception);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.PerformCheckoutPaidInOut", x, "PerformCashDrawerPaidInOut", 769);
                return new AtgResult(x);
            }
            return result;
        }

        #endregion


        #region Cash Drawer functions

        public AtgResult AssignDrawer(int managerId, Drawer drawer, DrawerActions action)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "AssignDrawer", managerId, drawer, action);

            AtgResult result = new AtgResult();
            try
            {

                // Cash drawer calls need the ARad API object to implement SybeDorCashDrawer.
                // Otherwise the result is code -1 and nothing is sent.
                AlohaFOHLib.SybeDorCashDrawer aradApi = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.SybeDorCashDrawer;
                if (aradApi == null)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Warning, "This version of fenvivia does not support cash drawers");

                    result = new AtgResult(-1, "Cash Drawers not supported", "Cash Drawers not supported", false);
                }
                else
                    aradApi.AtgAssignDrawer(managerId, Id, drawer.Id, (int)action);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("AssignDrawer", x, "AssignDrawer", 795);
                result = new AtgResult(x);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(2, "AssignDrawer", result);
        }

        public AtgResult OpenDrawer(Drawer drawer)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "OpenDrawer", drawer);

            AtgResult result = new AtgResult();
            try
            {

                // Same capability check as AssignDrawer. Only the drawer id is sent, with no
                // employee or terminal.
                AlohaFOHLib.SybeDorCashDrawer aradApi = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.SybeDorCashDrawer;
                if (aradApi == null)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Warning, "This version of fenvivia does not support cash drawers");

                    result = new AtgResult(-1, "Cash Drawers not supported", "Cash Drawers not supported", false);
                }
                else
                    aradApi.AtgOpenDrawer(drawer.Id);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("OpenDrawer", x, "OpenDrawer", 822);
                result = new AtgResult(x);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(2, "OpenDrawer", result);
        }

        #endregion

        #region Check Access Levels

        /// <summary>
        /// Quick-service rule: use the current shift's job access level. When not clocked in, fall
        /// back to the first available job, but only if its job code has NoClockInJIT set. If
        /// neither applies, no access level is found and the answer is false.
        /// </summary>
        public bool HasAccessLevelForFunctionQuickService(ManagerFunctionTypes function)
        {
            IShiftOps currentShiftOps = CurrentShift;
            IList<EmployeeJob> empJobs = Data.AvailableJobCodes;

            AccessLevel accessLevel = null;

            if (currentShiftOps != null)
            {
                accessLevel = currentShiftOps.EmployeeJob.AccessLevel;
            }
                                                // See if Quick Service Job does not require punch-in
            else if (empJobs.Count > 0 && empJobs[0].JobCode.NoClockInJIT)
            {
                accessLevel = empJobs[0].AccessLevel;
            }

            if (accessLevel == null)
                return false;

            return accessLevel.IsFunctionAllowed(function);
        }

        /// <summary>
        /// Table-service rule: an employee with exactly one job whose code is not ShiftRequired,
        /// and who is not clocked in, uses that job's level. Anyone else needs a current shift. For
        /// example, two jobs and not clocked in give no access level, so a warning is logged and
        /// false is returned.
        /// </summary>
        public bool HasAccessLevelForFunctionTableService(ManagerFunctionTypes function)
        {
            IShiftOps currentShiftOps = CurrentShift;
            IList<EmployeeJob> empJobs = Data.AvailableJobCodes; 

            AccessLevel accessLevel = null;

            // Table service and have only one Job defined
            if (empJobs.Count == 1 && !empJobs[0].JobCode.ShiftRequired && !ClockedIn)
            {
                accessLevel = empJobs[0].AccessLevel;
            }
            else if (currentShiftOps != null)
            {
                accessLevel = currentShiftOps.EmployeeJob.AccessLevel;
            }

            if (accessLevel == null)
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Warning, "Did not find access level for Employee id {0}", Id);
                return false;
            }

            return accessLevel.IsFunctionAllowed(function);
        }

        public AtgResult HasAccessLevelForFunction(ManagerFunctionTypes function, out bool hasAccessLevel)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "HasAccessLevelForFunction", function);

            AtgResult result = new AtgResult();

            // hasAccessLevel starts as false, so an exception in either check leaves it false and
            // the error is reported through the result.
            hasAccessLevel = false;

            try
            {
                // The store-wide IsTableService flag decides which of the two access rules
                // applies.
                if (AlohaEntities.Instance.IsTableService)
                {
                    hasAccessLevel = HasAccessLevelForFunctionTableService(function);                    
                }
                else
                {
                    hasAccessLevel = HasAccessLevelForFunctionQuickService(function);
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("HasAccessLevelForFunction", x, "HasAccessLevelForFunction", 894);
                result = new AtgResult(x);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(2, "HasAccessLevelForFunction", result);
        }

        #endregion

        #region Clock-in Messages

        /// <summary>
        /// Asks the POS for pending clock-in message ids for this employee, the given job code and
        /// the terminal _term.Id.
        /// </summary>
        public AtgResult GetPendingClockInMessageIds(int jobCode, out string[] uniqueIDs)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "EmployeeOps: GetPendingClockInMessageIds");

            AtgResult result = new AtgResult();

            string[] ids = null;

            try
            {
                AlohaFOHLib.SybeDorClockInMessages api = AlohaConnectFactory.GetARadApi<AlohaFOHLib.SybeDorClockInMessages>();
                // When the ARad API does not provide SybeDorClockInMessages, ids stays null and
                // the method still reports code 0. Callers must treat a null array as no messages.
                if (api == null)
                {
                    AlohaEntities.Debout.Write("EmployeeOps GetPendingClockInMessageIds functions = null");
                }
                else
                {
                    api.GetPendingClockInMessageIds(_term.Id, Id, jobCode, out ids);
                }

                if (ids == null)
                    AlohaEntities.Debout.Write("EmployeeOps ClockInMessage has no uniqueIDs");

                // Set explicitly so a null id array is not mistaken for a failure.
                result.Code = 0;              
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps: GetPendingClockInMessageIds", x, "GetPendingClockInMessageIds", 928);
                result = new AtgResult(x);
            }

            uniqueIDs = ids;

            return AlohaEntities.Debout.WriteFunctionReturning(2, "EGmployeeOps: GetPendingClockInMessageIds", result);
        }

        public AtgResult GetClockInMessages(string uniqueID, out string[] messages)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "EmployeeOps: GetClockInMessages");

            AtgResult result = new AtgResult();

            string[] msgs = null;

            try
            {
                AlohaFOHLib.SybeDorClockInMessages api = AlohaConnectFactory.GetARadApi<AlohaFOHLib.SybeDorClockInMessages>();
                // The COM return value becomes the result code directly, so any nonzero value
                // returned by the POS is reported as the result code.
                result.Code = api.GetClockInMessage(_term.Id, uniqueID, out msgs);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps: GetClockInMessages", x, "GetClockInMessages", 950);
                result = new AtgResult(x);
            }

            messages = msgs;

            return AlohaEntities.Debout.WriteFunctionReturning(2, "EmployeeOps: GetClockInMessages", result);
        }

        public AtgResult AcknowledgeClockInMessage(string uniqueID)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "EmployeeOps: AcknowledgeClockInMessage");

            AtgResult result = new AtgResult();

            try
            {
                AlohaFOHLib.SybeDorClockInMessages api = AlohaConnectFactory.GetARadApi<AlohaFOHLib.SybeDorClockInMessages>();
                // Acknowledges one message by its unique id on _term.Id. A failure is reported
                // through the result, not thrown.
                api.AcknowledgeClockInMessage(_term.Id, uniqueID);
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps: AcknowledgeClockInMessage", x, "AcknowledgeClockInMessage", 972);
                result = new AtgResult(x);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(2, "EmployeeOps: AcknowledgeClockInMessage", result);
        }


        #endregion

        #region Cash Drop Statistics

        /// <summary>
        /// Terminal and employee come from the arguments, not from this object. status starts as
        /// NOT_AVAILABLE, so when the COM call fails the caller is given the NOT_AVAILABLE mapping
        /// along with the error result.
        /// </summary>
        public AtgResult GetCashDropStatus(int termID, int employeeID, out long cashdropstatus)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "EmployeeOps: GetCashDropStatus");

            AtgResult result = new AtgResult();
			AlohaFOHLib.CASH_DROP_STATUS status = AlohaFOHLib.CASH_DROP_STATUS.CASH_DROP_NOT_AVAILABLE;
            try
            {
                AlohaFOHLib.SybeDorCashDropStatus api = AlohaConnectFactory.GetARadApi<AlohaFOHLib.SybeDorCashDropStatus>();
                // The raw COM value is cast to the FOH enum before it is mapped, and the cast
                // value is logged.
                status = (AlohaFOHLib.CASH_DROP_STATUS)api.GetCashDropStatus(termID, employeeID);
				AlohaEntities.Debout.Write("EmployeeOps GetCashDropStatus status: (raw) " + status.ToString());
				result.Code = 0;
                
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps: GetCashDropStatus", x, "GetCashDropStatus", 997);
                result = new AtgResult(x);
            }
			// The FOH enum is translated member by member into the TelteBex enum of the same
			// names. A raw value matching none of the four members leaves the mapped status at -1.
			long mappedStatus = -1;
			if (status == AlohaFOHLib.CASH_DROP_STATUS.CASH_DROP_NOT)
			{
				mappedStatus = (long)TelteBex.CASH_DROP_STATUS.CASH_DROP_NOT;
			}
			else if (status == AlohaFOHLib.CASH_DROP_STATUS.CASH_DROP_DO)
			{
				mappedStatus = (long)TelteBex.CASH_DROP_STATUS.CASH_DROP_DO;
			}
			else if (status == AlohaFOHLib.CASH_DROP_STATUS.CASH_DROP_PENDING)
			{
				mappedStatus = (long)TelteBex.CASH_DROP_STATUS.CASH_DROP_PENDING;
			}
			else if (status == AlohaFOHLib.CASH_DROP_STATUS.CASH_DROP_NOT_AVAILABLE)
			{
				mappedStatus = (long)TelteBex.CASH_DROP_STATUS.CASH_DROP_NOT_AVAILABLE;
			}

			AlohaEntities.Debout.Write("EmployeeOps GetCashDropStatus status: " + mappedStatus);

			// The out value is always set, even after an exception.
			cashdropstatus = mappedStatus;
			
			return AlohaEntities.Debout.WriteFunctionReturning(2, "EmployeeOps: GetCashDropStatus", result);
		}

		#endregion

		protected override void Dispose(bool disposing)
        {
			// Only logs. All release work is left to OpsBase.Dispose.
			AlohaEntities.Debout.Write(3, "EmployeeOps Disposing {0}", Id);

            base.Dispose(disposing);
        }

        #region Tip Functions


        /// <summary>
        /// Gets the Employee's tippable entries.
        /// </summary>
        public IList<TippablePayment> TippablePayments
        {
            get
            {
				// Builds a fresh list on every read. Each POS payment is copied field by field
				// into a TippablePayment, with the POS's lowercase amount field going to Amount.
				AlohaEntities.Debout.Write("Getting TippablePayments for employee", Id);

				var finalList = new List<TippablePayment>();
				var tippablePaymentsApi = AlohaConnectFactory.GetARadApi() as AlohaFOHLib.IARadTippablePayments;
				try
				{
					foreach (var payment in tippablePaymentsApi.GetTippablePayments(Id))
					{
						finalList.Add(new TippablePayment
						{
							PaymentId = payment.PaymentId,
							CheckId = payment.CheckId,
							TenderId = payment.TenderId,
							CardTypeName = payment.CardTypeName,
							MaskedCCNumber = payment.MaskedCCNumber,
							Amount = payment.amount,
							Tip = payment.Tip,
							CustomerName = payment.CustomerName,
							PaymentTime = payment.PaymentTime,
						});
					}

					// On an exception part way through, the catch logs it and the payments copied
					// so far are returned instead of an error.
					return finalList;

				}
                catch (Exception x)
                {
                    AlohaEntities.Debout.WriteException("get_TippablePayments", x, "TippablePayments", 1068);
                }

                return finalList;
            }
        }
        #endregion

	    /// <summary>
	    /// Drawer confirmation applies only outside table service. In table service the result is
	    /// code -1 and no COM call is made.
	    /// </summary>
	    public AtgResult IsDrawerConfirmationNeeded(out bool needed)
	    {
			AlohaEntities.Debout.WriteFunctionStart(2,"IsDrawerConfirmationNeeded");

		    AtgResult result = new AtgResult();

		    needed = false;
			try
			{
			    if (AlohaEntities.Instance.IsTableService)
			    {
			        result = new AtgResult(-1, "Function Not in Table Service", "Table Service does not support this function", false);
			    }
			    else
			    {
			        AlohaFOHLib.IFenviviaFuncs6 lFunc = AlohaConnectFactory.GetFenviviaFuncs();
			        // Any nonzero reply from the POS means confirmation is needed.
			        needed = (lFunc.IsDrawerConfirmationNeeded(_term.Id, Id) != 0);
			        AlohaEntities.Debout.Write("needed == {0}", needed);
			    }
			}
			catch (Exception x)
			{
				AlohaEntities.Debout.WriteException("IsDrawerConfirmationNeeded", x, "IsDrawerConfirmationNeeded", 1100);
			}

			return AlohaEntities.Debout.WriteFunctionReturning(2, "IsDrawerConfirmationNeeded", result);
		}

        /// <summary>
        /// Sends the declared balance for this employee on _term.Id. Any nonzero reply counts as
        /// accepted, and accepted stays false in table service or on error.
        /// </summary>
        public AtgResult ConfirmDrawerBalance(double balance, out bool accepted)
	    {
			AlohaEntities.Debout.WriteFunctionStart(2,"ConfirmDrawerBalance",balance);

		    AtgResult result = new AtgResult();
		    accepted = false;
			try
			{
				if (AlohaEntities.Instance.IsTableService)
				{
					result = new AtgResult(-1, "Function Not in Table Service", "Table Service does not support this function", false);
				}
				else
				{
					AlohaFOHLib.IFenviviaFuncs6 lFunc = AlohaConnectFactory.GetFenviviaFuncs();
					accepted = (lFunc.ConfirmDrawerBalance(_term.Id, Id, balance) != 0);
					AlohaEntities.Debout.Write("accepted == {0}", accepted);
				}
			}
			catch (Exception x)
			{
				AlohaEntities.Debout.WriteException("ConfirmDrawerBalance", x, "ConfirmDrawerBalance", 1127);
				result = new AtgResult(x);
			}

			return AlohaEntities.Debout.WriteFunctionReturning(2, "ConfirmDrawerBalance", result);
		}

		#region Large Table Support

		public AtgResult CombineTables(IList<TableDefinition> tables)
		{
			// tables must not be null: its Count is read before the try, so a null list throws to
			// the caller instead of becoming an AtgResult.
			AlohaEntities.Debout.WriteFunctionStart(2, "CombineTables", tables.Count);

			AtgResult result = new AtgResult();

			try
			{
				AlohaFOHLib.IARadCombineTables combiner = AlohaConnectFactory.GetARadApi<AlohaFOHLib.IARadCombineTables>();
				List<int> otherTables = new List<int>();
				foreach (TableDefinition tableDef in tables)
				{
					// Only the table definition ids are sent, in the order given, as an int array.
					otherTables.Add(tableDef.Id);
				}

				combiner.CombineTables(_term.Id, Id, otherTables.ToArray());

			}
			catch (Exception x)
			{
				AlohaEntities.Debout.WriteException("CombineTables", x, "CombineTables", 1152);
				result = new AtgResult(x);
			}

			return AlohaEntities.Debout.WriteFunctionReturning(2, "CombineTables", result); 
		}

		public AtgResult DetachTables(TableDefinition primaryTableToDetach, IList<TableDefinition> remainingGroup)
		{
			// Both arguments are read before the try, so a null primary table or group throws to
			// the caller. The primary table is sent separately from the ids of the tables that
			// stay grouped.
			AlohaEntities.Debout.WriteFunctionStart(2, "DetachTables", primaryTableToDetach.Id, remainingGroup.Count);

			AtgResult result = new AtgResult();

			try
			{
				AlohaFOHLib.IARadCombineTables combiner = AlohaConnectFactory.GetARadApi<AlohaFOHLib.IARadCombineTables>();
				List<int> otherTables = new List<int>();
				foreach (TableDefinition tableDef in remainingGroup)
				{
					otherTables.Add(tableDef.Id);
				}

				combiner.DetachTables(_term.Id, Id, primaryTableToDetach.Id, otherTables.ToArray());

			}
			catch (Exception x)
			{
				AlohaEntities.Debout.WriteException("DetachTables", x, "DetachTables", 1174);
				result = new AtgResult(x);
			}

			return AlohaEntities.Debout.WriteFunctionReturning(2, "DetachTables", result); 
		}

		#endregion

        /// <summary>
        /// Returns a table only when its id is in this employee's incoming list, reusing or
        /// registering the wrapper. Any other id gives null, even for a real table.
        /// </summary>
        public ITableOps GetIncomingTableById(int tableId)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "GetIncomingTableById", tableId);
            
			List<int> ids = GetIncomingTableIds();

            TableOps table = null;
            if (ids.Contains(tableId))
            {
                table = FindNestedOpsById<TableOps>(tableId);
                if (table == null)
                {
                    table = new AtgConnect.TableOps(tableId, _term);
                    NestedOps.Add(table);
                }
            }
            return AlohaEntities.Debout.WriteFunctionReturning(2,"GetIncomingTableById",table);
        }

        /// <summary>
        /// Chooses its source: with no IAlohaData serializer it walks the FenviviaEnum. With a
        /// serializer it reads the EmployeeDto, and a null dto gives an empty list instead of
        /// falling back to the enumeration.
        /// </summary>
        public IList<int> GetOpenTableIds()
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "GetOpenTableIds");

            AlohaFOHLib.IAlohaData serializer = AlohaConnectFactory.GetAlohaData();

            if (serializer == null)
            {
                return GetOpenTableIdsViaFenviviaDepot();
            }

            Aloha.EmployeeDto dto = GetThisEmployeeViaSerialization();

            if (dto != null)
            {
                // The DTO stores ids as uint. Each one is cast to int in the default unchecked
                // context, so a value above int.MaxValue would become negative.
                IList<int> tableIds = dto.OpenTableIds.ConvertAll<int>(delegate(uint i)
                {
                    return (int)i;
                });

                return AlohaEntities.Debout.WriteFunctionReturning(2, "GetOpenTableIds", tableIds);
            }
            else
            {
                return AlohaEntities.Debout.WriteFunctionReturning(2, "GetOpenTableIds", new List<int>());
            }
        }

        /// <summary>
        /// Deserializes this employee's "Employee" object by Id. Returns null when the serializer
        /// is missing or any step throws. Inner deserialization errors are logged as errors, and
        /// outer COM errors matching REC_NOT_FOUND are not logged.
        /// </summary>
        private Aloha.EmployeeDto GetThisEmployeeViaSerialization()
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "GetThisEmployeeViaSerialization");

            Aloha.EmployeeDto dto = null;
            try
            {

                // The serializer is fetched again here rather than passed in, so this method also
                // works when called alone, as GetIncomingTableIds does.
                AlohaFOHLib.IAlohaData serializer = AlohaConnectFactory.GetAlohaData();

                if (serializer == null)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Warning, "Serialization disabled or not supported; no employee will be returned");
                }
                else
                {
                    AlohaEntities.Debout.Write(2, "GetThisEmployeeViaSerialization: Loaded AlohaData interface.");

                    try
                    {
                        dto = Aloha.EmployeeDto.Deserialize(serializer.GetObjectById("Employee", Id));
                        AlohaEntities.Debout.Write(2, "GetThisEmployeeViaSerialization: Deserialized employee {0} correctly.", Id);

                    }
                    catch (Exception x)
                    {
                        AlohaEntities.Debout.Write(LogSeverityLevel.Error, "Exception in GetThisEmployeeViaSerialization while deserializing employee contents.");
                        AlohaEntities.Debout.WriteException("GetThisEmployeeViaSerialization", x, "GetThisEmployeeViaSerialization", 1248);
                    }
                }
            }
            catch (COMException ex)
            {
                uint REC_NOT_FOUND = 0x80004005;
                if (ex.ErrorCode != (int)REC_NOT_FOUND)
                {
                    AlohaEntities.Debout.WriteException("EmployeeOps.GetThisEmployeeViaSerialization", ex, "GetThisEmployeeViaSerialization", 1258);
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("GetThisEmployeeViaSerialization", x, "GetThisEmployeeViaSerialization", 1263);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(2, "GetThisEmployeeViaSerialization", dto);
        }

        private List<int> GetIncomingTableIds()
        {
			AlohaEntities.Debout.WriteFunctionStart(2, "GetIncomingTableIds");
			// The POS version decides the source of incoming tables. A version lower than the
			// minimum built on the next line, such as 14.2.11.4000, uses the FenviviaEnum walk.
			// Equal or higher uses the serialized DTO, and a null DTO gives an empty list.
			var posVer = AtgSettings.Instance.POSVersion;
			var minimumSerialVer = new Version(14, 2, 11, 4066);

			if (posVer < minimumSerialVer)
			{
				return GetIncomingTableIdsThroughFenviviaEnum();
			}
			else
			{
                Aloha.EmployeeDto dto = GetThisEmployeeViaSerialization();

                if (dto != null) 
                {
                    return dto.IncomingTableIds.ConvertAll<int>(delegate(uint i)
                    {
                        return (int)i;
                    });
                 }
                 return new List<int>();
			}
		}

		/// <summary>
		/// Walks the FENVIVIA_INCOMING_TABLE enumeration under this employee's object. Although the
		/// local is named openTables, it holds incoming tables. REC_NOT_FOUND errors are handled as
		/// in the other enumeration walks.
		/// </summary>
		private List<int> GetIncomingTableIdsThroughFenviviaEnum()
		{
			AlohaEntities.Debout.WriteFunctionStart(2, "GetIncomingTableIdsThroughFenviviaEnum");

			List<int> tables = new List<int>();

			try
			{
				AlohaFOHLib.FenviviaEnum openTables = null;

				openTables = GetFenviviaObject().GetEnum((int)COMEnums.FENVIVIA_INCOMING_TABLE);


				foreach (AlohaFOHLib.FenviviaObject t in openTables)
				{
					int tableId = t.GetLongVal(FenviviaObjectStrings.Id);
					tables.Add(tableId);
				}
			}
			catch (COMException ex)
			{
				uint REC_NOT_FOUND = 0x80004005;
				if (ex.ErrorCode != (int)REC_NOT_FOUND)
				{
					AlohaEntities.Debout.WriteException("EmployeeOps.GetIncomingTableIdsThroughFenviviaEnum", ex, "GetIncomingTableIdsThroughFenviviaEnum", 1314);
				}
			}
			catch (Exception x)
			{
				AlohaEntities.Debout.WriteException("EmployeeOps.GetIncomingTableIdsThroughFenviviaEnum", x, "GetIncomingTableIdsThroughFenviviaEnum", 1319);

			}

			return AlohaEntities.Debout.WriteFunctionReturning(2, "GetIncomingTableIdsThroughFenviviaEnum", tables);
		}

        /// <summary>
        /// Looks first in the employee's own open tables, then in team tables. An own-table match
        /// builds a new TableOps without checking or adding to NestedOps. A team match is reused or
        /// registered. An id found in neither gives null.
        /// </summary>
        public ITableOps GetOpenTeamTableById(int tableId)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "GetOpenTeamTableById");

            TableOps table = null;

            IList<int> ids2 = GetOpenTableIds();
            if (ids2.Contains(tableId))
            {
                table = new TableOps(tableId, _term);
            }

            if (table == null)
            {
                // Team tables are read only when the own-table search found nothing. They need the
                // employee to be clocked in, as GetTeamTableIds does.
                IList<int> ids3 = GetTeamTableIds();
                if (ids3.Contains(tableId))
                {
                    table = FindNestedOpsById<TableOps>(tableId);
                    if (table == null)
                    {
                        table = new AtgConnect.TableOps(tableId, _term);
                        NestedOps.Add(table);
                    }
                }
            }
            return AlohaEntities.Debout.WriteFunctionReturning(2, "GetOwnOrTeamTableById", table);
        }

        /// <summary>
        /// Matches by table definition id. Each candidate among the own open tables and then the
        /// team tables is opened as a temporary TableOps to read its TableDef, and non-matching
        /// ones are disposed at once.
        /// </summary>
        public ITableOps GetOpenTeamTableByTableDefinitionId(int tableDefId)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "GetOpenTeamTableByTableDefinitionId");

            TableOps table = null;

            try
            {
                int tableId = 0;

                IList<int> ids2 = GetOpenTableIds();
                foreach (int id in ids2)
                {
                    TableOps tmpTable = new TableOps(id, _term);
                    if(tmpTable.TableDef != null && tmpTable.TableDef.Id == tableDefId)
                    {
                        tableId = tmpTable.Id;
                        break;
                    }
                    tmpTable.Dispose(); //close the COMclass, done with it.

                }

                if (table == null)
                {
                    IList<int> ids3 = GetTeamTableIds();
                    foreach (int id in ids3)
                    {
                        TableOps tmpTable = new TableOps(id, _term);
                        if (tmpTable.TableDef != null && tmpTable.TableDef.Id == tableDefId)
                        {
                            tableId = tmpTable.Id;
                            break;
                        }
                        tmpTable.Dispose(); //close the COMclass, done with it.
                    }
                }

                // A tableId of 0 means no candidate matched, so null is returned. Otherwise the
                // cached wrapper for that id is reused or a new one is registered.
                if (tableId != 0)
                {
                    table = FindNestedOpsById<TableOps>(tableId);
                    if (table == null)
                    {
                        table = new AtgConnect.TableOps(tableId, _term);
                        NestedOps.Add(table);
                    }
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.GetOpenTeamTableByTableDefinitionId", x,"GetOpenTeamTableByTableDefinitionId", 1403);
            }
            return AlohaEntities.Debout.WriteFunctionReturning(2, "GetOpenTeamTableByTableDefinitionId", table);
        }

        /// <summary>
        /// Same search as GetOpenTeamTableByTableDefinitionId, but it compares table names with ==,
        /// an ordinal, case-sensitive test, so "Patio" does not match "patio".
        /// </summary>
        public ITableOps GetOpenTeamTableByName(string name)
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "GetOpenTeamTableByName");

            TableOps table = null;

            try
            {
                int tableId = 0;

                IList<int> ids2 = GetOpenTableIds();
                foreach (int id in ids2)
                {
                    TableOps tmpTable = new TableOps(id, _term);
                    if (tmpTable.Name == name)
                    {
                        tableId = tmpTable.Id;
                        break;
                    }
                    tmpTable.Dispose(); //close the COMclass, done with it.

                }

                if (table == null)
                {
                    IList<int> ids3 = GetTeamTableIds();
                    foreach (int id in ids3)
                    {
                        TableOps tmpTable = new TableOps(id, _term);
                        if (tmpTable.Name == name)
                        {
                            tableId = tmpTable.Id;
                            break;
                        }
                        tmpTable.Dispose(); //close the COMclass, done with it.
                    }
                }

                // As in the definition-id search, 0 means not found. A match returns the cached or
                // newly registered wrapper rather than the temporary one used for the comparison.
                if (tableId != 0)
                {
                    table = FindNestedOpsById<TableOps>(tableId);
                    if (table == null)
                    {
                        table = new AtgConnect.TableOps(tableId, _term);
                        NestedOps.Add(table);
                    }
                }
            }
            catch (Exception x)
            {
                AlohaEntities.Debout.WriteException("EmployeeOps.GetOpenTeamTableByName", x, "GetOpenTeamTableByName", 1458);
            }
            return AlohaEntities.Debout.WriteFunctionReturning(2, "GetOpenTeamTableByName", table);
        }


    }
}
