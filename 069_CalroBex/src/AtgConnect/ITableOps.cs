using System;
using System.Collections.Generic;

namespace AtgConnect
{
    /// <summary>
    /// Table contract; most members are read-only views, and changes go through Lock, Unlock,
    /// Rename and the terminal's methods.
    /// </summary>
    public interface ITableOps : IOpsBase
    {
        bool Askedforguestcount { get; }
        bool Changed { get; }
        ICheckOps FindCheck(int checkId);
        IList<ICheckOps> GetChecks();
        IList<ICheckOps> GetOpenChecks();
        int ClosedChecks { get; }
        bool Closeddata { get; }
        int ClosedGuests { get; }
        double ClosedSales { get; }
        int Closetime { get; }
        int Firstbumptime { get; }
        int Firstordertime { get; }
        int Firstpaymenttime { get; }
        double Gratuity { get; }
        /// <summary>
        /// Id identifies the table record and is what Terminal.BeginGetTable(int) and FindTable
        /// take; Number is the table number shown to staff.
        /// </summary>
        int Id { get; }
        int Jobcode { get; }
        int Lastbumptime { get; }
        int Lastordertime { get; }
        int Lastpaymenttime { get; }
        bool Locked { get; }
        int Lockterminal { get; }
        string Name { get; }
        bool Named { get; }
        bool Needtoprintchits { get; }
        int Number { get; }
        int NumGuests { get; }
        int NumSeats { get; }
        int Opentime { get; }
        int Ordermode { get; }
        string Othermenu { get; }
        int Ownercheckoutnum { get; }
        int Ownershiftnum { get; }

        /// <summary>
        /// The Period is the flag to determine the day part.
        /// </summary>
        int Period { get; }

        /// <summary>
        /// The number of printed chits.  Note that the behavior of chit printing is
        /// flexible and can be customized by the user, so the value of this variable
        /// may not exactly match the number of chits actually printed.
        /// </summary>
        int Printedchits { get; }
        bool Refund { get; }
        int RevId { get; }
        int Seattime { get; }
        bool Selected { get; }
        int SourceTableId { get; }
        bool Started { get; }
        /// <summary>
        /// Returns state as in <see cref="AtgConst.TABLE_STATES">TABLE_STATES</see>.
        ///  For viewing, not for manipulating.
        /// </summary>
        int State { get; }
        int SurveyId { get; }
        TableDefinition TableDef { get; }
        /// <summary>
        /// Resets the TableDef to the latest information from the configuration
        ///  to make sure the member numbers are correct.
        /// </summary>
        void ResetTableDef();
        bool Training { get; }
        byte Type { get; }
        bool Used { get; }
        int Waittime { get; }

        /// <summary>
        /// Lock and Unlock should be paired so the table is not left held by this caller.
        /// </summary>
        AtgResult Lock();
        AtgResult Unlock();

        /// <summary>
        /// Adds a card to a table.  Every time this "key" is processed the del card entry will sent, 
        /// otherwise standard commands are to be used to process entries/payments.
        /// </summary>
        /// <param name="trackInfo">Track Information of card to process.</param>
        /// <returns>AtgResult of success/failure of AddCard.</returns>
        AtgResult AddSavedCard(string trackInfo);

        /// <summary>
        /// Check if saved card (P7+ feature) is attached to table.
        /// </summary>
        /// <param name="isAttached">Bool by reference to whether card is attached.</param>
        /// <returns>AtgResult of success/failure of call.</returns>
        AtgResult IsSavedCardAttached(out bool isAttached);

        // this property will be null except when we're transferring a check.
        IEmployeeOps EmployeeTo { get; }

        // this property will be null except when we're transferring a check.
        IEmployeeOps EmployeeFrom { get; }

        /// <summary>
        /// The flags choose which parts of the bundle are filled in, so a caller asking for fewer
        /// parts avoids the employee and held-entry lookups.
        /// </summary>
        AtgResult GetTableOpsInfoBundle(bool getEmployees,
                                        bool getHasHeldEntries,
                                        out TableOpsInfoBundle tableOpsInfoBundle);

        AtgResult Rename(String name);

        /// <summary>
        /// Returns Id of terminal that owns this table.
        /// </summary>
        /// <returns>Id of terminal that owns this table.</returns>
        int OwnerId();

        /// <summary>
        /// Returns whether table has any held entries.
        /// When multithreading, must call BeginWriteLock() before calling this function and EndWriteLock() after. 
        /// When not multi-threading, can call directly.
        /// </summary>
        ///<returns>True if table has any held entries.</returns>
        bool HasHeldEntries();
    }
}
