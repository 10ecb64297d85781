using System.Collections.Generic;
using TelteBex;
using Aloha = ZallenixAlohaAPI.DTOs;

namespace CalroBex
{
    /// <summary>
    /// A live employee session, used for clock-in, tables, drawers and shifts.
    /// </summary>
    public interface IEmployeeOps : IOpsBase
    {
        Employee Data { get; }

        ZallenixResult ClockIn(int jobcodeId);
        /// <summary>
        /// declaredTips is recorded when the employee clocks out.
        /// </summary>
        ZallenixResult ClockOut(double declaredTips);
        /// <summary>
        /// declaredCash is the cash the employee declares at checkout.
        /// </summary>
        ZallenixResult CheckOut(double declaredCash);

        IList<ITableOps> OpenTables { get; }
        IList<ITableOps> TeamTables { get; }
        IList<ITableOps> SharedTables { get; }
        ITableOps FindTable(int tableId);
        /// <summary>
        /// check gets the new check added to the given table.
        /// </summary>
        ZallenixResult AddCheck(ITableOps table, out ICheckOps check);

        Menu EmployeeMenu { get; }
        int EmployeeMenuId { get; }

        /// <summary>
        /// shiftNumber selects one of the employee's shifts; NumShifts gives how many there are.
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
        
        ZallenixResult TransferTable(int tableId, int toEmployeeId);
        ZallenixResult AcceptTable(ITableOps sourceTable, ITableOps targetTable);
        /// <summary>
        /// These overloads set the target by an existing table, a new one, a table definition or a
        /// tab name.
        /// </summary>
        ZallenixResult AcceptTable(ITableOps sourceTable, out ITableOps targetTable);
        ZallenixResult AcceptTable(ITableOps sourceTable, TableDefinition tableDefinition, out ITableOps targetTable);
        ZallenixResult AcceptTable(ITableOps sourceTable, string tabName, out ITableOps targetTable);
        
        /// <summary>
        /// Records a paid-in or paid-out against a petty cash account; printChit asks for a printed
        /// slip.
        /// </summary>
        ZallenixResult PerformCashDrawerPaidInOut(Employee manager, Drawer drawer, double amount, PettyCash acct, bool printChit);

        ZallenixResult AssignDrawer(int managerId, Drawer drawer, DrawerActions action);
        ZallenixResult OpenDrawer(Drawer drawer);
        ZallenixResult HasAccessLevelForFunction(ManagerFunctionTypes function, out bool hasAccessLevel);
        /// <summary>
        /// Returns the ids of clock-in messages still waiting, which feed GetClockInMessages and
        /// AcknowledgeClockInMessage.
        /// </summary>
        ZallenixResult GetPendingClockInMessageIds(int jobCode, out string[] uniqueIDs);
        ZallenixResult GetClockInMessages(string uniqueID, out string[] messages);
        ZallenixResult AcknowledgeClockInMessage(string uniqueID);
        ZallenixResult GetCashDropStatus(int termID, int employeeID, out long cashdropstatus);
        
        IList<TippablePayment> TippablePayments { get; }
        #region Screens and Forms
        /// <summary>
        /// Call before ConfirmDrawerBalance; accepted tells whether the balance was taken.
        /// </summary>
        ZallenixResult IsDrawerConfirmationNeeded(out bool needed);
        ZallenixResult ConfirmDrawerBalance(double balance, out bool accepted);
        #endregion
        #region Tables
        ZallenixResult CombineTables(IList<TableDefinition> tables);
        /// <summary>
        /// remainingGroup holds the tables that stay combined once primaryTableToDetach is taken
        /// off.
        /// </summary>
        ZallenixResult DetachTables(TableDefinition primaryTableToDetach, IList<TableDefinition> remainingGroup);
        ITableOps GetIncomingTableById(int tableId);
        ITableOps GetOpenTeamTableById(int tableId);
        ITableOps GetOpenTeamTableByTableDefinitionId(int tableDefId);
        ITableOps GetOpenTeamTableByName(string name);
        IList<int> GetOpenTableIds();
        /// <summary>
        /// The bundles line up with the returned tables; the flags choose which extra data is
        /// filled in.
        /// </summary>
        IList<ITableOps> GetOpenTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles);
        IList<ITableOps> GetTeamTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles);
        IList<ITableOps> GetSharedTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles);
        #endregion
    }

}
