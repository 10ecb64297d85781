/*
 * Declares the operations for one employee: the Employee record, clocking in and out, checkout,
 * tables, shifts, drawers, clock-in messages and table grouping. As in ICheckOps, actions return
 * AtgResult and put any data in out parameters. AddCheck creates an ICheckOps on an ITableOps the
 * caller already holds, such as one from OpenTables, TeamTables, SharedTables or FindTable.
 */
using System.Collections.Generic;
using TelteBex;

namespace AtgConnect
{
    public interface IEmployeeOps : IOpsBase
    {
        Employee Data { get; }

        AtgResult ClockIn(int jobcodeId);
        /// <summary>
        /// ClockOut declares tips, while CheckOut declares cash; these are two separate calls with
        /// different amounts.
        /// </summary>
        AtgResult ClockOut(double declaredTips);
        AtgResult CheckOut(double declaredCash);

        IList<ITableOps> OpenTables { get; }
        IList<ITableOps> TeamTables { get; }
        IList<ITableOps> SharedTables { get; }
        ITableOps FindTable(int tableId);
        AtgResult AddCheck(ITableOps table, out ICheckOps check);

        Menu EmployeeMenu { get; }
        int EmployeeMenuId { get; }

        /// <summary>
        /// GetShift looks a shift up by number, NumShifts gives how many there are, and
        /// CurrentShift gives the current one directly.
        /// </summary>
        IShiftOps GetShift(int shiftNumber);
        IShiftOps CurrentShift { get; }
        int NumShifts { get; }

        bool LoggedIn { get; }
        int LoginTerminal { get; }
        bool ClockedIn { get; }
        bool CheckedOut { get; }
        bool Locked { get; }
        int Lockterminal { get; }
        long Locktime { get; }
        int TotalGuests { get; }
        int TotalChecks { get; }
        double TotalSales { get; }
        long TotalIntervalSeconds { get; }
        long TotalOpenSeconds { get; }
        bool OnBreak { get; }
        bool OnDelivery { get; }
        long Inouttime { get; }
        
        AtgResult TransferTable(int tableId, int toEmployeeId);
        /// <summary>
        /// AcceptTable either targets a given table or hands back a new target through out; that
        /// target can be built from a TableDefinition or from a tab name.
        /// </summary>
        AtgResult AcceptTable(ITableOps sourceTable, ITableOps targetTable);
        AtgResult AcceptTable(ITableOps sourceTable, out ITableOps targetTable);
        AtgResult AcceptTable(ITableOps sourceTable, TableDefinition tableDefinition, out ITableOps targetTable);
        AtgResult AcceptTable(ITableOps sourceTable, string tabName, out ITableOps targetTable);
        
        AtgResult PerformCashDrawerPaidInOut(Employee manager, Drawer drawer, double amount, PettyCash acct, bool printChit);

        /// <summary>
        /// AssignDrawer takes the manager as an int id, while PerformCashDrawerPaidInOut takes an
        /// Employee object.
        /// </summary>
        AtgResult AssignDrawer(int managerId, Drawer drawer, DrawerActions action);
        AtgResult OpenDrawer(Drawer drawer);
        AtgResult HasAccessLevelForFunction(ManagerFunctionTypes function, out bool hasAccessLevel);
        /// <summary>
        /// The uniqueIDs returned for a job code are the values GetClockInMessages and
        /// AcknowledgeClockInMessage take one at a time.
        /// </summary>
        AtgResult GetPendingClockInMessageIds(int jobCode, out string[] uniqueIDs);
        AtgResult GetClockInMessages(string uniqueID, out string[] messages);
        AtgResult AcknowledgeClockInMessage(string uniqueID);
        AtgResult GetCashDropStatus(int termID, int employeeID, out long cashdropstatus);
        
        IList<TippablePayment> TippablePayments { get; }
        #region Screens and Forms
        AtgResult IsDrawerConfirmationNeeded(out bool needed);
        AtgResult ConfirmDrawerBalance(double balance, out bool accepted);
        #endregion
        #region Tables
        AtgResult CombineTables(IList<TableDefinition> tables);
        AtgResult DetachTables(TableDefinition primaryTableToDetach, IList<TableDefinition> remainingGroup);
        ITableOps GetIncomingTableById(int tableId);
        ITableOps GetOpenTeamTableById(int tableId);
        ITableOps GetOpenTeamTableByTableDefinitionId(int tableDefId);
        ITableOps GetOpenTeamTableByName(string name);
        IList<int> GetOpenTableIds();
        /// <summary>
        /// The two bool flags decide whether the bundles include employees and held-entry
        /// information; the tables are returned and the bundles come through out.
        /// </summary>
        IList<ITableOps> GetOpenTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles);
        IList<ITableOps> GetTeamTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles);
        IList<ITableOps> GetSharedTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles);
        #endregion
    }

}
