using System;
using System.Collections.Generic;
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Terminal contract; Begin calls are paired with their End calls, and each Ops object obtained
    /// here has a matching Close call.
    /// </summary>
    public interface ITerminalOps : IOpsBase
    {
        Terminal Data { get; }
        int Id { get; }

        /// <summary>
        /// Returns the currently logged in employee or null if no employee is logged in.
        /// </summary>
        IEmployeeOps CurrentLoggedInEmployee { get; }

        /// <summary>
        /// Each log-in style has an overload returning the employee; only one employee is logged in
        /// at a time, as LogOut takes no argument.
        /// </summary>
        AtgResult LogIn(int manualEmployeeNumber);
        AtgResult LogInPassword(string manualEmployeePassword);
        AtgResult LogInMagcard(string magcardPassword);

        /// <summary>
        /// Same as Terminal.LogIn() but with the added feature of returning a
        /// reference to the logged in Employee. The employee object will go out
        /// of scope after else if Log Out or close employee object depending on use.
        /// Null if unsuccessful.
        /// </summary>
        AtgResult LogIn(int manualEmployeeNumber, out IEmployeeOps emp);

        AtgResult LogInPassword(string manualEmployeePassword,
                                out IEmployeeOps emp);
        AtgResult LogInMagcard(string magcardPassword, 
                               out IEmployeeOps emp);

        AtgResult LogOut();  // log out currently logged in employee

        /// <summary>
        /// An employee object from GetEmployeeOps should be released with CloseEmployeeOps.
        /// </summary>
        AtgResult GetEmployeeOps(Employee empDef, out IEmployeeOps emp);
        AtgResult CloseEmployeeOps(IEmployeeOps employeeOps);

        /// <summary>
        /// Will return an employee lookup upon finding the employee by manual entry
        /// or magcard swipe.
        /// </summary>
        AtgResult GetEmployeePassword(string manualEmployeePassword, out Employee emp);
        /// <summary>
        /// Looks up the employee record only, without logging anyone in.
        /// </summary>
        AtgResult GetEmployeeMagcard(string magcardPassword, out Employee emp);

        IList<Employee> GetClockedInEmployees();


        /// <summary>
        /// Ask the other applications to terminate, and them reset itself.  No return value is offered,
        /// because there is no guarantee that the message will be received, even though we can send it.
        /// </summary>
        AtgResult ResetTerminal();
        #region Orders

        /// <summary>
        /// Pass in null as the name if the table definition contains the role to set the name from.  This method
        /// will throw an exception if the table definition is null.
        /// </summary>
        AtgResult AddTable(TableDefinition table, int numGuests, out ITableOps tableOps);
        AtgResult AddTable(TableDefinition table, String tableDescription, int numGuests, out ITableOps tableOps);
        /// <summary>
        /// Tables and tabs have separate close calls; use CloseTab for anything created through
        /// AddTab.
        /// </summary>
        AtgResult CloseTable(ITableOps tableOps);

        /// <summary>
        /// Same as AddTable but add it as a tab with a wildcard definition of the tab.
        /// </summary>
        AtgResult AddTab(string tabName, out ITableOps tableOps);
        /// <summary>
        /// A tab is a table with a wildcard definition, named by tabName.
        /// </summary>
        AtgResult AddTab(string tabName, int numGuests, out ITableOps tableOps);
        /// <summary>
        /// Looks up an existing tab by name rather than creating one.
        /// </summary>
        AtgResult GetTab(string tabName, out ITableOps tableOps);
        AtgResult CloseTab(ITableOps tableOps);

        /// <summary>
        /// Pass in null as the name if the table definition contains the role to set the name from.  This method
        /// will throw an exception if the table definition is null.
        /// </summary>
        AtgResult AddTableLocked(TableDefinition table, int numGuests, out ITableOps tableOps);
        /// <summary>
        /// Locked variants return the new table already locked, so the caller must Unlock it when
        /// finished.
        /// </summary>
        AtgResult AddTableLocked(TableDefinition table, String tableDescription, int numGuests, out ITableOps tableOps);
        AtgResult AddTabLocked(string tabName, out ITableOps tableOps);
        AtgResult AddTabLocked(string tabName, int numGuests, out ITableOps tableOps);

        /// <summary>
        /// Use this method to start a GetTable by table number or name. After this completes, you
        /// can examine details about the Table object then call EndGetTable.
        /// </summary>
        AtgResult BeginGetTable(int tableNum, string tableName, out ITableOps tableOps);
        /// <summary>
        /// Use this method if you know the ID number of the table.
        /// </summary>
        AtgResult BeginGetTable(int tableId, out ITableOps tableOps);
        /// <summary>
        /// Every BeginGetTable must be ended with EndGetTable on the returned object, whichever
        /// overload started it.
        /// </summary>
        AtgResult EndGetTable(ITableOps tableOps);

        AtgResult BeginGetCheck(int checkId, out ICheckOps checkOps);
        /// <summary>
        /// Ends a BeginGetCheck; IQueueOps.GetOrderByCheckId depends on BeginGetCheck having been
        /// called first.
        /// </summary>
        AtgResult EndGetCheck(ICheckOps checkOps);

        IList<ITableOps> GetAllOpenTables();
        IList<ITableOps> GetAllClosedTables();

        /// <summary>
        /// Releases table objects handed out by the list and find calls; the list overload closes
        /// several in one call.
        /// </summary>
        AtgResult CloseTableOps(ITableOps tableOps);
        AtgResult CloseTableOps(IList<ITableOps> tables);

        IList<ICheckOps> GetAllChecks();

        /// <summary>
        /// Returns all the QueueOps objects for all the queues.
        /// </summary>
        IList<IQueueOps> GetAllQueues();

        AtgResult GetQueue(int queueId, out IQueueOps queue);

        /// <summary>
        /// Queue objects from GetQueue or GetAllQueues are released here.
        /// </summary>
        AtgResult CloseQueueOps(IQueueOps queueOps);
        AtgResult CloseQueueOps(IList<IQueueOps> queues);

        #endregion

        #region Payments

        /// <summary>
        /// This function will not work for POS 10 payments.  Payment subclasses are guaranteed to work.
        /// </summary>
        AtgResult GetPayment(int paymentId, out Payment payment); 

        #endregion

        #region Checks and Entries

        /// <summary>
        /// isSwipe tells whether giftCardData came from a card swipe or was typed in; the balance
        /// comes back as XML text.
        /// </summary>
        AtgResult QueryGiftCardBalance(string giftCardData, 
                                   bool isSwipe,
                                   out string xmlValue);
        AtgResult PrintGiftCardBalance(string giftCardData, bool isSwipe);
        /// <summary>
        /// The activation result arrives both as text and as a status code.
        /// </summary>
        AtgResult GetGiftCardActivationStatus(int giftCardId, out string result, out int status);

        /// <summary>
        /// If EFrequencyEngine.Execute() fails with a value of false, then
        /// this method should be called to find out more information.
        /// </summary>
        AtgResult GetExtendedEFreqError(out string errorMsg);

        AtgResult PMSInquiry(string AccountID, out string xmlResponse);

        IList<Entry> GetCheckEntries(int checkId);

        /// <summary>
        /// All three totals come back together for one check id.
        /// </summary>
        AtgResult GetCheckTotals(int checkId, out double tax, out double subtotal, out double total);
        AtgResult GetCheckBalance(int checkId, out double balance);

        IList<CheckPromotion> GetCheckPromotions(int checkId);

        /// <summary>
        /// The manager variants recall the check using a manager's password or magcard.
        /// </summary>
        AtgResult RecallOrder(int checkId, out ICheckOps checkOps);
        AtgResult RecallOrderMgrPassword(int checkId, string managerPassword, out ICheckOps checkOps);
        AtgResult RecallOrderMgrMagcard(int checkId, string managerMagCard, out ICheckOps checkOps);

        AtgResult GetCheckOps(int checkId, out ICheckOps checkOps);
        /// <summary>
        /// Releases a check object obtained through GetCheckOps or RecallOrder.
        /// </summary>
        AtgResult CloseCheckOps(ICheckOps checkOps);

        /// <summary>
        /// See snippets guide for XML format.
        /// </summary>
        /// <param name="xmlString"></param>
        AtgResult PrintXMLString(string xmlString);

        #endregion

        #region Object Environments

        /// <summary>
        /// Attributes are strings keyed by name on an object chosen by its class id and object id.
        /// </summary>
        AtgResult SetObjectAttribute(COMEnums objectClassId,
                                     int objectId,
                                     string name,
                                     string value);
        AtgResult GetObjectAttribute(COMEnums objectClassId,
                                     int objectId,
                                     string name,
                                     out string value);

        AtgResult GetDrawersAssignedToEmployee(Employee employee,
                                               out IList<Drawer> drawers);

        AtgResult GetEmployeesAssignedToDrawer(Drawer drawer,
                                               out IList<Employee> employees);
        #endregion

        #region Manager Confirmation Dialog

        /// <summary>
        /// Begins a process that sends a magcard reader to the touchscreen
        /// of the POS machine to check if a currently logged in manager
        /// or a manager swiping a magstripe will confirm the action before proceeding, otherwise no action is taken.
        /// </summary>
        /// <param name="message">The user’s method for verifying the request can be sent.</param>
        /// <param name="function">Manager function type to determine which manager role privileges are
        /// to be used to filter managers by.  If set to MGR_FUNCTION_NAME_NONE this indicates all P7POS manager roles
        /// will be available in the selection list.</param>
        /// <param name="callback">A callback to BeginManagerConfirmationDialog.OuputData that will occur eventually,
        /// once the manager has responded.</param>
        AtgResult BeginManagerConfirmationDialogForFunction(String message,
                                                            ManagerFunctionTypes function,
                                                            IManagerConfirmationDialogCallback callback);

        #endregion MANAGER CONFIRMATION DIALOG

        #region Configuration and Hardware

        AtgResult GetMagCardRequirement(out Boolean magCardRequirementState);

        #endregion

        /// <summary>
        /// FindOpenTable only looks at open tables, while FindTable is not limited to them.
        /// </summary>
        ITableOps FindTable(int tableId);
        ITableOps FindOpenTable(int tableId);
        /// <summary>
        /// The answer is in result; read it only when the AtgResult reports success.
        /// </summary>
        AtgResult IsTableOpen(TableDefinition tableDef, out bool result);

        /// <summary>
        /// Tells the Action Agent that a logout alert should not be displayed since the user is still active
        /// </summary>
        AtgResult ResetLogoutTimer();

        #region Combine Seats by Tag

        /// <summary>
        /// Seat index used to pick the seat within combined table groups.
        /// </summary>
        AtgResult ChangeCurrentlySelectedSeat(int seatIndex);

        IList<CombinedTableGroup> CombinedTableGroups();

        #endregion

        #region Custom Reports

        AtgResult PrintCustomReport(string templateName); 

        #endregion

        /// <summary>
        /// Calculate the amount and surcharge amount without adding a payment surcharge
        /// </summary>
        AtgResult GetTenderSurcharge(int tenderId, double amount, out double surcharge);

        #region Advanced Search of Open Tables

        /// <summary>
        /// includeTabs and includeTables choose which kinds are searched; isPartialSearch lets
        /// nameOrNumber match part of a value.
        /// </summary>
        IList<ITableOps> GetOpenTablesBySearchString(string nameOrNumber,
                                                     bool isPartialSearch,
                                                     bool includeTabs,
                                                     bool includeTables);

        #endregion

    }
}
