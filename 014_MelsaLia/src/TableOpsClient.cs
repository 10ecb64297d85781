using System;
using System.Collections.Generic;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using Newtonsoft.Json.Linq;

namespace MelsaLia
{
    #region specific client definitions
    /// <summary>
    /// Holds no state of its own; everything, including the UUID, comes from
    /// ZallenixConnectOpsClientBase.
    /// </summary>
    class TableOpsClient:ZallenixConnectOpsClientBase, ITableOps, IOpsBase
    {
        #region ZallenixConnectOpsClientBase
        /// <summary>
        /// Route prefix that this client reports to the base class; the paths passed to the helpers
        /// below are short segments such as "/Lock" or "/GetChecks".
        /// </summary>
        public override string ServerUriPrefix { get { return "ATGConnect/TableOps"; } }
        #endregion

        #region constructor
        /// <summary>
        /// All arguments go unchanged to the base constructor; uuid later comes back through the
        /// explicit IOpsBase.UUID property.
        /// </summary>
        public TableOpsClient(MelsaLiaHandler parent, string uuid, SyveTix.Http.IHttpProducer producer, string serverHandlerId, TelteBex.ILogWriter debout) :
            base(parent, uuid, producer, serverHandlerId, debout)
        {
        }
        #endregion

        #region property implementations
        /// <summary>
        /// No value is cached here, so every read of one of these properties makes a fresh
        /// GetFromServer call. Reading several in a row can therefore mix answers taken at
        /// different moments.
        /// </summary>
        public bool Askedforguestcount { get{return base.GetFromServer<bool>("/Askedforguestcount", false);}}
        public bool Changed {get{return base.GetFromServer<bool>("/Changed", false);}}

        public ICheckOps FindCheck(int checkId)
        {
            // The id is put into a query string; checkId 42 gives "/FindCheck?checkId=42". The
            // base helper builds a CheckOpsClient and returns it as ICheckOps.
            return GetFromServerOps<ICheckOps, CheckOpsClient>(String.Format("/FindCheck?checkId={0}", checkId));
        }

        public IList<ICheckOps> GetChecks()
        {
            // Each element of the list is a CheckOpsClient, returned as ICheckOps.
            return GetFromServerOpsList<ICheckOps, CheckOpsClient>("/GetChecks");
        }
        public IList<ICheckOps> GetOpenChecks()
        {
            // Same as GetChecks except for the route.
            return GetFromServerOpsList<ICheckOps, CheckOpsClient>("/GetOpenChecks");
        }

        /// <summary>
        /// Int properties pass -1 as their default, which stays apart from a real count of zero.
        /// ClosedSales and Gratuity pass 0.0, which a real zero amount also equals.
        /// </summary>
        public int ClosedChecks{get{return base.GetFromServer<int>("/ClosedChecks", -1);}}
        public bool Closeddata {get{return base.GetFromServer<bool>("/Closeddata", false);}}
        public int ClosedGuests { get { return base.GetFromServer<int>("/ClosedGuests", -1); } }
        public double ClosedSales { get { return base.GetFromServer<double>("/ClosedSales", 0.0); } }
        public int Closetime {get{return base.GetFromServer<int>("/Closetime", -1);}}
        public int Firstbumptime { get { return base.GetFromServer<int>("/Firstbumptime", -1); } }
        public int Firstordertime { get { return base.GetFromServer<int>("/Firstordertime", -1); } }
        public int Firstpaymenttime { get { return base.GetFromServer<int>("/Firstpaymenttime", -1); } }
        public double Gratuity { get { return base.GetFromServer<double>("/Gratuity", 0.0); } }
        public int Id { get { return base.GetFromServer<int>("/Id", -1); } }
        public int Jobcode { get { return base.GetFromServer<int>("/Jobcode", -1); } }
        public int Lastbumptime { get { return base.GetFromServer<int>("/Lastbumptime", -1); } }
        public int Lastordertime { get { return base.GetFromServer<int>("/Lastordertime", -1); } }
        public int Lastpaymenttime { get { return base.GetFromServer<int>("/Lastpaymenttime", -1); } }
        public bool Locked { get { return base.GetFromServer<bool>("/Locked", false); } }
        public int Lockterminal { get { return base.GetFromServer<int>("/Lockterminal", -1); } }
        public string Name { get { return base.GetFromServer<string>("/Name", null); } }
        public bool Named { get { return base.GetFromServer<bool>("/Named", false); } }
        public bool Needtoprintchits { get { return base.GetFromServer<bool>("/Needtoprintchits", false); } }
        public int Number { get { return base.GetFromServer<int>("/Number", -1); } }
        public int NumGuests { get { return base.GetFromServer<int>("/NumGuests", -1); } }
        public int NumSeats { get { return base.GetFromServer<int>("/NumSeats", -1); } }
        public int Opentime { get { return base.GetFromServer<int>("/Opentime", -1); } }
        public int Ordermode { get { return base.GetFromServer<int>("/Ordermode", -1); } }
        public string Othermenu {get{return base.GetFromServer<string>("/Othermenu", null); }}
        public int Ownercheckoutnum { get { return base.GetFromServer<int>("/Ownercheckoutnum", -1); } }
        public int Ownershiftnum { get { return base.GetFromServer<int>("/Ownershiftnum", -1); } }
        public int Period { get { return base.GetFromServer<int>("/Period", -1); } }
        public int Printedchits { get { return base.GetFromServer<int>("/Printedchits", -1); } }
        public bool Refund { get { return base.GetFromServer<bool>("/Refund", false); } }
        public int RevId { get { return base.GetFromServer<int>("/RevId", -1); } }
        public int Seattime { get { return base.GetFromServer<int>("/Seattime", -1); } }
        public bool Selected { get { return base.GetFromServer<bool>("/Selected", false); } }
        public int SourceTableId { get { return base.GetFromServer<int>("/SourceTableId", -1); } }
        public bool Started { get { return base.GetFromServer<bool>("/Started", false); } }
        public int State { get { return base.GetFromServer<int>("/State", -1); } }
        public int SurveyId { get { return base.GetFromServer<int>("/SurveyId", -1); } }

        public TableDefinition TableDef { get { return base.GetFromServer<TableDefinition>("/TableDef", null); } }
        public void ResetTableDef()
        {
            // The call has no try/catch, so any exception from PostToServer reaches the caller,
            // unlike Lock and Unlock.
            PostToServer("/ResetTableDef");
        }

        public ZallenixResult GetTableOpsInfoBundle(bool getEmployees, bool getHasHeldEntries, out TableOpsInfoBundle tableOpsInfoBundle)
        {
            throw(new NotImplementedException("Is this needed?"));
        }

        public bool Training {get{return base.GetFromServer<bool>("/Training", false);}}
        public byte Type {get{return base.GetFromServer<byte>("/Type", (byte)0);}}
        public bool Used {get{return base.GetFromServer<bool>("/Used", false);}}
        public int Waittime {get{return base.GetFromServer<int>("/Waittime", -1);}}

        // Methods
        public ZallenixResult Lock()
        {
            // The catch keeps failures inside the returned ZallenixResult, so Lock does not throw
            // through this wrapper.
            try
            {
                return PostToServerZallenixResult("/Lock");
            }
            catch (Exception ex)
            {
                return new ZallenixResult(ex);
            }
        }

        public ZallenixResult Unlock()
        {
            try
            {
                return PostToServerZallenixResult("/Unlock");
            }
            catch (Exception ex)
            {
                return new ZallenixResult(ex);
            }
        }

        public ZallenixResult AddSavedCard(string trackInfo)
        {
            try
            {
                // The argument travels as a JSON object under the key "trackInfo", and the server
                // side reads it by that name.
                JObject parm = new JObject();
                parm["trackInfo"] = trackInfo;

                return PostToServerZallenixResult("/AddSavedCard", parm);
            }
            catch (Exception ex)
            {
                return new ZallenixResult(ex);
            }
        }

        public ZallenixResult IsSavedCardAttached(out bool isAttached)
        {
            // The out parameter must be definitely assigned on the catch path as well. Setting it
            // first means a caller sees false whenever an exception is caught.
            isAttached = false;
            try
            {
                // No request body is sent; the helper fills isAttached from the response field
                // named "isAttached".
                return PostToServerZallenixResultOut<bool>("/IsSavedCardAttached", null, "isAttached", out isAttached);
            }
            catch (Exception ex)
            {
                return new ZallenixResult(ex);
            }
        }

        /// <summary>
        /// Each read builds a new EmployeeOpsClient through the base helper. The same holds for
        /// EmployeeFrom.
        /// </summary>
        public IEmployeeOps EmployeeTo
        { get { return GetFromServerOps<IEmployeeOps, EmployeeOpsClient>("/EmployeeTo"); } }

        public IEmployeeOps EmployeeFrom
        { get { return GetFromServerOps<IEmployeeOps, EmployeeOpsClient>("/EmployeeFrom"); } }

        public ZallenixResult Rename(string name)
        {
            try
            {
                JObject parm = new JObject();
                // The new name is sent under the JSON key "name".
                parm["name"] = name;

                return PostToServerZallenixResult("/Rename", parm);
            }
            catch (Exception ex)
            {
                return new ZallenixResult(ex);
            }
        }

        #endregion

        #region

        public int OwnerId()
        {
            // The start and end log calls bracket the request. The finally block writes the end
            // entry on both the normal return and the exception path.
            Debout.WriteFunctionStart("Start", "TableOpsClient.OwnerID");

            try
            {
                return base.GetFromServer<int>("/OwnerId", -1);
            }
            catch(Exception ex)
            {
                // The exception is logged at level 5 and not rethrown, so control falls through to
                // the -1 below.
                Debout.WriteException(5, "TableOpsClient.OwnerId", ex);
            }
            finally
            {
                Debout.WriteFunctionEnd("TablesOpsClient.OwnerID");
            }

            // Reached only after an exception was caught; -1 matches the default the GetFromServer
            // call is given.
            return -1;
        }


        public bool HasHeldEntries()
        {
            Debout.WriteFunctionStart("Start", "TableOpsClient.HasHeldEntries");

            try
            {
                return base.GetFromServer<bool>("/HasHeldEntries", false);
            }
            catch(Exception ex)
            {
                // Logged at level 5 and swallowed, just as in OwnerId.
                Debout.WriteException(5, "TableOpsClient.HasHeldEntries", ex);
            }
            finally
            {
                Debout.WriteFunctionEnd("TableOpsClient.HasHeldEntries");
            }

            // Returned only after a caught exception, so a failure looks the same as having no
            // held entries.
            return false;
        }

        /// <summary>
        /// An explicit interface implementation, so this property is visible only through an
        /// IOpsBase reference and returns the base UUID.
        /// </summary>
        string IOpsBase.UUID
        {
            get { return base.UUID; }
        }

        #endregion
    }
    #endregion
}
