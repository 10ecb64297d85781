using System;
using System.Collections.Generic;
using Aloha;
using AlohaFOHLib;
using TelteBex;
using AtgConnect.Helpers;

namespace AtgConnect
{
    /// <summary>
    /// Aloha Table Operations
    ///
    /// 1) Returns an EmployeeOps from your current employee
    /// 2) Collects the operations related to Checks.
    /// </summary>
    internal class TableOps : OpsBase, ITableOps
    {
        #region Fields

        TerminalOps _term;

        /// <summary>
        /// Used to access any functionality that was added to give SiteAdvantage more functionality
        /// </summary>
        private SybeDorAlohaBusinessObjects _atgFuncs;

        /// <summary>
        /// Use this for anything involving information about the table type
        /// </summary>
        TableDefinition _tableDef;

        #endregion Fields

        /// <summary>
        /// Creates the operations object for a table
        /// </summary>
        /// <param name="id">Id primary key of the table object</param>
        /// <param name="term">Owner of this object</param>
        public TableOps(int id, TerminalOps term) : base(id, COMEnums.ENUM_TABLES)
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Debug, "Creating TableOps for Id:{0}", id);
            _term = term;
            // A null result is allowed. GetChecks then falls back to enumerating the table's open
            // checks directly.
            _atgFuncs = AlohaConnectFactory.GetARadApi<SybeDorAlohaBusinessObjects>();
            if (_atgFuncs == null)
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Error, "Missing SybeDorAlohaBusinessObjects Interface!");
            }
        }

        #region Helpers

        /// <summary>
        /// Get the long value of the SourceTableId attribute of the Table/Tab.
        /// </summary>
        public int SourceTableId
        {
            get
            {
                return GetFenviviaObject().GetLongVal("SOURCE_TABLE_ID");
            }
        }

        /// <summary>
        /// Collects the table definition id.
        /// </summary>
        private int TabledefId
        {
            get
            {
                // Errors are swallowed and 0 is returned. Callers cannot distinguish a failed read
                // from an id of 0.
                try
                {
                    return GetFenviviaObject().GetLongVal("TABLEDEF_ID");
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // The result object exists only to receive the error details and is then
                    // discarded.
                    AtgResult result = new AtgResult();
                    AlohaConnectError.HandleExceptionResult( "TableOps.TabledefId",  result, ex);
                    return 0;
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("TableOps.TabledefId", ex);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Get the string value of the Name attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the string attribute</returns>
        public string Name
        {
            get { return GetFenviviaObject().GetStringVal("NAME"); }
        }

        /// <summary>
        /// Get the long value of the Period attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Period
        {
            get { return GetFenviviaObject().GetLongVal("PERIOD"); }
        }

        /// <summary>
        /// Get the long value of the Jobcode attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Jobcode
        {
            get { return GetFenviviaObject().GetLongVal("JOBCODE"); }
        }

        /// <summary>
        /// Get the long value of the NumGuests attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int NumGuests
        {
            get { return GetFenviviaObject().GetLongVal("NUM_GUESTS"); }
        }

        /// <summary>
        /// Get the double value of the ClosedSales attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the double attribute</returns>
        public double ClosedSales
        {
            get { return GetFenviviaObject().GetDoubleVal("CLOSED_SALES"); }
        }

        /// <summary>
        /// Get the double value of the Gratuity attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the double attribute</returns>
        public double Gratuity
        {
            get { return GetFenviviaObject().GetDoubleVal("GRATUITY"); }
        }

        /// <summary>
        /// Get the long value of the NumSeats attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int NumSeats
        {
            get { return GetFenviviaObject().GetLongVal("NUM_SEATS"); }
        }

        /// <summary>
        /// Get the long value of the Selected attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Selected
        {
            // This and the other boolean attributes are true only for exactly 1; any other value,
            // including 2, reads as false.
            get { return GetFenviviaObject().GetLongVal("SELECTED") == 1; }
        }

        /// <summary>
        /// Get the long value of the Used attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Used
        {
            get { return GetFenviviaObject().GetLongVal("USED") == 1; }
        }

        /// <summary>
        /// Get the long value of the Type attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public byte Type
        {
            // The value is truncated to its low byte. Rename compares it with 0 to detect a tab.
            get { return (byte)GetFenviviaObject().GetLongVal("TYPE"); }
        }

        /// <summary>
        /// Get the long value of the RevId attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int RevId
        {
            get { return GetFenviviaObject().GetLongVal("REV_ID"); }
        }

        /// <summary>
        /// Get the long value of the Waittime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Waittime
        {
            get { return GetFenviviaObject().GetLongVal("WAITTIME"); }
        }

        /// <summary>
        /// Get the long value of the Seattime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Seattime
        {
            get { return GetFenviviaObject().GetLongVal("SEATTIME"); }
        }

        /// <summary>
        /// Get the long value of the Opentime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Opentime
        {
            get { return GetFenviviaObject().GetLongVal("OPENTIME"); }
        }
        /// <summary>
        /// Get the long value of the Closetime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Closetime
        {
            get { return GetFenviviaObject().GetLongVal("CLOSETIME"); }
        }

        /// <summary>
        /// Get the long value of the Firstordertime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Firstordertime
        {
            get { return GetFenviviaObject().GetLongVal("FIRSTORDERTIME"); }
        }

        /// <summary>
        /// Get the long value of the Lastordertime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Lastordertime
        {
            get { return GetFenviviaObject().GetLongVal("LASTORDERTIME"); }
        }

        /// <summary>
        /// Get the long value of the Firstpaymenttime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Firstpaymenttime
        {
            get { return GetFenviviaObject().GetLongVal("FIRSTPAYMENTTIME"); }
        }

        /// <summary>
        /// Get the long value of the Lastpaymenttime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Lastpaymenttime
        {
            get { return GetFenviviaObject().GetLongVal("LASTPAYMENTTIME"); }
        }

        /// <summary>
        /// Get the long value of the Firstbumptime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Firstbumptime
        {
            get { return GetFenviviaObject().GetLongVal("FIRSTBUMPTIME"); }
        }

        /// <summary>
        /// Get the long value of the Lastbumptime attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Lastbumptime
        {
            get { return GetFenviviaObject().GetLongVal("LASTBUMPTIME"); }
        }

        /// <summary>
        /// Get the long value of the Closeddata attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Closeddata
        {
            get { return GetFenviviaObject().GetLongVal("CLOSEDDATA") == 1; }
        }

        /// <summary>
        /// Get the long value of the ClosedGuests attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int ClosedGuests
        {
            get { return GetFenviviaObject().GetLongVal("CLOSED_GUESTS"); }
        }

        /// <summary>
        /// Get the long value of the ClosedChecks attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int ClosedChecks
        {
            get { return GetFenviviaObject().GetLongVal("CLOSED_CHECKS"); }
        }

        /// <summary>
        /// Get the long value of the Started attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Started
        {
            get { return GetFenviviaObject().GetLongVal("STARTED") == 1; }
        }

        /// <summary>
        /// Get the long value of the Changed attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Changed
        {
            get { return GetFenviviaObject().GetLongVal("CHANGED") == 1; }
        }

        /// <summary>
        /// Get the long value of the SurveyId attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int SurveyId
        {
            get { return GetFenviviaObject().GetLongVal("SURVEY_ID"); }
        }

        /// <summary>
        /// Get the long value of the Askedforguestcount attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Askedforguestcount
        {
            get { return GetFenviviaObject().GetLongVal("ASKEDFORGUESTCOUNT") == 1; }
        }

        /// <summary>
        /// Get the long value of the State attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int State
        {
            get { return GetFenviviaObject().GetLongVal("STATE"); }
        }

        /// <summary>
        /// Get the long value of the Locked attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Locked
        {
            get { return GetFenviviaObject().GetLongVal("LOCKED") == 1; }
        }

        /// <summary>
        /// Get the long value of the Lockterminal attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Lockterminal
        {
            get { return GetFenviviaObject().GetLongVal("LOCKTERMINAL"); }
        }

        /// <summary>
        /// Get the long value of the Ordermode attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Ordermode
        {
            get { return GetFenviviaObject().GetLongVal("ORDERMODE"); }
        }

        /// <summary>
        /// Get the long value of the Number attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Number
        {
            get { return GetFenviviaObject().GetLongVal("NUMBER"); }
        }

        /// <summary>
        /// Get the long value of the Refund attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Refund
        {
            get { return GetFenviviaObject().GetLongVal("REFUND") == 1; }
        }

        /// <summary>
        /// Get the long value of the Named attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Named
        {
            get { return GetFenviviaObject().GetLongVal("NAMED") == 1; }
        }

        /// <summary>
        /// Get the long value of the Ownershiftnum attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Ownershiftnum
        {
            get { return GetFenviviaObject().GetLongVal("OWNERSHIFTNUM"); }
        }

        /// <summary>
        /// Get the long value of the Ownercheckoutnum attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Ownercheckoutnum
        {
            get { return GetFenviviaObject().GetLongVal("OWNERCHECKOUTNUM"); }
        }

        /// <summary>
        /// Get the long value of the Training attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Training
        {
            get { return GetFenviviaObject().GetLongVal("TRAINING") == 1; }
        }

        /// <summary>
        /// Get the long value of the Needtoprintchits attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public bool Needtoprintchits
        {
            get { return GetFenviviaObject().GetLongVal("NEEDTOPRINTCHITS") == 1; }
        }

        /// <summary>
        /// Get the long value of the Printedchits attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the long attribute</returns>
        public int Printedchits
        {
            get { return GetFenviviaObject().GetLongVal("PRINTEDCHITS"); }
        }

        /// <summary>
        /// Get the string value of the Othermenu attribute of the Table/Tab.
        /// </summary>
        /// <returns>The value of the string attribute</returns>
        public string Othermenu
        {
            get { return GetFenviviaObject().GetStringVal("OTHERMENU"); }
        }


        /// <summary>
        /// Returns the TableDef that this table is associated to
        /// </summary>
        /// <returns>TableDef that this table belongs to</returns>
        public TableDefinition TableDef
        {
            get
            {
                // Resolved lazily and cached. A TabledefId of 0, which is returned when the read
                // fails, is still passed to the lookup, and a null result is not cached, so it is
                // looked up again on the next read.
                if (_tableDef == null)
                {
                    _tableDef = AlohaEntities.Instance.FindTableDefinition(TabledefId);
                }
                return _tableDef;
            }
        }

        /// <summary>
        /// Resets the TableDef
        /// </summary>
        public void ResetTableDef()
        {
            _tableDef = null;
        }

        /// <summary>
        /// Gets all the table ops info
        /// </summary>
        /// <returns>Result of the operation</returns>
        public AtgResult GetTableOpsInfoBundle(bool getEmployees, bool getHasHeldEntries, out TableOpsInfoBundle tableOpsInfoBundle)
        {
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Debug, "TableOps.GetTableOpsInfoBundle");

            tableOpsInfoBundle = new TableOpsInfoBundle();
            try
            {
                tableOpsInfoBundle.GuestCount = this.NumGuests;
                tableOpsInfoBundle.Name = this.Name;
                tableOpsInfoBundle.Id = this.Id;
                tableOpsInfoBundle.TableDefId = this.TabledefId;

                if (getEmployees)
                {
                    tableOpsInfoBundle.EmployeeFrom = this.EmployeeFrom;
                    tableOpsInfoBundle.EmployeeTo = this.EmployeeTo;
                }

                if (getHasHeldEntries)
                {
                    tableOpsInfoBundle.HasHeldEntries = this.HasHeldEntries();
                }

                // These flags are set only when every read above succeeded. On an exception the
                // bundle keeps its defaults and is still passed out alongside the failed result.
                tableOpsInfoBundle.QueriedEmployees = getEmployees;
                tableOpsInfoBundle.QueriedHasHeldEntries = getHasHeldEntries;
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.GetTableOpsInfoBundle", ex);
                return AlohaEntities.Debout.WriteFunctionReturning("TableOps.GetTableOpsInfoBundle", new AtgResult(ex));
            }

            return AlohaEntities.Debout.WriteFunctionReturning("TableOps.GetTableOpsInfoBundle", new AtgResult());
        }

        #endregion Helpers

        #region ITableOps Members

        /// <summary>
        /// Returns the check operations associated with the given id.
        ///
        /// Also returns Closed Checks.  Check isClosed to filter them out.
        /// </summary>
        /// <param name="checkId">Id of check to retrieve operations for.</param>
        /// <returns>Requested CheckOps or null if not found</returns>
        public ICheckOps FindCheck(int checkId)
        {
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Debug, "TableOps.FindCheck", checkId);
            ICheckOps retVal = null;
            try
            {
                // This is the same cache-or-create rule as AddCheck. The check id is not verified
                // against the table here, so an unknown id still yields a new CheckOps that is
                // cached under that id.
                retVal = FindNestedOpsById<CheckOps>(checkId);
                if (retVal == null)
                {
                    // If construction throws, the exception is logged and null is returned;
                    // nothing is added to NestedOps.
                    retVal = new CheckOps(checkId, _term);
                    // Add this to the collection of NestedOps
                    NestedOps.Add((CheckOps)retVal);
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.FindCheck", ex);
            }
            finally
            {
                AlohaEntities.Debout.WriteFunctionReturning("TableOps.FindCheck", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Returns all checks on the table (may include Check Service Tabs).
        /// </summary>
        /// <returns>List of IChecOpsBase</returns>
        public IList<ICheckOps> GetChecks()
        {
            List<ICheckOps> checks = new List<ICheckOps>();

            try
            {
                //Support all versions of Aloha POS (including 11.01)
                if (_atgFuncs == null)    // Older version of POS
                {
                    FenviviaEnum enumChecks = GetFenviviaObject().GetEnum((int)COMEnums.ENUM_TABLE_OPEN_CHECKS);

                    foreach (FenviviaObject checkObject in enumChecks)
                    {
                        int checkId = checkObject.GetLongVal("ID");
                        AddCheck(checks, checkId);
                    }

                }
                else
                {
                    // This path is scoped to this terminal's id and returns ids for all checks on
                    // the table. GetOpenChecks filters out the closed ones.
                    int[] arrayOfCheckIds = _atgFuncs.GetAllCheckIdsOnTable(_term.Id, Id);

                    foreach (int checkId in arrayOfCheckIds)
                    {
                        AddCheck(checks, checkId);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // An invalid-table COM error is expected, for example when the table has already
                // closed, so it is not logged. Any checks gathered before the error are still
                // returned.
                COMErrorCode errorCode = COMErrorCodeClass.ParseHResult(ex);
                if (errorCode != COMErrorCode.ISPE_INVALIDTABLE)
                {
                    AlohaEntities.Debout.WriteException("TableOps.GetChecks", ex);
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.GetChecks", ex);
            }
            // The list is returned read-only, so callers cannot add to it. It is empty, never
            // null, when the lookup fails.
            return checks.AsReadOnly();
        }
        /// <summary>
        /// Adds the check operations for the given check id to the list.
        /// </summary>
        private void AddCheck(List<ICheckOps> checks, int checkId)
        {
            CheckOps checkOps = FindNestedOpsById<CheckOps>(checkId);
            if (checkOps == null)
            {
                checkOps = new CheckOps(checkId, _term);
                // Add this to the collection of NestedOps
                NestedOps.Add(checkOps);
            }
            checks.Add(checkOps);
        }

        /// <summary>
        /// Returns all Open checks on the table (Checks Service Tabs will not be included).
        /// </summary>
        /// <returns>List of Open CheckOpsInfoBundle</returns>
        public IList<ICheckOps> GetOpenChecks()
        {
            IList<ICheckOps> retVal = null;
            try
            {
                IList<ICheckOps> checks = GetChecks();
                List<ICheckOps> openChecks = new List<ICheckOps>();
                foreach (ICheckOps checkOps in checks)
                {
                    if (!checkOps.Closed)
                    {
                        openChecks.Add(checkOps);
                    }
                }
                retVal = openChecks;
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("GetOpenChecks", ex);
                retVal = new List<ICheckOps>();
            }
            return retVal;
        }

        /// <summary>
        /// Forces the lock of the current table.
        /// </summary>
        /// <returns>Success or Failure</returns>
        public AtgResult Lock()
        {
            AlohaEntities.Debout.WriteFunctionStart("Lock", Id);
            AtgResult result = new AtgResult();
            IARadFenviviaFuncs25 tableFuncs = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs25;
            IARadFenviviaFuncs22 tableFuncs22 = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs22;
            try
            {
                // When IARadFenviviaFuncs25 is available, its ForcedLockTable is used. Otherwise this
                // falls back to LockTable on IARadFenviviaFuncs22.
                if (tableFuncs != null)
                {
                    AlohaEntities.Debout.Write("Calling IARadFenviviaFuncs25.ForcedLockTable");
                    // 11.40 and later provides the ForcedLockTable function that will unlock the table first to avoid a error message when contention exists
                    tableFuncs.ForcedLockTable(_term.Id, Id);
                }
                else
                {
                    AlohaEntities.Debout.Write("Calling IARadFenviviaFuncs22.LockTable");
                    // If neither interface is available, tableFuncs22 is null and the resulting
                    // NullReferenceException is caught below and returned as a failed result.
                    tableFuncs22.LockTable(_term.Id, Id);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // COM failures are recorded in the returned result rather than thrown; only other
                // exceptions produce a new AtgResult(ex).
                AlohaConnectError.HandleExceptionResult("TableOps.Lock", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.Lock", ex);
                return new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning("Lock", result);
        }

        /// <summary>
        /// Force the unlock of the current table.
        /// </summary>
        /// <returns>Success or Failure</returns>
        public AtgResult Unlock()
        {
            AlohaEntities.Debout.WriteFunctionStart("Unlock", Id);
            AtgResult result = new AtgResult();
            IARadFenviviaFuncs22 tableFuncs = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs22;
            // The result of this call is discarded; unlocking goes only through IARadFenviviaFuncs22.
            AlohaConnectFactory.GetFenviviaFuncs();
            try
            {
                AlohaEntities.Debout.Write("Unlocking Table for terminal {0}", _term.Id);
                // Unlocking is done on behalf of this terminal's id, the same terminal used by
                // Lock.
                tableFuncs.UnlockTable(_term.Id, Id);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("TableOps.Unlock", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.Unlock", ex);
                return new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning("Unlock", result);
        }

        /// <summary>
        /// Add a saved card to the table.
        /// </summary>
        /// <param name="trackInfo">The BIN ranges (the first 2 bytes of the card which indicate the issuer) and the last 4 digits of the card separated by semi-colons, i.e. "123456790;4444"</param>
        /// <returns>AtgResult obj</returns>
        public AtgResult AddSavedCard(string trackInfo)
        {
            AtgResult result = new AtgResult();

            IARadFenviviaFuncs22 tableFuncs = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs22;
            try
            {
                tableFuncs.AddSavedCardToTable(_term.Id, Id, trackInfo);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("TableOps.AddSavedCard", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.AddSavedCard", ex);
                return new AtgResult(ex);
            }
            return result;
        }

        /// <summary>
        /// Determine if there is a saved card attached to the table
        /// </summary>
        /// <param name="isAttached">Is a card attached?</param>
        /// <returns>AtgResult obj</returns>
        public AtgResult IsSavedCardAttached(out bool isAttached)
        {
            isAttached = false;
            AtgResult result = new AtgResult();

            IARadFenviviaFuncs22 tableFuncs = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs22;
            try
            {
                // Any positive return value counts as attached. isAttached stays false whenever
                // the call fails.
                isAttached = (tableFuncs.IsSavedCardAttached(_term.Id, Id) > 0);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("TableOps.IsSavedCardAttached", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.IsSavedCardAttached", ex);
                return new AtgResult(ex);
            }
            return result;
        }

        /// <summary>
        /// Table button states in use on the POS side. They are not referenced anywhere in this
        /// class.
        /// </summary>
        enum BTNTABLE_STATES
        {
            BTNTABLE_STATE_ERROR = -1,
            BTNTABLE_NOT_IN_USE = 0,
            BTNTABLE_CURRENT_EMPLOYEE_OWNS = 1,
            BTNTABLE_OTHER_EMPLOYEE_OWNS = 2,
            BTNTABLE_INCOMING_TRANSFER = 3,
            BTNTABLE_OUTGOING_TRANSFER = 4,
            BTNTABLE_OTHER_TRANSFER = 5
        }

        /// <summary>
        /// Returns who the table is transfering to.  Owner of the table.
        /// </summary>
        /// <returns>The EmployeeOps associated with the Owner and this table</returns>
        public IEmployeeOps EmployeeTo
        {
            get
            {
                FenviviaEnum enumEmployees = null;
                IEmployeeOps retVal = null;
                AlohaEntities entities = AlohaEntities.Instance;
                try
                {
                    enumEmployees = GetFenviviaObject().GetEnum(FenviviaTable.EMPLOYEES_TO);
                    foreach (FenviviaObject item in enumEmployees)
                    {
                        int id = item.GetLongVal("ID");
                        Employee empObj = entities.FindEmployee(id);
                        // Ids not found in AlohaEntities are skipped, and the scan continues to
                        // the next item.
                        if (empObj != null)
                        {
                            retVal = FindNestedOpsById<EmployeeOps>(id);
                            if (retVal == null)
                            {
                                retVal = new EmployeeOps(empObj, _term);

                                // Add this to the collection of NestedOps
                                NestedOps.Add((EmployeeOps)retVal);
                            }
                            break;  // It should only be one item.
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // COM errors while enumerating are ignored
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("TableOps.EmployeesTo", ex);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns whom the current table is transferring from.
        /// </summary>
        /// <returns>The EmployeeOps associated with the Owner and this table</returns>
        public IEmployeeOps EmployeeFrom
        {
            get
            {
                FenviviaEnum enumEmployees = null;
                IEmployeeOps retVal = null;

                AlohaEntities entities = AlohaEntities.Instance;

                try
                {
                    enumEmployees = GetFenviviaObject().GetEnum(FenviviaTable.EMPLOYEES_FROM);
                    foreach (FenviviaObject item in enumEmployees)
                    {
                        int id = item.GetLongVal("ID");
                        Employee empObj = entities.FindEmployee(id);
                        if (empObj != null)
                        {
                            retVal = FindNestedOpsById<EmployeeOps>(id);
                            if (retVal == null)
                            {
                                retVal = new EmployeeOps(empObj, _term);

                                // Add this to the collection of NestedOps
                                NestedOps.Add((EmployeeOps)retVal);
                            }
                            break;  // It should only be one item.
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // COM errors while enumerating are ignored
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("TableOps.EmployeeTo", ex);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns the employee id of who owns the table
        /// </summary>
        /// <returns>int id of employee</returns>
        public int OwnerId()
        {
            AlohaEntities.Debout.WriteFunctionStart("TableOps.OwnerId", Id);

            int retVal = -1;

            FenviviaDepotClass depotFuncs = null;
            FenviviaEnum enumEmployees = null;
            AlohaEntities entities = AlohaEntities.Instance;

            depotFuncs = new FenviviaDepotClass();


            // When the serialization interface is present, this branch always returns and the
            // per-terminal enumeration below never runs. If deserialization fails, the result
            // stays -1.
            IAlohaData alohaData = AlohaConnectFactory.GetAlohaData();
            if (alohaData != null)
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Info, "TableOps.OwnerId: Loaded AlohaData interface.");
                try
                {

                    Aloha.EmployeeCollectionDto employeeDtos = Aloha.EmployeeCollectionDto.Deserialize(alohaData.GetAllObjects("Employee"));
                    AlohaEntities.Debout.Write(LogSeverityLevel.Info, "GetAllOpenTableIdsViaSerialization: Deserialized employee {0} correctly.", Id);
                        // There is no break, so if several employees list this table, the last one
                        // in the collection wins. Id is cast to uint because OpenTableIds holds
                        // unsigned ids.
                        foreach (Aloha.EmployeeDto employeeDto in employeeDtos.Items)
                        {
                            if (employeeDto.OpenTableIds.Contains((uint)Id))
                            {
                                retVal = (int)employeeDto.Id;
                            }
                        }
                }
                catch ( Exception ex )
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Info, "Exception in TableOps.OwnerId while deserializing employee contents.");
                    AlohaEntities.Debout.WriteException("TableOps.OwnerId", ex);
                }
                finally
                {
                    AlohaEntities.Debout.WriteFunctionReturning("TableOps.OwnerId", retVal);
                    AlohaEntities.Debout.WriteFunctionEnd("TableOps.OwnerId");
                }
                return retVal;
            }

            //
            // Look through the Employees At Terminal objects to find the open table collections.
            //
            try
            {
                // If this call throws, enumEmployees stays null, the loop below is skipped and the
                // method returns -1.
                enumEmployees = depotFuncs.GetEnum((int)COMEnums.ENUM_DEFAULT);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.OwnerId Employees Com Call", ex);
            }

            try
            {
                if (enumEmployees != null)
                {
                    bool still_looking = true;
                    //
                    // Go through the employees at this terminal
                    //
                    foreach (FenviviaObject employeeObject in enumEmployees)
                    {
                        int id = employeeObject.GetLongVal("ID");

                        Employee empObj = entities.FindEmployee(id);
                        // Employees unknown to AlohaEntities are skipped even when their
                        // open-tables list contains this table.
                        if (empObj != null)
                        {
                            // Go through all the open tables belonging to the employee that started the table
                            
                            FenviviaEnum enumOpenTables = null;
                            // COM errors carrying this code are not logged when enumerating an
                            // employee's open tables or transfers. The enumerator is left null and
                            // that list is skipped. The uint is cast to int so it can be compared
                            // with the signed ErrorCode.
                            uint REC_NOT_FOUND = 2147500037;
                            try
                            {
                                enumOpenTables = employeeObject.GetEnum(FenviviaEmployee.OPEN_TABLES);
                            }
                            catch (System.Runtime.InteropServices.COMException ex)
                            {
                                if (ex.ErrorCode != (int)REC_NOT_FOUND)
                                {
                                    AlohaEntities.Debout.WriteException("TableOps.OwnerId", ex);
                                }
                            }

                            if (enumOpenTables != null)
                            {
                                foreach (FenviviaObject tableObject in enumOpenTables)
                                {
                                    int tableId = tableObject.GetLongVal("ID");
                                    if (tableId == Id)
                                    {
                                        retVal = empObj.Id;
                                        still_looking = false;
                                        break;
                                    }
                                }
                            }

                            //
                            // Sometimes the tables are still on the transfers list, so we need to check those too.
                            //
                            try
                            {
                                // The same enumOpenTables variable is reused. If this call throws,
                                // it keeps the open-tables enumerator from above, and that list is
                                // scanned a second time.
                                enumOpenTables = employeeObject.GetEnum(FenviviaEmployee.TRANSFERS_FROM);
                            }
                            catch (System.Runtime.InteropServices.COMException ex)
                            {
                                if (ex.ErrorCode != (int)REC_NOT_FOUND)
                                {
                                    AlohaEntities.Debout.WriteException("TableOps.OwnerId", ex);
                                }
                            }

                            if (enumOpenTables != null)
                            {
                                foreach (FenviviaObject tableObject in enumOpenTables)
                                {
                                    int tableId = tableObject.GetLongVal("ID");
                                    if (tableId == Id)
                                    {
                                        retVal = empObj.Id;
                                        still_looking = false;
                                        break;
                                    }
                                }
                            }

                            // Both lists are checked for the current employee before stopping, so
                            // a match in the open tables still leads to the transfers query for
                            // that same employee.
                            if (!still_looking)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.OwnerId", ex);
            }
            finally
            {
                AlohaEntities.Debout.WriteFunctionReturning("TableOps.OwnerId", retVal);
                AlohaEntities.Debout.WriteFunctionEnd("TableOps.OwnerId");
            }

            return retVal;
        }

        public bool HasHeldEntries()
        {
            AlohaEntities.Debout.WriteFunctionStart("TableOps.HasHeldEntries");

            // Only open checks and their entries are requested, which keeps the serialized payload
            // to what the scan needs.
            Aloha.TableDto tableDto = GetThisTableViaSerialization(".open_checks[.entries]");
            try
            {
                if (tableDto != null)
                {
                    foreach (Aloha.CheckDto checkDto in tableDto.OpenChecks)
                    {
                        foreach (Aloha.EntryDto entryDto in checkDto.Entries)
                        {
                            if (entryDto.IsHeld)
                            {
                                return AlohaEntities.Debout.WriteFunctionReturning("TableOps.HasHeldEntries", true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.HasHeldEntries", ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning("TableOps.HasHeldEntries", false);
        }
        /// <summary>
        /// Fetches only this table through the serialization interface, using the given path as the
        /// selector inside "Table[...]"; for example ".open_checks[.entries]" becomes
        /// "Table[.open_checks[.entries]]". Returns null when the interface is unavailable or the
        /// fetch or deserialization throws, so callers must treat null as "no data" rather than "no
        /// checks".
        /// </summary>
        private Aloha.TableDto GetThisTableViaSerialization(string query)
        {
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Info, "GetThisTableViaSerialization");
            Aloha.TableDto tableDto = null;
            try
            {
                IAlohaData alohaData = AlohaConnectFactory.GetAlohaData();
                if (alohaData == null)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Error, "Serialization disabled or not supported; no employee will be returned. POS version 12.3 or higher is required to use Serialization.");
                }
                else
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Info, "GetThisEmployeeViaSerialization: Loaded AlohaData interface.");
                    try
                    {
                        // The id is passed separately from the query string, so the query only
                        // selects which nested collections are loaded, not which table is fetched.
                        tableDto = Aloha.TableDto.Deserialize(alohaData.GetObjectById(string.Format("Table[{0}]", query), Id));
                        AlohaEntities.Debout.Write(LogSeverityLevel.Info, "GetThisTableViaSerialization: Deserialized employee {0} correctly.", Id);
                    }
                    catch (Exception ex)
                    {
                        AlohaEntities.Debout.Write(LogSeverityLevel.Info, "Exception in GetThisTableViaSerialization while deserializing Table contents.");
                        AlohaEntities.Debout.WriteException("GetThisTableViaSerialization", ex);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // This one COM error code is expected here and is not logged; any other COM error
                // is logged. In every case the method still returns whatever tableDto holds, which
                // is null when the call failed.
                uint COMError = 2147500037;
                if (ex.ErrorCode != (int)COMError)
                {
                    AlohaEntities.Debout.WriteException("TableOps.GetThisTableViaSerialization", ex);
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.GetThisTableViaSerialization", ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Info, "TableOps.GetThisTableViaSerialization", tableDto);
        }
        #endregion ITableOps Members

        /// <summary>
        /// Attempts to find the table object and verifies that it exists.
        /// </summary>
        /// <returns>True if the object exists, false otherwise</returns>
        public bool DoesEntityExist()
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Verbose, "TableOps finding Table with Id {0}, {1}", Id, TelteBex.Utils.GetHumanReadableId(this.Id));
            try
            {
                // Clear and refresh FenviviaObj because if it doesn't exist,
                // there will be an exception thrown by the TryLoad method.
                ClearFenviviaObject();
                GetFenviviaObject();
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.DoesEntityExist", ex);
                return AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Verbose, "TableOps.DoesEntityExist", false); ;
            }
            return AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Verbose, "TableOps.DoesEntityExist", true);
        }

        /// <summary>
        /// This adds only a log line; all cleanup happens in the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Verbose, "TableOps Disposing {0}, {1}", Id, TelteBex.Utils.GetHumanReadableId(this.Id));
            base.Dispose(disposing);
        }

        /// <summary>
        /// Read and written as a string attribute through FenviviaFuncs. The getter returns -1 when the
        /// call fails or the value is not an integer, so -1 cannot be told apart from a stored -1.
        /// The setter logs its failures and does not throw.
        /// </summary>
        public int QueueID
        {
            get
            {
                try
                {
                    IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                    string strValue = fenviviaFuncs.GetObjectAttribute((int)COMEnums.ENUM_TABLES, Id, "QUEUE");
                    // int.Parse uses the current culture and throws on an empty or null value,
                    // which is then caught and mapped to -1.
                    return int.Parse(strValue);
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("QueueID.get", ex);
                }
                return -1;
            }

            set
            {
                try
                {
                    IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                    fenviviaFuncs.SetObjectAttribute((int)COMEnums.ENUM_TABLES, Id, "QUEUE", value.ToString());
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("QueueID.set", ex);
                }
            }
        }
        /// <summary>
        /// Renames the Tab or Table
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public AtgResult Rename(string name)
        {
            AlohaEntities.Debout.WriteFunctionStart("Rename", name);
            AtgResult result = new AtgResult();
            try
            {
                // The "as" cast gives null when IFenviviaFuncs20 is unavailable. The resulting
                // NullReferenceException is caught below and reported as an unsupported operation.
                IFenviviaFuncs20 fenviviaFuncs20 = AlohaConnectFactory.GetFenviviaFuncs() as IFenviviaFuncs20;
                //This will work for Aloha 12.3 and above
                if (AlohaEntities.Instance.IsTableService && Type == 0)
                {
                    AlohaEntities.Debout.Write("Renaming a tab");
                    fenviviaFuncs20.RenameTab(_term.Id, Id, name);
                }
                else    //No real support for rename table
                {
                    AlohaEntities.Debout.Write("Renaming a table");
                    fenviviaFuncs20.SetObjectAttribute((int)COMEnums.ENUM_TABLES, Id, "NAME", name);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("TableOps.Rename", result, ex);
            }
            catch (NullReferenceException ex)
            {
                AlohaEntities.Debout.WriteException("Operation not supported in this version of POS", ex);
                return AlohaEntities.Debout.WriteFunctionReturning("TableOps.Rename", new AtgResult(ex));
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("Rename", ex);
                result = new AtgResult(ex);
            }
            AlohaEntities.Debout.WriteFunctionEnd("Rename");
            return result;
        }
    }
}
