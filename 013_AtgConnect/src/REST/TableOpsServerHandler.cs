/*
 * Exposes a table object from the Aloha entity store over REST under the ATGConnect/TableOps
 * prefix. Each handler resolves the identifier captured by its route with AlohaEnts.FindOps and
 * casts it to ITableOps. It then returns one property, calls one method, or reads fields from a
 * JSON body for a POST. Related checks and employees are never returned whole; the handlers send
 * their UUID strings instead. Actions report the AtgResult from the table object, and
 * ResetTableDef answers with 204 No Content.
 */
using System;
using System.Net;
using SyveTix.Http;
using SyveTix.REST;
using INTERCEPTACTIVITYLib;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AtgConnect.REST
{
  /// <summary>
  /// Shares several route patterns with the queue and shift handlers (Id, Selected, Used); the
  /// UriPrefix differs, and the cast decides which interface the found object must implement.
  /// </summary>
  public class TableOpsServerHandler : AtgConnectServerHandlerBase
  {

    #region constructors


    public TableOpsServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities)
      : base(clientFactory, handlerId, alohaEntities)
    { }


    #endregion //constructors


    #region public methods

    public override string UriPrefix
    {
      get { return "ATGConnect/TableOps"; }
    }

    #region ITableOps
    #region fields

    /// <summary>
    /// Getter routes end in $, so the name after the identifier must match to the end:
    /// /t1/ClosedChecks reaches only ClosedChecks, not Closeddata or ClosedGuests.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/Askedforguestcount$")]
    public bool Askedforguestcount(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Askedforguestcount;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Changed$")]
    public bool Changed(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Changed;
    }

    /// <summary>
    /// The route says FindCheck while the method is FindTable; callers use the route text. checkId
    /// comes from the query parameters, int.Parse throws if it is missing or not an integer, and
    /// the found check is returned as its UUID.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/FindCheck?.+$")]
    public string FindTable(NameValueCollection parameters, string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      int checkId = int.Parse(parameters.Get("checkId"));
      return ops.FindCheck(checkId).UUID;
    }

    [RESTHandlerAttribute(@"^/(.+?)/GetChecks?.+$")]
    public IList<string> GetChecks(NameValueCollection parameters, string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      // The inherited GetOpsUUIDList turns the collection of check objects into the list of
      // identifier strings that is returned.
      return GetOpsUUIDList<ICheckOps>(ops.GetChecks());
    }

    [RESTHandlerAttribute(@"^/(.+?)/GetOpenChecks?.+$")]
    public IList<string> GetOpenChecks(NameValueCollection parameters, string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      // Returns identifiers only for the checks that GetOpenChecks yields, in the same list form
      // as GetChecks.
      return GetOpsUUIDList<ICheckOps>(ops.GetOpenChecks());
    }

    [RESTHandlerAttribute(@"^/(.+?)/ClosedChecks$")]
    public int ClosedChecks(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.ClosedChecks;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Closeddata$")]
    public bool Closeddata(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Closeddata;
    }

    [RESTHandlerAttribute(@"^/(.+?)/ClosedGuests$")]
    public int ClosedGuests(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.ClosedGuests;
    }

    [RESTHandlerAttribute(@"^/(.+?)/ClosedSales$")]
    public double ClosedSales(string uuid)
    {
      // ClosedSales and Gratuity are doubles passed through without rounding.
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.ClosedSales;
    }

    /// <summary>
    /// Time values such as Closetime, Firstordertime and Waittime are returned as the raw integers
    /// the table holds; no conversion to a date or duration is done here.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/Closetime$")]
    public int Closetime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Closetime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Firstbumptime$")]
    public int Firstbumptime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Firstbumptime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Firstordertime$")]
    public int Firstordertime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Firstordertime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Firstpaymenttime$")]
    public int Firstpaymenttime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Firstpaymenttime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Gratuity$")]
    public double Gratuity(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Gratuity;
    }

    /// <summary>
    /// Same pattern as the QueueOps Id route; here the cast requires the found object to implement
    /// ITableOps.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/Id$")]
    public int Id(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Id;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Jobcode$")]
    public int Jobcode(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Jobcode;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Lastbumptime$")]
    public int Lastbumptime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Lastbumptime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Lastordertime$")]
    public int Lastordertime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Lastordertime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Lastpaymenttime$")]
    public int Lastpaymenttime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Lastpaymenttime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Locked$")]
    public bool Locked(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Locked;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Lockterminal$")]
    public int Lockterminal(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Lockterminal;
    }

    /// <summary>
    /// Read here; the Rename POST further down passes a new name to the table object.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/Name$")]
    public string Name(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Name;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Named$")]
    public bool Named(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Named;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Needtoprintchits$")]
    public bool Needtoprintchits(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Needtoprintchits;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Number$")]
    public int Number(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Number;
    }

    [RESTHandlerAttribute(@"^/(.+?)/NumGuests$")]
    public int NumGuests(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.NumGuests;
    }

    [RESTHandlerAttribute(@"^/(.+?)/NumSeats$")]
    public int NumSeats(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.NumSeats;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Opentime$")]
    public int Opentime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Opentime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Ordermode$")]
    public int Ordermode(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Ordermode;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Othermenu$")]
    public string Othermenu(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Othermenu;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Ownercheckoutnum$")]
    public int Ownercheckoutnum(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Ownercheckoutnum;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Ownershiftnum$")]
    public int Ownershiftnum(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Ownershiftnum;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Period$")]
    public int Period(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Period;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Printedchits$")]
    public int Printedchits(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Printedchits;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Refund$")]
    public bool Refund(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Refund;
    }

    [RESTHandlerAttribute(@"^/(.+?)/RevId$")]
    public int RevId(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.RevId;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Seattime$")]
    public int Seattime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Seattime;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Selected$")]
    public bool Selected(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Selected;
    }

    [RESTHandlerAttribute(@"^/(.+?)/SourceTableId$")]
    public int SourceTableId(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.SourceTableId;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Started$")]
    public bool Started(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Started;
    }

    [RESTHandlerAttribute(@"^/(.+?)/State$")]
    public int State(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.State;
    }

    [RESTHandlerAttribute(@"^/(.+?)/SurveyId$")]
    public int SurveyId(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.SurveyId;
    }

    [RESTHandlerAttribute(@"^/(.+?)/TableDef$")]
    public TableDefinition TableDef(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.TableDef;
    }

    /// <summary>
    /// A POST with no body fields; the reset runs before NoContent is returned, so a 204 means
    /// ResetTableDef returned without throwing.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/ResetTableDef$", RESTHandlerAttribute.MethodType.POST)]
    public HttpStatusCode ResetTableDef(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      ops.ResetTableDef();
      return HttpStatusCode.NoContent;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Training$")]
    public bool Training(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Training;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Type$")]
    public byte Type(string uuid)
    {
      // Type is returned as a byte, unlike the int-valued getters.
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Type;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Used$")]
    public bool Used(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Used;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Waittime$")]
    public int Waittime(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Waittime;
    }
    #endregion

    /// <summary>
    /// Lock and Unlock return the table object's AtgResult unchanged rather than an HTTP status, so
    /// callers must inspect that result to learn whether the call succeeded.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/Lock$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult Lock(Newtonsoft.Json.Linq.JObject parameters, string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Lock();
    }

    [RESTHandlerAttribute(@"^/(.+?)/Unlock$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult Unlock(Newtonsoft.Json.Linq.JObject parameters, string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Unlock();
    }

    [RESTHandlerAttribute(@"^/(.+?)/AddSavedCard$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult AddSavedCard(Newtonsoft.Json.Linq.JObject parameters, string uuid)
    {
      // trackInfo is read from the JSON body before the table is looked up and is passed on
      // unaltered.
      string trackInfo = parameters["trackInfo"].Value<string>();
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.AddSavedCard(trackInfo);
    }

    [RESTHandlerAttribute(@"^/(.+?)/IsSavedCardAttached$", RESTHandlerAttribute.MethodType.POST)]
    public Newtonsoft.Json.Linq.JObject IsSavedCardAttached(Newtonsoft.Json.Linq.JObject parameters, string uuid)
    {
      bool rv;
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      var result = new Newtonsoft.Json.Linq.JObject();
      // rv is assigned by IsSavedCardAttached, which runs while this AtgResult token is built, so
      // it is ready when isAttached is written; the response is {AtgResult: ..., isAttached: true
      // or false}.
      result["AtgResult"] = Newtonsoft.Json.Linq.JToken.FromObject(ops.IsSavedCardAttached(out rv));
      result["isAttached"] = rv;
      return result;
    }

    [RESTHandlerAttribute(@"^/(.+?)/EmployeeTo$")]
    public string EmployeeTo(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      // Returns the employee's UUID rather than the employee object, as the check lists do.
      return ops.EmployeeTo.UUID;
    }

    [RESTHandlerAttribute(@"^/(.+?)/EmployeeFrom$")]
    public string EmployeeFrom(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.EmployeeFrom.UUID;
    }

    [RESTHandlerAttribute(@"^/(.+?)/Rename$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult Rename(Newtonsoft.Json.Linq.JObject parameters, string uuid)
    {
      string name = parameters["name"].Value<string>();
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.Rename(name);
    }

    /// <summary>
    /// OwnerId and HasHeldEntries call methods on the table object rather than reading properties,
    /// yet they are registered without a method type, like the property getters.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/OwnerId$")]
    public int OwnerId(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.OwnerId();
    }

    /// <summary>
    /// This pattern has no $ anchor, so any path that begins with /identifier/HasHeldEntries
    /// matches, including paths with more text after it.
    /// </summary>
    [RESTHandlerAttribute(@"^/(.+?)/HasHeldEntries")]
    public bool HasHeldEntries(string uuid)
    {
      ITableOps ops = (ITableOps)AlohaEnts.FindOps(uuid);
      return ops.HasHeldEntries();
    }
    #endregion
    #endregion //public methods
  }
}
