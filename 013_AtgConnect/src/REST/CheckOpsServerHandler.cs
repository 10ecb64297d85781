using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using SyveTix.Http;
using SyveTix.REST;
using Newtonsoft.Json.Linq;

namespace AtgConnect.REST
{
  /// <summary>
  /// Handles REST request targeting the CheckOps class.
  /// </summary>
  public class CheckOpsServerHandler : AtgConnectServerHandlerBase
  {
    /// <summary>
    /// Construct a CheckOpsServerHandler that has access to the specified IAlohaEntities.
    /// </summary>
    /// <param name="clientFactory">Http client factory</param>
    /// <param name="handlerId">Http handler name</param>
    /// <param name="alohaEntities">Object that contains the interface references</param>
    public CheckOpsServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities) :
      base(clientFactory, handlerId, alohaEntities)
    {
    }

    /// <summary>
    /// The HttpHandler only responds to requests addressed to URIs that start with this prefix.
    /// </summary>
    public override string UriPrefix
    {
      // Every route below has one capture group, which lines up with the uuid parameter. The fixed
      // routes end in $, so for example ApplyPayment does not also match ApplyPaymentManager or
      // ApplyPaymentEx.
      get { return "ATGConnect/CheckOps"; }
    }

    /// <summary>
    /// Returns a boolean indicating whether the handled check has ever been adjusted.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Adjusted$")]
    public bool Adjusted(string uuid)
    {
      // Every handler resolves the check afresh from uuid on each request, so two consecutive
      // reads can see different states of the same check. The uuid must name an object
      // implementing ICheckOps; as gives null for any other object instead of throwing
      // InvalidCastException.
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Adjusted;
    }

    /// <summary>
    /// Returns a boolean indicating if a mode charge should be applied to a check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyModeCharge$")]
    public bool ApplyModeCharge(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ApplyModeCharge;
    }

    /// <summary>
    /// Returns a boolean indicating whether the server asked for a guest count.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AskedForGuestCount$")]
    public bool AskedForGuestCount(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.AskedForGuestCount;
    }

    /// <summary>
    /// Returns the beginning period number.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/BeginTime$")]
    public int BeginTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.BeginTime;
    }

    /// <summary>
    /// Returns a check's cashier checkout number.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/CashierCheckoutNumber$")]
    public int CashierCheckoutNumber(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.CashierCheckoutNumber;
    }

    /// <summary>
    /// Returns a boolean indicating if a check should be changed to a cash card.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ChangeToCashCard$")]
    public bool ChangeToCashCard(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ChangeToCashCard;
    }

    /// <summary>
    /// Returns the checkout number of the current employee.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/CheckoutNumber$")]
    public int CheckoutNumber(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.CheckoutNumber;
    }

    /// <summary>
    /// Returns a boolean indicating if a check is closed.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Closed$")]
    public bool Closed(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Closed;
    }

    /// <summary>
    /// Returns the closing period number.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/CloseTime$")]
    public int CloseTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.CloseTime;
    }

    /// <summary>
    /// Returns a double with the value of complete total.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/CompleteTotal$")]
    public double CompleteTotal(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.CompleteTotal;
    }

    /// <summary>
    /// Returns the time the check is delivered.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeliveredTime$")]
    public int DeliveredTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeliveredTime;
    }

    /// <summary>
    /// Returns the customer ID used with a home delivery check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeliveryCustomerId$")]
    public int DeliveryCustomerId(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeliveryCustomerId;
    }

    /// <summary>
    /// Returns the time the check leaves the restaurant.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Deliveryouttime$")]
    public int Deliveryouttime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Deliveryouttime;
    }

    /// <summary>
    /// Returns the delivery status of a to-go check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeliveryStatus$")]
    public string DeliveryStatus(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeliveryStatus;
    }

    /// <summary>
    /// Returns the total fee associated with an order.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DriverFee$")]
    public double DriverFee(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DriverFee;
    }

    /// <summary>
    /// Returns the entry number of the first entry on a check. This is also the check's transaction number, or in POS terms, the check number.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/FirstEntryNumber$")]
    public int FirstEntryNumber(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.FirstEntryNumber;
    }

    /// <summary>
    /// Returns a time stamp of the first entry.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/FirstOrderTime$")]
    public int FirstOrderTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.FirstOrderTime;
    }

    /// <summary>
    /// Returns the time the first payment was entered.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/FirstPaymentTime$")]
    public int FirstPaymentTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.FirstPaymentTime;
    }

    /// <summary>
    /// Get whether gratuity was applied to the current check.
    /// </summary>
    /// <returns>True if gratuity was applied to the current check.</returns>
    [RESTHandler(@"^/(.+?)/Gratuity$")]
    public bool Gratuity(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;

      return checkOps.Gratuity;
    }

    /// <summary>
    /// Get the amount of gratuity added to the current check.
    /// </summary>
    /// <returns>The amount of gratuity added to the check.</returns>
    [RESTHandler(@"^/(.+?)/GratuityAmount$")]
    public double GratuityAmount(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.GratuityAmount;
    }

    /// <summary>
    /// Get the tax applied to the gratuity.
    /// </summary>
    /// <returns>The gratuity tax dollars.</returns>
    [RESTHandler(@"^/(.+?)/GratuityTax$")]
    public double GratuityTax(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.GratuityTax;
    }

    /// <summary>
    /// Returns the number of guests on the check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Guests$")]
    public int Guests(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Guests;
    }

    /// <summary>
    /// Get the id for this check as of the last sync.
    /// </summary>
    /// <returns>The check id.</returns>
    [RESTHandler(@"^/(.+?)/Id$")]
    public int Id(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Id;
    }

    /// <summary>
    /// Returns the time stamp of the last Entry.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/LastOrderTime$")]
    public int LastOrderTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.LastOrderTime;
    }

    /// <summary>
    /// Returns the time stamp the check's last payment/tender was made.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Lastpaymenttime$")]
    public int Lastpaymenttime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Lastpaymenttime;
    }

    /// <summary>
    /// Returns the check's entry number. In most cases, this will match the Id and Number properties and 0 can be passed into most FindEntry* methods.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Number$")]
    public int Number(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Number;
    }

    /// <summary>
    /// Returns the occasion number.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/OccasionId$")]
    public int OccasionId(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.OccasionId;
    }

    /// <summary>
    /// Returns the time stamp of when the check was opened.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/OpenTime$")]
    public int OpenTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.OpenTime;
    }

    /// <summary>
    /// Returns the order attribute.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/OrderAttribute$")]
    public int OrderAttribute(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.OrderAttribute;
    }

    /// <summary>
    /// Returns the current order mode.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/OrderMode$")]
    public int OrderMode(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.OrderMode;
    }

    /// <summary>
    /// Returns the period number (e.g., for breakfast, lunch or dinner).
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Period$")]
    public int Period(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Period;
    }

    /// <summary>
    /// Returns a boolean indicating if a check has been printed.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Printed$")]
    public bool Printed(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Printed;
    }

    /// <summary>
    /// Returns the time the check is promised.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PromiseTime$")]
    public string PromiseTime(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.PromiseTime;
    }

    /// <summary>
    /// Returns the queue ID of a check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/QueueID$")]
    public int QueueID(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.QueueID;
    }

    /// <summary>
    /// Returns the reason number of this check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Reason$")]
    public int Reason(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Reason;
    }

    /// <summary>
    /// Returns a boolean indicating if a check has been reclaimed.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Reclaimed$")]
    public bool Reclaimed(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Reclaimed;
    }

    /// <summary>
    /// Returns a boolean indicating if a check is a refund.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Refund$")]
    public bool Refund(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Refund;
    }

    /// <summary>
    /// Returns the revenue ID of the current check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RevenueId$")]
    public int RevenueId(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.RevenueId;
    }

    /// <summary>
    /// Returns a check's rounding adjustment.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RoundingAdjustment$")]
    public double RoundingAdjustment(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.RoundingAdjustment;
    }

    /// <summary>
    /// Returns the checkout number of the check's server.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ServerCheckoutNumber$")]
    public int ServerCheckoutNumber(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ServerCheckoutNumber;
    }

    /// <summary>
    /// Returns an integer indicating the shift of the employee while a check was open.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Shift$")]
    public int Shift(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Shift;
    }

    /// <summary>
    /// Returns a double indicating the subtotal of a check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Subtotal$")]
    public double Subtotal(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Subtotal;
    }

    /// <summary>
    /// Returns a check's survey table ID.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SurveyTableId$")]
    public int SurveyTableId(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.SurveyTableId;
    }

    /// <summary>
    /// Returns the table ID of the check's table.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/TableId$")]
    public int TableId(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.TableId;
    }

    /// <summary>
    /// Returns a check's table definition ID.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/TableDefId$")]
    public int TableDefId(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.TableDefId;
    }

    /// <summary>
    /// Returns the tax amount on a check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Tax$")]
    public double Tax(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Tax;
    }

    /// <summary>
    /// Returns a boolean indicating that the taxes on the current check have been set to exempt.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/TaxExempt$")]
    public bool TaxExempt(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.TaxExempt;
    }

    /// <summary>
    /// Returns a string value of the tax number on the current check.
    /// Returns string.Empty if no tax number is assigned.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/TaxNumber$")]
    public string TaxNumber(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.TaxNumber;
    }

    /// <summary>
    /// Returns the terminal ID of the current check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/TerminalId$")]
    public int TerminalId(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.TerminalId;
    }

    /// <summary>
    /// Returns the tippable shift, the shift to use when determining how tips will be distributed to the tip pools.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/TippableShift$")]
    public int TippableShift(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.TippableShift;
    }

    /// <summary>
    /// Returns a boolean indicating whether a check is a training check.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/Training$")]
    public bool Training(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.Training;
    }

    /// <summary>
    /// Returns a boolean indicating whether a check is still valid.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/IsAlive$")]
    public bool IsAlive(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.IsAlive;
    }

    /// <summary>
    /// Gets a read-only list of entries in the subscribed check.
    /// </summary>
    /// <remarks>
    /// Callers can not alter the entries in the list returned by this
    /// property. Specifically, <see cref="Entry"/>s comprising the returned
    /// IList do not return the actual check state if the caller makes a change
    /// directly to the Entry.
    /// Callers should use a FindEntry* method or the <c>ToEntry()</c> method of the
    /// Item (e.g., <c>Entry e = myMenuItem.ToEntry()</c>).
    /// </remarks>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetEntries?.+$")]
    public IList<Entry> GetEntries(NameValueCollection parameters, string uuid)
    {
      // The ? in the route makes the trailing s optional and .+ needs one more character, so both
      // /{uuid}/GetEntries and /{uuid}/GetEntries?x=1 match.
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.GetEntries();
    }

    /// <summary>
    /// Find a specific check entry in the check cache and make it the currently selected entry.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    /// <param name="entryId">
    /// Primary key identifying the subscribed check entry to find; can be obtained from the Entry.Id property.
    /// </param>
    /// <returns>
    /// Entry object corresponding to the specified check entry identity.
    /// </returns>
    [RESTHandler(@"^/(.+?)/FindEntry?.+$")]
    public Entry FindEntry(NameValueCollection parameters, string uuid)
    {
      // In the route, the ? makes the final y optional and .+ needs at least one more character,
      // so it acts as a regex quantifier, not the query separator; /{uuid}/FindEntry?entryId=3
      // matches. int.Parse reads the raw query value. A missing entryId throws
      // ArgumentNullException, non-digits throw FormatException, and values outside the int range
      // throw OverflowException, all before the check is looked up.
      var entryId = int.Parse(parameters["entryId"]);
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.FindEntry(entryId);
    }

    /// <summary>
    /// Add an item with modifiers, if any, to the current transaction.
    /// </summary>
    /// <param name="uuid" >Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddItem$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddItem(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // The AddItem call must stay in the first initializer entry, because entryId is only
      // assigned by that out argument before the second entry reads it. The compiler rejects any
      // earlier read. Clients get back {"AtgResult": ..., "entryAdded": id}.
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.AddItem(item, out entryId))},
          {"entryAdded", entryId}
        };
    }

    /// <summary>
    /// Add an item with with this method, and include modifiers, to the check. This is the most general annotated ADD_ITEM transaction method you can call to add an item to a check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddItemModifiers$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddItemModifiers(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      var modifiers = parameters["modifiers"].Value<JToken>().ToObject<List<ModifierItem>>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // The List<ModifierItem> in the second position selects the modifier overload of AddItem.
      // AddItemSeat passes an int in that slot and reaches the seat overload.
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.AddItem(item, modifiers, out entryId))},
          {"entryAdded", entryId}
        };
    }

    /// <summary>
    /// Add an item to this check at the specified seat. Note that if the seat number specified already has an Item with an ItemDefID equal to the input Item, the Qty of the Item will be incremented and the input item added to the Modifiers of the existing Item.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddItemSeat$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddItemSeat(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      var seatNumber = parameters["seatNumber"].Value<int>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // The int seatNumber in the second position selects the seat overload of AddItem.
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.AddItem(item, seatNumber, out entryId))},
          {"entryAdded", entryId}
        };
    }

    /// <summary>
    /// Add an open item to this check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddOpenItem$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddOpenItem(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      var name = parameters["name"].Value<string>();
      var price = parameters["price"].Value<double>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.AddOpenItem(item, name, price, out entryId))},
          {"entryAdded", entryId}
        };
    }

    /// <summary>
    /// Add an open item to this check with with this method, and include modifiers, to the check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddOpenItemModifiers$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddOpenItemModifiers(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      var modifiers = parameters["modifiers"].Value<JToken>().ToObject<List<ModifierItem>>();
      var name = parameters["name"].Value<string>();
      var price = parameters["price"].Value<double>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.AddOpenItem(item, modifiers, name, price, out entryId))},
          {"entryAdded", entryId}
        };
    }

    /// <summary>
    /// Add an open item to this check at the specified seat. Note that if the seat number specified already has an Item with an ItemDefID equal to the input Item, the Qty of the Item will be incremented and the input item added to the Modifiers of the existing Item.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddOpenItemSeat$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddOpenItemSeat(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      var name = parameters["name"].Value<string>();
      var price = parameters["price"].Value<double>();
      var seatNumber = parameters["seatNumber"].Value<int>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // seatNumber comes last here, after name and price. AddOpenItemModifiers passes the modifier
      // list second instead, and the argument types alone pick between the AddOpenItem overloads.
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.AddOpenItem(item, name, price, seatNumber, out entryId))},
          {"entryAdded", entryId}
      };
    }
    
    /// <summary>
    /// Add an item to the check using a user-specified menu and submenu ID. This allows an add item call to specify the same menus used by the F:OH register to route the item to a different preparation device than the default preparation device for the item being added.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddItemMenu$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddItemMenu(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      var menu = parameters["menu"].Value<int>();
      var subMenu = parameters["subMenu"].Value<int>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // menu and subMenu are both int, so swapping them still compiles and the values trade
      // places. With three arguments this resolves to the menu overload, not the seat one.
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.AddItem(item, menu, subMenu, out entryId))},
          {"entryAdded", entryId}
        };
    }

    /// <summary>
    /// Add an item to the check using a user-specified menu and submenu ID and add the item to the specified seat number. This allows an add item call to specify the same menus used by the F:OH register to route the item to a different preparation device than the default preparation device for the item being added. Note that if the seat number specified already has an Item with an ItemDefID equal to the input Item, the Qty of the Item will be incremented and the input item added to the Modifiers of the existing Item.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddItemSeatMenu$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddItemSeatMenu(JObject parameters, string uuid)
    {
      var item = parameters["item"].Value<JToken>().ToObject<Item>();
      var seatNumber = parameters["seatNumber"].Value<int>();
      var menu = parameters["menu"].Value<int>();
      var subMenu = parameters["subMenu"].Value<int>();
      int entryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // seatNumber, menu and subMenu are all int, so only position tells them apart. Argument
      // count alone separates this call from AddItem(item, menu, subMenu) in AddItemMenu and from
      // AddItem(item, seatNumber) in AddItemSeat. Dropping or adding one int silently selects
      // another overload.
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.AddItem(item, seatNumber, menu, subMenu, out entryId))},
          {"entryAdded", entryId}
        };
    }
    
    /// <summary>
    /// Send entries in the specified mode to their preparation devices.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/OrderItems$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult OrderItems(JObject parameters, string uuid)
    {
      // OrderMode names both a handler method of this class and the type used here. In a
      // type-argument position C# resolves the name as the type, so the int-returning OrderMode
      // handler does not interfere. Renaming either one keeps this compiling only if a type of
      // that name stays in scope.
      var orderMode = parameters["orderMode"].Value<JToken>().ToObject<OrderMode>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.OrderItems(orderMode);
    }

    /// <summary>
    /// Changes all entries in a check to an "ordered" state if the override setting is active. If the setting is not active, only entries destined for an order preparer are set to ordered.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/OrderAllItems$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult OrderAllItems(JObject parameters, string uuid)
    {
      var orderMode = parameters["orderMode"].Value<JToken>().ToObject<OrderMode>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.OrderAllItems(orderMode);
    }

    /// <summary>
    /// Send entries in the specified mode to their preparation devices.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/OrderSelectedItems$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult OrderSelectedItems(JObject parameters, string uuid)
    {
      var orderMode = parameters["orderMode"].Value<JToken>().ToObject<OrderMode>();
      var entries = parameters["entries"].Value<JToken>().ToObject<List<Entry>>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.OrderSelectedItems(orderMode, entries);
    }

    /// <summary>
    /// Hold all unheld entries in the subscribed check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/HoldAllItems$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult HoldAllItems(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.HoldAllItems();
    }

    /// <summary>
    /// Put all unheld items on hold along with added minutes.
    /// HoldMinutes will be ignored if the user does not have the correct permission.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/HoldAllItemsTime$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult HoldAllItemsTime(JObject parameters, string uuid)
    {
      // holdMinutes is read before orderMode but passed to HoldAllItems in the same order, minutes
      // first.
      var holdMinutes = parameters["holdMinutes"].Value<int>();
      var orderMode = parameters["orderMode"].Value<JToken>().ToObject<OrderMode>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.HoldAllItems(holdMinutes, orderMode);
    }

    /// <summary>
    /// Holds specified the unheld entries on this check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/HoldItems$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult HoldItems(JObject parameters, string uuid)
    {
      var entries = parameters["entries"].Value<JToken>().ToObject<List<Entry>>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.HoldItems(entries);
    }

    /// <summary>
    /// Puts specified the items on hold along with added minutes.
    /// HoldMinutes will be ignored if the user does not have the correct permission.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/HoldItemsTime$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult HoldItemsTime(JObject parameters, string uuid)
    {
      var entries = parameters["entries"].Value<JToken>().ToObject<List<Entry>>();
      // Arguments go in the order entries, holdMinutes, orderMode. holdMinutes is an int number of
      // minutes added to the hold.
      var holdMinutes = parameters["holdMinutes"].Value<int>();
      var orderMode = parameters["orderMode"].Value<JToken>().ToObject<OrderMode>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.HoldItems(entries, holdMinutes, orderMode);
    }

    /// <summary>
    /// Moves a single entry to a new seat on the check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/MoveEntryToNewSeat$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult MoveEntryToNewSeat(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var newSeat = parameters["newSeat"].Value<int>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.MoveEntryToNewSeat(entry, newSeat);
    }

    /// <summary>
    /// Move requested entries to new seats on the check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/MoveEntriesToNewSeat$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult MoveEntriesToNewSeat(JObject parameters, string uuid)
    {
      var entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();
      var newSeat = parameters["newSeat"].Value<int>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.MoveEntriesToNewSeat(entries, newSeat);
    }

    /// <summary>
    /// Returns true if a check has unordered items that could be sent to their preparer.  Returns false if no unordered items exist or if all the unordered items cannot be sent to their preparer due to a CANT_ORDER or CANT_SERVE item properties.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AreUnorderedItemsOnCheck$", RESTHandlerAttribute.MethodType.POST)]
    public bool AreUnorderedItemsOnCheck(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.AreUnorderedItemsOnCheck();
    }

    /// <summary>
    /// Deletes an entry from the subscribed check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeleteEntry$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeleteEntry(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeleteEntry(entry);
    }

    /// <summary>
    /// Voids a check entry with the specified reason code.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/VoidEntry$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult VoidEntry(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      // Reason is both a handler method of this class and the type deserialized here. The generic
      // argument resolves to the type, not the method.
      var reason = parameters["reason"].Value<JToken>().ToObject<Reason>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.VoidEntry(entry, reason);
    }

    /// <summary>
    /// Performs a manager-approved void on the requested entry and creates a compensating item or payment on the check to negate the value of the voided entry.
    /// NOTE: If the io_manager parameter is passed as NULL, this transaction is disabled.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/VoidEntryMgr$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult VoidEntryMgr(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var reason = parameters["reason"].Value<JToken>().ToObject<Reason>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.VoidEntryMgr(entry, manager, reason);
    }

    /// <summary>
    /// Voids the requested entries with the specified reason code.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/VoidEntries$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult VoidEntries(JObject parameters, string uuid)
    {
      var entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();
      var reason = parameters["reason"].Value<JToken>().ToObject<Reason>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.VoidEntries(entries, reason);
    }

    /// <summary>
    /// Performs a manager-approved void on the requested entries and creates a compensating item or payment on the check to negate the value of the voided entry.
    /// NOTE: If the io_manager parameter is passed as NULL, this transaction is disabled.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/VoidEntriesMgr$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult VoidEntriesMgr(JObject parameters, string uuid)
    {
      var entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var reason = parameters["reason"].Value<JToken>().ToObject<Reason>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.VoidEntriesMgr(entries, manager, reason);
    }

    /// <summary>
    /// Repeats an entry a specified number of times. The Entry parameter must specify a line item which repeats.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RepeatEntries$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult RepeatEntries(JObject parameters, string uuid)
    {
      var entries = parameters["entries"].Value<JToken>().ToObject<List<Entry>>();
      // count is an int and goes with the entries list as read; no range is checked before the
      // call.
      var count = parameters["count"].Value<int>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.RepeatEntries(entries, count);
    }

    /// <summary>
    /// This function prepares the check for a subsequent call to ModifyEntry. Either it finds that the item has exactly one modifier group with choices that can be changed to a new modifier and it returns this group's Item, or it finds that there are no choices, or multiple choices and it returns null and you must call AddEntry.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetEntryToModify$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetEntryToModify(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      Item item;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetEntryToModify(entry, out item))},
          {"item", JToken.FromObject(item)}
      };
    }

    /// <summary>
    /// Modify an entry in the current transaction.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ModifyEntry$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ModifyEntry(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var item = parameters["item"].Value<JToken>().ToObject<Item>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // entry is passed by ref, but only the AtgResult goes back to the client. Any update the
      // call makes to entry ends with this method.
      return checkOps.ModifyEntry(ref entry, item);
    }

    /// <summary>
    /// Add a modifier entry to a line item already on the check. Callable immediately following a Check.AddEntry or Check.CloseTransaction call Add the entry to the current transaction.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddModifier$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult AddModifier(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var newModifier = parameters["newModifier"].Value<JToken>().ToObject<ModifierItem>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // As in ModifyEntry, the ref-updated entry is not returned; only the AtgResult is.
      return checkOps.AddModifier(ref entry, newModifier);
    }

    /// <summary>
    /// Add a modifier entry to a line item already on the check. Callable immediately following a Check.AddEntry or Check.CloseTransaction call Add the entry to the current transaction. Returns the new entry ID rather than setting it into the entry.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    /// <returns>New modifier entry ID</returns>
    [RESTHandler(@"^/(.+?)/AddModifierReturning$", RESTHandlerAttribute.MethodType.POST)]
    public JObject AddModifierReturning(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var newModifier = parameters["newModifier"].Value<JToken>().ToObject<ModifierItem>();
      int newEntryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // Only newEntryId and the result are returned. The entry updated through ref is not sent
      // back.
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.AddModifier(ref entry, newModifier, out newEntryId))},
          {"newEntryId", newEntryId}
      };
    }

    /// <summary>
    /// Deletes all modifiers associated with the Entry
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeleteModifier$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeleteModifier(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeleteModifier(entry);
    }

    /// <summary>
    /// Replaces modifiers currently applied to an item.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ReplaceModifier$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ReplaceModifier(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var newModifier = parameters["newModifier"].Value<JToken>().ToObject<ModifierItem>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // The response carries only the AtgResult, not the entry updated through ref.
      return checkOps.ReplaceModifier(ref entry, newModifier);
    }

    /// <summary>
    /// Apply a complementary discount to check entries.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyComp$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ApplyComp(JObject parameters, string uuid)
    {
      var comp = parameters["comp"].Value<JToken>().ToObject<CompType>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var amount = parameters["amount"].Value<double>();
      var unit = parameters["unit"].Value<string>();
      var name = parameters["name"].Value<string>();
      // amount is a double, while unit and name are both strings passed by position. A swap of
      // unit and name compiles silently.
      IList<Entry> entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ApplyComp(comp, manager, amount, unit, name, entries);
    }

    /// <summary>
    /// Apply a complementary discount to check entries. Returns the new entry ID rather than setting it into the entry.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyCompReturning$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyCompReturning(JObject parameters, string uuid)
    {
      var comp = parameters["comp"].Value<JToken>().ToObject<CompType>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var amount = parameters["amount"].Value<double>();
      var unit = parameters["unit"].Value<string>();
      var name = parameters["name"].Value<string>();
      IList<Entry> entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();
      // The new comp entry id is returned under compId.
      int compEntryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.ApplyComp(comp, manager, amount, unit, name, entries, out compEntryId))},
          {"compId", compEntryId}
      };
    }

    /// <summary>
    /// Deletes a comp from a check.
    /// It is the caller's responsibility to load a manager in the FOH prior to calling DeleteComp.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeleteComp$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeleteComp(JObject parameters, string uuid)
    {
      // Takes a CheckComp, the element type GetComps returns, not the CompType that ApplyComp
      // takes.
      var comp = parameters["comp"].Value<JToken>().ToObject<CheckComp>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeleteComp(comp, manager);
    }

    /// <summary>
    /// Read-only CheckComp list of comps in the subscribed check.
    /// Callers cannot alter the comps in the list returned by this property.
    /// To modify specific comps, callers should use an appropriate member of the CheckOps class.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetComps?.+$")]
    public IList<CheckComp> GetComps(NameValueCollection parameters, string uuid)
    {
      // As with GetEntries, the ? makes the preceding s optional and .+ needs one more character
      // after it.
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.GetComps();
    }

    /// <summary>
    /// Gets a read-only list of payments in the subscribed check.
    /// Callers can not alter the payments in the list returned by this property.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetPayments?.+$")]
    public IList<Payment> GetPayments(NameValueCollection parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.GetPayments();
    }

    /// <summary>
    /// Finds a valid payment in a check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/FindPayment?.+$")]
    public Payment FindPayment(NameValueCollection parameters, string uuid)
    {
      // paymentId is parsed as long, unlike the int entry ids in this class, so a value such as
      // 3000000000 is accepted here. A missing key throws ArgumentNullException and non-digits
      // throw FormatException.
      var paymentId = long.Parse(parameters["paymentId"]);
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.FindPayment(paymentId);
    }

    /// <summary>
    /// Apply a discount to check entries.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPromotion$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ApplyPromotion(JObject parameters, string uuid)
    {
      var promo = parameters["promo"].Value<JToken>().ToObject<PromoType>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var amount = parameters["amount"].Value<double>();
      var ident = parameters["ident"].Value<string>();
      IList<Entry> entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ApplyPromotion(promo, manager, amount, ident, entries);
    }

    /// <summary>
    /// Apply a discount to check entries. Returns the new entry ID rather than setting it into the entry.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPromotionReturning$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPromotionReturning(JObject parameters, string uuid)
    {
      var promo = parameters["promo"].Value<JToken>().ToObject<PromoType>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var amount = parameters["amount"].Value<double>();
      var ident = parameters["ident"].Value<string>();
      IList<Entry> entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();
      // compEntryId receives the new entry id of the promotion, and clients read it under promoId,
      // not compId.
      int compEntryId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.ApplyPromotion(promo, manager, amount, ident, entries, out compEntryId))},
          {"promoId", compEntryId}
      };
    }

    /// <summary>
    /// Applies Buy One Get One Discount to a check.
    /// That is, entries and discount would get a BOGO discount applied.
    /// When no index.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyBOGOPromotion$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ApplyBOGOPromotion(JObject parameters, string uuid)
    {
      var promo = parameters["promo"].Value<JToken>().ToObject<PromoType>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var amount = parameters["amount"].Value<double>();
      var ident = parameters["ident"].Value<string>();
      // discount is a single Entry kept apart from the entries list, and both go to
      // ApplyBOGOPromotion in that order.
      var discount = parameters["discount"].Value<JToken>().ToObject<Entry>();
      IList<Entry> entries = parameters["entries"].Value<JToken>().ToObject<IList<Entry>>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ApplyBOGOPromotion(promo, manager, amount, ident, discount, entries);
    }

    /// <summary>
    /// Applies discounts to the specified check entries based on the lists of lists of entries.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPromotionCombos$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ApplyPromotionCombos(JObject parameters, string uuid)
    {
      var promo = parameters["promo"].Value<JToken>().ToObject<PromoType>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      var amount = parameters["amount"].Value<double>();
      var ident = parameters["ident"].Value<string>();
      // All ten keys, entries0 through entries9, are read unconditionally, so each must be present
      // even when a group is unused. An empty JSON array yields an empty list.
      IList<Entry> entries0 = parameters["entries0"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries1 = parameters["entries1"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries2 = parameters["entries2"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries3 = parameters["entries3"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries4 = parameters["entries4"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries5 = parameters["entries5"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries6 = parameters["entries6"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries7 = parameters["entries7"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries8 = parameters["entries8"].Value<JToken>().ToObject<IList<Entry>>();
      IList<Entry> entries9 = parameters["entries9"].Value<JToken>().ToObject<IList<Entry>>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ApplyPromotionCombos(promo, manager, amount, ident, entries0, entries1, entries2, entries3, entries4, entries5, entries6, entries7, entries8, entries9);
    }

    /// <summary>
    /// Deletes a promotion from a check.
    /// It is the caller's responsibility to load a manager in the FOH prior to calling DeletePromotion.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeletePromotion$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeletePromotion(JObject parameters, string uuid)
    {
      // Takes a CheckPromotion, the element type GetPromotions returns, not the PromoType that
      // ApplyPromotion takes.
      var promo = parameters["promo"].Value<JToken>().ToObject<CheckPromotion>();
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeletePromotion(promo, manager);
    }

    /// <summary>
    /// Gets a read-only list of check proms in the subscribed check.
    /// Callers cannot alter the promos in the list returned by this property.
    /// To modify  promotions, callers should use an appropriate member of the CheckOps class.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetPromotions?.+$")]
    public IList<CheckPromotion> GetPromotions(NameValueCollection parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.GetPromotions();
    }

    /// <summary>
    /// This method calculates the subtotal of the specified check and the tax on the subtotal without actually modifying any check attributes. The state of the check, as represented the CheckOps object, is unchanged.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetCheckTotals$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetCheckTotals(JObject parameters, string uuid)
    {
      // The out order here is tax, subtotal, total, while GetCheckRoundedTotals uses subtotal,
      // tax, roundingAdjustment. All are double, so swapped out arguments would exchange values
      // silently even though the JSON keys are named.
      double tax, subtotal, total;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetCheckTotals(out tax, out subtotal, out total))},
          {"tax", tax},
          {"subtotal", subtotal},
          {"total", total},
      };
    }

    /// <summary>
    /// This method returns the current balance due on the given check.
    /// The balance is the amount still outstanding on the check, that is,
    /// the check total less any payments.
    /// The state of the check, as encapsulated in the CheckOps object is unchanged.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetCheckBalance$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetCheckBalance(JObject parameters, string uuid)
    {
      double balance;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetCheckBalance(out balance))},
          {"balance", balance}
      };
    }

    /// <summary>
    /// Checks to make sure the minimum and maximum category requirements for items on the check have been satisfied. If not, the offending menu group, and category is returned.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/CheckCategoryRequirements$", RESTHandlerAttribute.MethodType.POST)]
    public JObject CheckCategoryRequirements(JObject parameters, string uuid)
    {
      int result;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.CheckCategoryRequirements(out result))},
          {"result", result}
      };
    }

    /// <summary>
    ///If the F:OH version that the caller is attached to requires an increased database size, the caller has to use this method to apply Magtek payments (since more than the standard 256 max fields in one table is required).
    ///</summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentTender$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyPaymentTender(JObject parameters, string uuid)
    {
      Tender tend = parameters["tend"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var authorizationCode = parameters["authorizationCode"].Value<string>();

      // The response writes a JSON null when no payment is assigned instead of serializing one, so
      // clients must allow payment to be null next to the AtgResult.
      Payment payment;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // cardId, expirationDate, trackInfo and authorizationCode are all strings, and amount and
      // tip are both double. The compiler cannot catch a reordering, so the order must match the
      // ApplyPayment parameters.
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.ApplyPayment(tend, amount, tip, cardId, expirationDate, trackInfo,
                                                             authorizationCode, out payment))},
          {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// If the F:OH version that the caller is attached to because F:OH requires an increased database size, the caller has to use this method to apply Magtek payments by Manager (since more than the standard 256 max fields in one table is required).
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentTenderManager$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyPaymentTenderManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var tend = parameters["tend"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var authorizationCode = parameters["authorizationCode"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // A ManagerInfo in the first position selects the manager overload of ApplyPayment, and only
      // its Id is filled from the body. VoidEntryMgr, ApplyComp and similar handlers instead
      // deserialize a whole Employee under the manager key.
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPayment(new ManagerInfo { Id = managerId }, tend, amount, tip, cardId, expirationDate, trackInfo, authorizationCode, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This is an simplified method for applying a credit payment. It is assumed that the check total is known, the tender is configured correctly, the amount of the payment is going to equal the BALANCE due (CompleteTotal - existing payments) on the check. This means all payments are of type Q. It does not optimize, that is, it applies the balance on the check to ONE payment, so split tenders are not supported. There are no input fields, the credit is applied to the default tender. The calling application must exhibit a high level of assertiveness that all of the following conditions are met, or the method will fail:
    /// 1) Only one tender is configured to perform credit; this credit tender is configured as the default in the tender table
    /// 2) That especially no setup option in F:OH is configured to prompt for the input of card no, expiration date, name, and/or authorization number.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPayment$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyPayment(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();

      Payment payment;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // cardId and expirationDate make this the card-number overload. ApplyPaymentTrack passes a
      // single trackInfo string and reaches the track overload.
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPayment(amount, tip, cardId, expirationDate, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// If the F:OH version that the caller is attached to because F:OH requires an increased database size, the caller has to use this method to apply credit payments by Manager (since more than the standard 256 max fields in one table is required). Refer to the description of ApplyPayment (above) for a description of what that method does. This manager method does the same thing as ApplyPayment, plus it also obtains the manager credentials. In F:OH version 3.0 and greater, this method does not record the manager id in the payment record.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentManager$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyPaymentManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPayment(new ManagerInfo { Id = managerId }, amount, tip, cardId, expirationDate, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method applies a complete payment using credit and payment processing through the Magstripe reader attached to the terminal, and does not require Hobart.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentTrack$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyPaymentTrack(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();

      Payment payment;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // This track overload of ApplyPayment differs from the card-number one used by the
      // ApplyPayment handler only by taking one string instead of two. An added string argument
      // would silently switch to the card-number overload.
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPayment(amount, tip, trackInfo, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This is not a useful method. It is only useful if manager authorization is required when manually applying payments by track payment method on the server through the ATG.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentTrackManager$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyPaymentTrackManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPayment(new ManagerInfo { Id = managerId }, amount, tip, trackInfo, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method applies a debit money payment to the check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyDebitPayment$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyDebitPayment(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var pinBlock = parameters["pinBlock"].Value<string>();

      Payment payment;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyDebitPayment(amount, tip, trackInfo, pinBlock, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyDebitPayment, except that it operates using manager credentials as well. In F:OH version 3.0 and greater, this method does not record the manager id in the payment record.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyDebitPaymentManager$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyDebitPaymentManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var pinBlock = parameters["pinBlock"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyDebitPayment(new ManagerInfo { Id = managerId }, amount, tip, trackInfo, pinBlock, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method takes a swipe from a gift card reader, obtains the card number from the track data, and takes the appropriate actions in the fume. Because there is no F:OH 0.102 ability  to manage gift cards, this method is only usable if the current fume is version 3.03 or greater.:Callers should not use this method anymore. They should use ApplyGiftCardPayment(decimal amount, decimal tip, out Payment io_payment) below.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyGiftCardPaymentTrack$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyGiftCardPaymentTrack(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();

      Payment payment;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // The single trackInfo string selects the track overload of ApplyGiftCardPayment. The
      // ApplyGiftCardPayment handler passes cardId and expirationDate and reaches the card-number
      // overload.
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.ApplyGiftCardPayment(amount, tip, trackInfo, out payment))},
          {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyGiftCardPaymentTrack, except that it operates using manager credentials as well. The app or user this method would not be used in a POS scenario (only drive through), because Aloha POS does not currently support gift cards.
    /// In F:OH version 3.0 and greater, this method does not record the manager id in the payment record.
    /// Because there is no F:OH 0.102 ability to manage gift cards, this method is only usable if the current fume is version 3.03 or greater.
    /// Callers should not use this method anymore. They should use ApplyGiftCardPayment(int managerId, decimal amount, decimal tip, out Payment io_payment) below.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyGiftCardPaymentTrackManager$", RESTHandlerAttribute.MethodType.POST, true)]
    public JObject ApplyGiftCardPaymentTrackManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyGiftCardPayment(new ManagerInfo { Id = managerId }, amount, tip, trackInfo, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method applies a payment on a current check for the amount of a gift card. A check with a total of 15 would get 15 more added to the check for a PosItemCode asociated. The app using this method should either call SaleGiftCard first, and then call ApplyGiftCardPayment. This means that sometime between customer purchasing the card and paying with it, the register has been waiting on the customer to pay for the gift card (sitting at a PosItemCode which is associated with that tender). The value of the card is in the entry created by the SaleGiftCard method. This method then applies payment to that gift card in that entry. If this work flow is what is desired, the application should use this method.
    ///Alternatively, the order of the method calls can be reversed, and this method can be called first. If this flow were used, the amount applied would be controlled by the check total (this method doesn't allow you to pay with a gift card in excess of the amount of the check). This means that the partial amount of the check total applied to the gift card by this method is associated with the Tender set by the user or ATG, and when the SaleGiftCard method is called at a later time, the register will recognize that although SaleGiftCard expects card payment within the item for the amount of the card, part of the card's amount is already paid for, and will complete the pay and print transactions normally.
    /// Because there is no F:OH 0.102 ability or data structures to manage gift cards, this method is only usable if the current fume is version 3.03 or greater.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyGiftCardPayment$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyGiftCardPayment(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyGiftCardPayment(amount, tip, cardId, expirationDate, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyGiftCardPayment, except that it operates using manager credentials as well. The app using this method should either call SaleGiftCard first, and then call ApplyGiftCardPayment. This means that sometime between customer purchasing the card and paying with it, the register has been waiting on the customer to pay for the gift card (sitting at a PosItemCode which is associated with that tender). The value of the card is in the entry created by the SaleGiftCard method. This method then applies payment to that gift card in that entry. If this work flow is what is desired, the application should use this method.
    /// Alternatively, the order of the method calls can be reversed, and this method can be called first. If this flow were used, the amount applied would be controlled by the
    /// check total (this method doesn't allow you to pay with a gift card in excess of the amount of the check). This means that the partial amount of the check total applied to the gift card by this method is associated with the Tender set by the user or ATG, and when the SaleGiftCard method is called at a later time, the register will recognize that although SaleGiftCard expects card payment within the item for the amount of the card, part of the card's amount is already paid for, and will complete the pay and print transactions normally.
    /// In F:OH version 3.0 and greater, this method does not record the manager id in the payment record.
    /// Because there is no F:OH 0.102 ability or data structures to manage gift cards, this method is only usable if the current fume is version 3.03 or greater.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyGiftCardPaymentManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyGiftCardPaymentManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyGiftCardPayment(new ManagerInfo { Id = managerId }, amount, tip, cardId, expirationDate, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method applies any amount of cash (the amount specified is less than the check total) to a check. After this method is processed, a check will continue to be open with a balance due it it's check total.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyCashPayment$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyCashPayment(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyCashPayment(amount, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyCashPayment, except that it operates using manager credentials as well. In F:OH version 3.0 and greater, this method does not record the manager id in the payment record.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyCashPaymentManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyCashPaymentManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyCashPayment(new ManagerInfo { Id = managerId }, amount, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    ///This method applies the exact amount of cash required to pay the check balance. After this method is processed, the check will be closed.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyCashPaymentExact$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyCashPaymentExact(JObject parameters, string uuid)
    {
      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyCashPaymentExact(out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// Same as above (ApplyCashPaymentExact) but this method operates using manager credentials as well. In F:OH version 3.0 and greater, this method does not record the manager id in the payment record.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyCashPaymentExactManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyCashPaymentExactManager(JObject parameters, string uuid)
    {

      var managerId = parameters["managerId"].Value<int>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyCashPaymentExact(new ManagerInfo { Id = managerId }, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method applies as much cash as necessary in order to close the check. The non-cash portion of the payment is according to F:OH's prompting configuration. This means this transaction is a good one to start with, as it works for all configurations:
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyCashPaymentNext$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyCashPaymentNext(JObject parameters, string uuid)
    {
      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyCashPaymentNext(out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method performs the same thing as ApplyCashPaymentNext, except that it requires manager authorization to process.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyCashPaymentNextManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyCashPaymentNextManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyCashPaymentNext(new ManagerInfo { Id = managerId }, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method applies a saved card transaction, which allows credit payments without track information.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentSavedCardTender$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentSavedCardTender(JObject parameters, string uuid)
    {
      var tend = parameters["tend"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentSavedCard(tend,amount, tip, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyPaymentSavedCardTender, with the additional requirement of supplying manager credentials.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentSavedCardTenderManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentSavedCardTenderManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var tend = parameters["tend"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentSavedCard(new ManagerInfo { Id = managerId }, tend, amount, tip, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyPaymentSavedCardTender, but the tender to use in the transaction will be picked up from the default tender for the transaction. This means that only one credit card tender type can be configured in the F:OH for this transaction to be used.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentSavedCard$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentSavedCard(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentSavedCard(amount, tip, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }
    
    /// <summary>
    /// This method does the same thing as ApplyPaymentSavedCard, but requires manager credentials to process.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentSavedCardManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentSavedCardManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentSavedCard(new ManagerInfo { Id = managerId }, amount, tip, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method will change values of an existing check payment. This allows a refund scenario, in that a Tender (such as credit) can be adjusted to $0 (refund) on a closed check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AdjustPayment$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult AdjustPayment(JObject parameters, string uuid)
    {
      // payment has the Payment shape that GetPayments, FindPayment and the payment field of the
      // apply handlers return.
      var payment = parameters["payment"].Value<JToken>().ToObject<Payment>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.AdjustPayment(payment, amount, tip);
    }

    /// <summary>
    /// This method does the same thing as AdjustPayment, except that it requires manager authorization as well.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AdjustPaymentManager$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult AdjustPaymentManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var payment = parameters["payment"].Value<JToken>().ToObject<Payment>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.AdjustPayment(new ManagerInfo { Id = managerId }, payment, amount, tip);
    }

    /// <summary>
    /// This method deletes a payment/tender line from the register entirely. It may only be used if the check state is unclosed or unprinted.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeletePayment$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeletePayment(JObject parameters, string uuid)
    {
      var payment = parameters["payment"].Value<JToken>().ToObject<Payment>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeletePayment(payment);
    }

    /// <summary>
    /// This method does the same thing as DeletePayment, except that it requires manager authorization as well.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeletePaymentManager$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeletePaymentManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var payment = parameters["payment"].Value<JToken>().ToObject<Payment>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeletePayment(new ManagerInfo { Id = managerId }, payment);
    }

    /// <summary>
    /// This method applies a complete payment using credit and payment processing through F:OH and does not require Hobart.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentExTender$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentExTender(JObject parameters, string uuid)
    {
      Tender tend = parameters["tend"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var authorizationCode = parameters["authorizationCode"].Value<string>();
      var zipCode = parameters["zipCode"].Value<string>();

      Payment payment;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // Same positional rule as ApplyPaymentTender, with zipCode appended. Eight same-typed
      // neighbours make a swap compile silently.
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentEx(tend, amount, tip, cardId, expirationDate, trackInfo,
                                                             authorizationCode, zipCode, out payment))},
          {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyPaymentExTender, with the additional requirement of supplying manager credentials.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentExTenderManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentExTenderManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var tend = parameters["tend"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var authorizationCode = parameters["authorizationCode"].Value<string>();
      var zipCode = parameters["zipCode"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentEx(new ManagerInfo { Id = managerId }, tend, amount, tip, cardId, expirationDate, trackInfo, authorizationCode, zipCode, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyPaymentEx, but the tender to use in the transaction will be picked up from the default tender for the transaction. This means that only onecredit card tender type can be configured in the F:OH for this transaction to be used.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentEx$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentEx(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var zipCode = parameters["zipCode"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // Two strings before zipCode select the card-number overload of ApplyPaymentEx.
      // ApplyPaymentExTrack passes one and gets the track overload.
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentEx(amount, tip, cardId, expirationDate, zipCode, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method does the same thing as ApplyPaymentEx, with the additional requirement of supplying manager credentials.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentExManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentExManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var zipCode = parameters["zipCode"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentEx(new ManagerInfo { Id = managerId }, amount, tip, cardId, expirationDate, zipCode, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method applies a payment using credit and payment processing through the Magstripe reader attached to the terminal, and does not require Hobart.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentExTrack$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentExTrack(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var zipCode = parameters["zipCode"].Value<string>();

      Payment payment;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // ApplyPaymentEx with amount, tip, trackInfo and zipCode is told apart from the cardId,
      // expirationDate, zipCode overload only by argument count. All of these arguments are
      // strings after the two doubles.
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentEx(amount, tip, trackInfo, zipCode, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This is not a useful method. It is only useful if manager authorization is required when manually applying payments by track payment method (specifically to email verification) from a PMS.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPaymentExTrackManager$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPaymentExTrackManager(JObject parameters, string uuid)
    {
      var managerId = parameters["managerId"].Value<int>();
      
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var zipCode = parameters["zipCode"].Value<string>();

      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.ApplyPaymentEx(new ManagerInfo { Id = managerId }, amount, tip, trackInfo, zipCode, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// This method splits the current Check calling SplitPayment.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SplitPayment$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SplitPayment(JObject parameters, string uuid)
    {
      // numberOfSplits is passed unchanged to SplitPayment, with no range check in this handler.
      var numberOfSplits = parameters["numberOfSplits"].Value<int>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.SplitPayment(numberOfSplits);
    }

    /// <summary>
    /// This method returns the number of Equal Split Payments.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetNumberOfSplitPayments$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetNumberOfSplitPayments(JObject parameters, string uuid)
    {
      // The lookup comes first here, but numberOfSplits is still only assigned by the call in the
      // first initializer entry before the second entry reads it.
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      int numberOfSplits;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetNumberOfSplitPayments(out numberOfSplits))},
          {"numberOfSplits", numberOfSplits}
      };
    }

    /// <summary>
    /// This method changes the current guest on an Equal-Pay check. Changing the current guest causes the next pay transaction to apply to the new guest until this method is called again with a different guest number. The guest numbering cycles in order: for example, a four-guest Equal-Pay check, you pay $5 to guest one, then set the guest number to 3. The next payment applies to guest 3's balance, and the guest number then changes to 4. The next payment after that applies to guest 4's balance, and then guest number 1's balance after that. If there are only two guests, the numbering would cycle between 1 and 2.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SetEqualPayGuest$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SetEqualPayGuest(JObject parameters, string uuid)
    {
      var guestNumber = parameters["guestNumber"].Value<int>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.SetEqualPayGuest(guestNumber);
    }

    /// <summary>
    /// This method returns the balance for each guest on an Equal-Pay check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetEqualPayGuestBalances$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetEqualPayGuestBalances(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // balances is assigned by the call in the first initializer entry before JToken.FromObject
      // serializes it in the second.
      IList<double> balances;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetEqualPayGuestBalances(out balances))},
          {"balances", JToken.FromObject(balances)}
      };
    }

    /// <summary>
    /// Moves check entries from source check to a destination check with manager approval.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/MoveEntries$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult MoveEntries(JObject parameters, string uuid)
    {
      var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
      // toCheck carries a uuid and is resolved through FindOps just like the route's own uuid, and
      // it must also name an ICheckOps. entries are entry ids read as int, not the serialized
      // Entry objects that other handlers in this class take.
      var toCheck = AlohaEnts.FindOps(parameters["toCheck"].Value<string>()) as ICheckOps;
      var entries = parameters["entries"].Value<JToken>().ToObject<IList<int>>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.MoveEntries(manager, toCheck, entries);
    }

    /// <summary>
    /// Refresh check display in F:OH.  If this check is not currently on the F:OH's terminal display, has no effect.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RefreshCheckDisplay$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult RefreshCheckDisplay(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.RefreshCheckDisplay();
    }

    /// <summary>
    /// This method calls the F:OH command CLOSE CHECK.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/CloseCheck$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult CloseCheck(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.CloseCheck();
    }

    /// <summary>
    /// This method calls the F:OH command REOPEN CHECK, and redisplays the check on the F:OH's terminal. This method works differently in the F:OH depending on the state of the check.
    ///1) The check is not printed, only closed; uses REOPEN PREVIOUS if within configured time, else REOPEN CHECK (with manager).
    ///      Post REOPEN CHECK command, there is no pending transaction. Post REOPEN PREVIOUS command, there is a pending SUSPEND transaction.
    ///2) The check is printed, but not closed; uses REOPEN PREVIOUS
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ReopenCheck$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ReopenCheck(JObject parameters, string uuid)
    {
      var employeeId = parameters["employeeId"].Value<int>();
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ReopenCheck(employeeId);
    }

    /// <summary>
    /// This method calls the F:OH commands REOPEN PREVIOUS and/or REOPEN CHECK (with manager password), and authenticates the manager with the magcard information, and redisplays the check on the F:OH's terminal. This method works differently in the F:OH depending on the state of the check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ReopenCheckMgrPassword$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ReopenCheckMgrPassword(JObject parameters, string uuid)
    {
      var employeeId = parameters["employeeId"].Value<int>();
      var managerPassword = parameters["managerPassword"].Value<string>();
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ReopenCheckMgrPassword(employeeId, managerPassword);
    }
    
    /// <summary>
    /// Reopens the check, authenticating the manager with the given magnetic card data.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ReopenCheckMgrMagcard$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ReopenCheckMgrMagcard(JObject parameters, string uuid)
    {
      var employeeId = parameters["employeeId"].Value<int>();
      var managerMagCard = parameters["managerMagCard"].Value<string>();
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ReopenCheckMgrMagcard(employeeId, managerMagCard);
    }

    /// <summary>
    /// This method calls the F:OH command ATG Connect and the entire XML display command is raw encoded to the XML. The ID number shown is the ID number of the POST type result for the transaction, which happens to be the last row in the sTransResult table.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PMSPostTxn$", RESTHandlerAttribute.MethodType.POST)]
    public JObject PMSPostTxn(JObject parameters, string uuid)
    {
      var tender = parameters["tender"].Value<JToken>().ToObject<Tender>();
      // Key casing is mixed here: tender and amount are lower-case, while PostType, PaymentId,
      // AccountID, Selection, SelectionNum and Tip are capitalised. JObject lookups are
      // case-sensitive, so clients must send exactly these names. PaymentId is read as int, while
      // FindPayment parses payment ids as long.
      var postType = parameters["PostType"].Value<int>();
      var paymentId = parameters["PaymentId"].Value<int>();
      var accountId = parameters["AccountID"].Value<string>();
      var selection = parameters["Selection"].Value<string>();
      var selectionNum = parameters["SelectionNum"].Value<int>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["Tip"].Value<double>();

      string xmlResponse;
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.PMSPostTxn(tender, postType, paymentId, accountId, selection, selectionNum , amount, tip, out xmlResponse))},
          {"xmlResponse", xmlResponse}
      };
    }

    /// <summary>
    /// This method calls the F:OH command ATG Connect and the entire XML display command is output encoded to the XML. The ID number shown is the ID number of the POST type result for the transaction, which happens to be the last row in the sTransResult table.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PMSPreauth$", RESTHandlerAttribute.MethodType.POST)]
    public JObject PMSPreauth(JObject parameters, string uuid)
    {
      // AccountID is capitalised with an upper-case ID while amount is lower-case. The lookup is
      // case-sensitive.
      var accountId = parameters["AccountID"].Value<string>();
      var amount = parameters["amount"].Value<double>();

      string xmlResponse;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.PMSPreauth(accountId, amount, out xmlResponse))},
        {"xmlResponse", xmlResponse}
      };
    }

    /// <summary>
    /// The ATG can request that a check is printed on a registers printer.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PrintCheck$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult PrintCheck(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.PrintCheck();
    }

    /// <summary>
    /// The ATG can request that a check is printed on a printer specified by SetPrinter.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PrintCheckPrinter$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult PrintCheckPrinter(JObject parameters, string uuid)
    {
      var printer = parameters["printer"].Value<JToken>().ToObject<Printer>();
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.PrintCheck(printer);
    }

    /// <summary>
    /// The ATG can request that a check is printed on the register's printer. This method is similar to PrintCheck but instead of directly printing the action is delaqyed until the the register goes to an idle state when the register manager or user perform an action that puts the register back into an idle state such as close a closed check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetPrintCheck$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetPrintCheck(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      string xmlValue;
      return new JObject
        {
            {"AtgResult", JToken.FromObject(checkOps.GetPrintCheck(out xmlValue))},
            {"xmlValue", xmlValue}
        };
    }

    /// <summary>
    /// Sets a transaction to be exempt from taxes.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SetTaxExempt$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SetTaxExempt(JObject parameters, string uuid)
    {
      var taxId = parameters["taxId"].Value<string>();
      var exempt = parameters["exempt"].Value<bool>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.SetTaxExempt(taxId, exempt);
    }

    #region Gift cards

    /// <summary>
    /// Sell a gift card.
    /// Callers should always catch the AlohaActivityEnd event to see if a tender made
    /// a change to the check entries.
    /// </summary>
    /// <param name="itemId">PosItemCode ID corresponding to the item sold to the guest to create a gift card.</param>
    /// <param name="giftCardData">Magnetic stripe data or manual gift card entered data.</param>
    /// <param name="isSwipe">True if swiped, false if manual entry.</param>
    /// <param name="amount">The amount of the stored value associated with the gift card.</param>
    /// <param name="giftCardId">The gift card object identifier</param>
    /// <returns>False on error; see side effect on AtgCondition.</returns>
    [RESTHandler(@"^/(.+?)/SaleGiftCard$", RESTHandlerAttribute.MethodType.POST)]
    public JObject SaleGiftCard(JObject parameters, string uuid)
    {
      var itemId = parameters["itemId"].Value<int>();
      var giftCardData = parameters["giftCardData"].Value<string>();
      // isSwipe tells SaleGiftCard whether giftCardData holds stripe data (true) or manually
      // entered data (false).
      var isSwipe = parameters["isSwipe"].Value<bool>();
      var amount = parameters["amount"].Value<double>();

      int giftCardId;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.SaleGiftCard(itemId, giftCardData, isSwipe, amount, out giftCardId))},
          {"giftCardId", giftCardId}
        };
    }

    /// <summary>
    /// Void the gift card sold in the entry specified.
    /// The registers's gift card balance will be subtracted from the stored value.
    /// </summary>
    /// <param name="entryId">The entry whose gift card should be voided.</param>
    /// <returns>False on error; see side effect on AtgCondition.</returns>
    [RESTHandler(@"^/(.+?)/VoidGiftCard$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult VoidGiftCard(JObject parameters, string uuid)
    {
      // entryId comes from the JSON body here, not from a query string as in FindEntry.
      var entryId = parameters["entryId"].Value<int>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.VoidGiftCard(entryId);
    }

    #endregion

    /// <summary>
    /// Automatically add gratuity.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AddGratuity$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult AddGratuity(JObject parameters, string uuid)
    {
      var gratuityPercent = parameters["gratuityPercent"].Value<double>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.AddGratuity(gratuityPercent);
    }

    /// <summary>
    /// Delete gratuity on a check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeleteGratuity$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeleteGratuity(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeleteGratuity();
    }

    #region Frequent Diner
    /// <summary>
    /// Assigns a guest to a check.
    /// </summary>
    /// <remarks>
    /// Caller must perform a GetEFreqMemberInfoAppFramework to get the appropriate info to pass into this method.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/AssignEFreqMember$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult AssignEFreqMember(JObject parameters, string uuid)
    {
      var eFreqMemberId = parameters["eFreqMemberId"].Value<string>();
      var eFreqTrackInfo = parameters["eFreqTrackInfo"].Value<string>();
      var mgrIdOverrideMaxChecks = parameters["mgrIdOverrideMaxChecks"].Value<int>();
      var mgrIdOverrideMagCardOnly = parameters["mgrIdOverrideMagCardOnly"].Value<int>();
      var mgrIdOverrideSeriesUse = parameters["mgrIdOverrideSeriesUse"].Value<int>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // The three manager override ids are all int and passed positionally after the member id and
      // track info, so a swap compiles silently.
      return checkOps.AssignEFreqMember(eFreqMemberId, eFreqTrackInfo, mgrIdOverrideMaxChecks,
                                     mgrIdOverrideMagCardOnly, mgrIdOverrideSeriesUse);
    }

    /// <summary>
    /// Returns the status of the Frequent Diner member on the current check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetEFreqStatus$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetEFreqStatus(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      int status;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetEFreqStatus(out status))},
          {"status", status}
      };
    }

    /// <summary>
    /// Unassigns a guest to the current check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/UnassignEFreqMember$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult UnassignEFreqMember(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.UnassignEFreqMember();
    }

    /// <summary>
    /// Re-assigns a Frequent Diner member to the current check from a different check.
    /// </summary>
    /// <remarks>
    /// A Frequent Diner member can be assigned (or reassigned) to the current check from a different check.
    /// F:OH will automatically unassign the member from their existing check in this process.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ReassignEFreqMember$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ReassignEFreqMember(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ReassignEFreqMember();
    }

    /// <summary>
    /// Deletes the Frequent Diner member assigned to the current check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeleteEFreqMember$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult DeleteEFreqMember(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.DeleteEFreqMember();
    }
    #endregion

    #region Special messaging - customer tags

    /// <summary>
    /// Applies a special used to "tag" a specified entry with a message.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplySpecialMessage$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ApplySpecialMessage(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>() ;
      var message = parameters["message"].Value<string>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ApplySpecialMessage(entry, message);
    }

    /// <summary>
    /// Applies a special used to "tag" a specified entry with a message and returns the entry ID of the special message.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplySpecialMessageReturning$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplySpecialMessageReturning(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var message = parameters["message"].Value<string>();
      
      int entryIdOfSpecialMessage;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.ApplySpecialMessage(entry, message, out entryIdOfSpecialMessage))},
          {"entryIdOfSpecialMessage", entryIdOfSpecialMessage}
      };
    }

    #endregion
    #region Seats

    /// <summary>
    /// Gets a list of seats on the current check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetCheckSeats?.+$")]
    public IList<Seat> GetCheckSeats(NameValueCollection parameters, string uuid)
    {
      // The route uses the same optional-s-plus-.+ pattern as GetEntries.
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.GetCheckSeats();
    }

    #endregion

    #region PreAuth

    /// <summary>
    /// Prompts the user for expiration date, generates a start date, and pre-authorizes a given amount of funds.
    /// </summary>
    /// <remarks>
    /// Unlike some previous systems, the ATG calls the F:OH command PREAUTH instead of the ATG Connect command PREAUTH.
    /// To formalize, there are four different ATG Connect PreAuth commands, ATG CNX PREAUTH, and three F:OH .INI entry variations:
    /// PREAUTH, PREAUTH_CONV, and PREAUTH_ALT. F:OH distinguishes between which according to the PreAuthMethod configuration parameter in the aloha.ini file.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PreAuthFull$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult PreAuthFull(JObject parameters, string uuid)
    {
      Tender tender = parameters["tender"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var startDate = parameters["startDate"].Value<string>();
      var securityCode = parameters["securityCode"].Value<string>();
      // AVS is read in upper case, and a body carrying avs does not satisfy this case-sensitive
      // lookup.
      var avs = parameters["AVS"].Value<string>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.PreAuth(tender, amount, cardId, expirationDate, trackInfo, startDate, securityCode, avs);
    }

    /// <summary>
    /// Prompts the user for expiration date, generates a start date, and pre-authorizes a given amount of funds.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PreAuthFullReturning$", RESTHandlerAttribute.MethodType.POST)]
    public JObject PreAuthFullReturning(JObject parameters, string uuid)
    {
      Tender tender = parameters["tender"].Value<JToken>().ToObject<Tender>();
      var amount = parameters["amount"].Value<double>();
      var cardId = parameters["cardId"].Value<string>();
      var expirationDate = parameters["expirationDate"].Value<string>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      var startDate = parameters["startDate"].Value<string>();
      var securityCode = parameters["securityCode"].Value<string>();
      // As in PreAuthFull, AVS must be sent in upper case.
      var avs = parameters["AVS"].Value<string>();
      
      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.PreAuth(tender, amount, cardId, expirationDate, trackInfo, startDate, securityCode, avs, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// Prompts the user for expiration date, generates a start date, and pre-authorizes a given amount of funds.
    /// </summary>
    /// <remarks>
    /// Unlike some previous systems, the ATG calls the F:OH command PREAUTH instead of the ATG Connect command PREAUTH.
    /// To formalize, there are four different ATG Connect PreAuth commands, ATG CNX PREAUTH, and three F:OH .INI entry variations:
    /// PREAUTH, PREAUTH_CONV, and PREAUTH_ALT. F:OH distinguishes between which according to the PreAuthMethod configuration parameter in the aloha.ini file.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PreAuth$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult PreAuth(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.PreAuth(amount, trackInfo);
    }

    /// <summary>
    /// Pre-authorizes a given amount of funds and returns the payment object that was created on the check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PreAuthReturning$", RESTHandlerAttribute.MethodType.POST)]
    public JObject PreAuthReturning(JObject parameters, string uuid)
    {
      var amount = parameters["amount"].Value<double>();
      var trackInfo = parameters["trackInfo"].Value<string>();
      
      Payment payment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
        {"AtgResult", JToken.FromObject(checkOps.PreAuth(amount, trackInfo, out payment))},
        {"payment", payment == null ? null : JToken.FromObject(payment)}
      };
    }

    /// <summary>
    /// Charges an additional amount to a previously existing PreAuth payment.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/IncreasePreAuth$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult IncreasePreAuth(JObject parameters, string uuid)
    {
      // payment has the same Payment shape returned in the payment field of PreAuthReturning and
      // PreAuthFullReturning.
      var payment = parameters["payment"].Value<JToken>().ToObject<Payment>();
      var amount = parameters["amount"].Value<double>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.IncreasePreAuth(payment, amount);
    }

    /// <summary>
    /// Closes a pre-authorization payment and optionally charges the stated amount.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ClosePreAuth$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ClosePreAuth(JObject parameters, string uuid)
    {
      // amount and tip are both double and positional; ClosePreAuth takes amount before tip.
      var payment = parameters["payment"].Value<JToken>().ToObject<Payment>();
      var amount = parameters["amount"].Value<double>();
      var tip = parameters["tip"].Value<double>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ClosePreAuth(payment, amount, tip);
    }

    /// <summary>
    /// Prints a the receipt for the given pre-authorization payment.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/PrintPreAuth$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult PrintPreAuth(JObject parameters, string uuid)
    {
      var payment = parameters["payment"].Value<JToken>().ToObject<Payment>();
      var amount = parameters["amount"].Value<double>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.PrintPreAuth(payment, amount);
    }

    #endregion

    #region Rounding support

    /// <summary>
    /// Returns a boolean indicating whether rounding is active on a check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/IsRoundingActive$")]
    public bool IsRoundingActive(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.IsRoundingActive;
    }

    /// <summary>
    /// Returns a boolean indicating whether rounding adjustment is displayed on a check.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/IsRoundingAdjustmentDisplayed$")]
    public bool IsRoundingAdjustmentDisplayed(string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.IsRoundingAdjustmentDisplayed;
    }

    /// <summary>
    /// This method calls the F:OH Round Factor functionality and compiles subtotal, tax, and rounding adjustment values into the output variables.
    ///</summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetCheckRoundedTotals$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetCheckRoundedTotals(JObject parameters, string uuid)
    {
      // The out order is subtotal, tax, roundingAdjustment, which differs from GetCheckTotals.
      // Keep each key paired with its own variable.
      double subtotal, tax, roundingAdjustment;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetCheckRoundedTotals(out subtotal, out tax, out roundingAdjustment))},
          {"subtotal", subtotal},
          {"tax", tax},
          {"roundingAdjustment", roundingAdjustment},
      };
    }

    /// <summary>
    /// This method returns the current balance due on the given check assuming the given payment amount.
    /// The balance is the amount still outstanding on the check, that is, the check total less any payments.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/GetCheckBalanceForTender$", RESTHandlerAttribute.MethodType.POST)]
    public JObject GetCheckBalanceForTender(JObject parameters, string uuid)
    {
      var tender = parameters["tender"].Value<JToken>().ToObject<Tender>();
      double balance;
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return new JObject
      {
          {"AtgResult", JToken.FromObject(checkOps.GetCheckBalanceForTender(tender, out balance))},
          {"balance", balance}
      };
    }

    #endregion
    #region Weighted items

    /// <summary>
    /// Updates quantity or weight of the specified entry.
    /// </summary>
    /// <remarks>
    /// Use the quantity member of the Entry class to update quantity entries such as "2 beers."
    /// Use the weight member of the Entry class to update weighted items like "1.53 kilos of cheese."
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyItemQuantity$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ApplyItemQuantity(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var units = parameters["units"].Value<double>();
      // The same units value means a count when isWeight is false, for example 2 for two beers,
      // and a weight when true, for example 1.53 for 1.53 kilos.
      var isWeight = parameters["isWeight"].Value<bool>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ApplyItemQuantity(entry, units, isWeight);
    }

    #endregion
    
    #region Service charging support
    /// <summary>
    /// Add a %50 charge adjustment to the check.
    ///</summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ChangeSize$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult ChangeSize(JObject parameters, string uuid)
    {
      var entry = parameters["entry"].Value<JToken>().ToObject<Entry>();
      var action = parameters["action"].Value<int>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      return checkOps.ChangeSize(entry, action);
    }

    #endregion
    
    /// <summary>
    /// Save data in the check's sTransData row as an integer.
    /// </summary>
    /// <remarks>
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method. See TransientData.RestoreTransient for an example.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SaveTransInt$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SaveTransInt(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      var value = parameters["value"].Value<int>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // This assignment compiles only because ICheckOps extends ISaveTransData. SaveTrans is
      // chosen by the static type of value, so changing the Value<int>() type argument stores a
      // differently typed row under the same key.
      ISaveTransData saveTransData = checkOps;
      return saveTransData.SaveTrans(key, value);
    }

    /// <summary>
    /// Save data in the check's sTransData row as an boolean.
    /// </summary>
    /// <remarks>
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method. See TransientData.RestoreTransient for an example.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SaveTransBool$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SaveTransBool(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      var value = parameters["value"].Value<bool>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // value is bool, which selects the bool overload of SaveTrans.
      ISaveTransData saveTransData = checkOps;
      return saveTransData.SaveTrans(key, value);
    }

    /// <summary>
    /// Save data in the check's sTransData row as a string.
    /// </summary>
    /// <remarks>
    /// String must be no greater than 80 characters.
    /// If you need longer strings use the SaveLongString method instead.
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method. See TransientData.RestoreTransient for an example.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SaveTransString$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SaveTransString(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      var value = parameters["value"].Value<string>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // value is string, which selects the string overload. Any length limit is left to SaveTrans.
      ISaveTransData saveTransData = checkOps;
      return saveTransData.SaveTrans(key, value);
    }

    /// <summary>
    /// Save data in the check's sTransData row as a double.
    /// </summary>
    /// <remarks>
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method. See TransientData.RestoreTransient for an example.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SaveTransDouble$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SaveTransDouble(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      var value = parameters["value"].Value<double>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      // value is double, which selects the double overload of SaveTrans.
      ISaveTransData saveTransData = checkOps;
      return saveTransData.SaveTrans(key, value);
    }

    /// <summary>
    /// Save a date and time in the check's sTransData row as a nullable DateTime.
    /// If you pass a nullable DateTime set to null the .NET runtime deletes the row
    /// corresponding to key, i.e., you can't have a row with a NULL value.
    /// Remember, a DateTime is a value type and cannot contain NULL values.
    /// </summary>
    /// <remarks>
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method.
    /// No UI actions are required to use the transient data passed using this method to be displayed
    /// because the data is transmitted to any form of F:OH that needs it (POC, mobile, CFD).
    /// Calls to SetTransientDisplayString are essentially the same as calling this method.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SaveTransDateTime$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SaveTransDateTime(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      // A JSON null in value yields a null DateTime?, which the summary says removes the key's row
      // rather than storing NULL.
      var value = parameters["value"].Value<DateTime?>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return saveTransData.SaveTrans(key, value);
    }

    /// <summary>
    /// Save a long string in the check's sTransData row. Strings longer than 80 characters
    /// are broken into multiple rows.
    /// </summary>
    /// <remarks>
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method. See TransientData.RestoreTransient for an example.
    /// If you need to save more than 9999 strings you can use keyBase in this method,
    /// but in such a scenario, you should persist your data some other way.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SaveLongString$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SaveLongString(JObject parameters, string uuid)
    {
      var keyBase = parameters["keyBase"].Value<string>();
      var value = parameters["value"].Value<string>();
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return saveTransData.SaveLongString(keyBase, value);
    }

    /// <summary>
    /// Save JsonSerializable objects to the database.
    /// </summary>
    /// <remarks>
    /// Transient data (see SaveTransString, for example) can be persisted using
    /// this function. Each object to be stored is passed as an abstact JsonSerializable,
    /// as participants using the SaveTransItems directly might require.
    /// Intead of using SaveTransItems directly, consult this class' usage notes,
    /// and wrap the data to be persisted using this class.
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/SaveTransItems$", RESTHandlerAttribute.MethodType.POST)]
    public AtgResult SaveTransItems(JObject parameters, string uuid)
    {
      // Deserialized with AtgRestServer.JsonSerializerNoPreserveRef rather than the default
      // serializer the other handlers here use. RestoreTransItems reads its items with the default
      // one.
      var items = parameters["items"].Value<JToken>().ToObject<TransDataItem[]>(AtgRestServer.JsonSerializerNoPreserveRef);
      
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return saveTransData.SaveTransItems(items);
    }

    /// <summary>
    /// Restore data saved with SaveTrans as an integer.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RestoreTransInt$", RESTHandlerAttribute.MethodType.POST)]
    public JObject RestoreTransInt(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      int value;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return new JObject
        {
            {"AtgResult", JToken.FromObject(saveTransData.RestoreTrans(key, out value))},
            {"value", value}
        };
    }

    /// <summary>
    /// Restore data saved with SaveTrans as a boolean.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RestoreTransBool$", RESTHandlerAttribute.MethodType.POST)]
    public JObject RestoreTransBool(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      bool value;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return new JObject
        {
            {"AtgResult", JToken.FromObject(saveTransData.RestoreTrans(key, out value))},
            {"value", value}
        };
    }

    /// <summary>
    /// Restore data saved with SaveTrans as a string.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RestoreTransString$", RESTHandlerAttribute.MethodType.POST)]
    public JObject RestoreTransString(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      string value;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return new JObject
        {
            {"AtgResult", JToken.FromObject(saveTransData.RestoreTrans(key, out value))},
            {"value", value}
        };
    }

    /// <summary>
    /// Restore data saved with SaveTrans as a double.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RestoreTransDouble$", RESTHandlerAttribute.MethodType.POST)]
    public JObject RestoreTransDouble(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      double value;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return new JObject
        {
            {"AtgResult", JToken.FromObject(saveTransData.RestoreTrans(key, out value))},
            {"value", value}
        };
    }

    /// <summary>
    /// Restore data saved with SaveTransient as a, possibly, null-valued DateTime.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RestoreTransDateTime$", RESTHandlerAttribute.MethodType.POST)]
    public JObject RestoreTransDateTime(JObject parameters, string uuid)
    {
      var key = parameters["key"].Value<string>();
      DateTime? value;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      // value is DateTime?, and a null converts to a JSON null in the response.
      return new JObject
        {
            {"AtgResult", JToken.FromObject(saveTransData.RestoreTrans(key, out value))},
            {"value", value}
        };
    }

    /// <summary>
    /// Restore data saved with SaveLongString in multiple column (long) strings.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RestoreLongString$", RESTHandlerAttribute.MethodType.POST)]
    public JObject RestoreLongString(JObject parameters, string uuid)
    {
      // keyBase must be the same base that SaveLongString used, since the value was split across
      // several rows under it.
      var keyBase = parameters["keyBase"].Value<string>();
      string value;

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return new JObject
        {
            {"AtgResult", JToken.FromObject(saveTransData.RestoreLongString(keyBase, out value))},
            {"value", value}
        };
    }

    /// <summary>
    /// Reads the check's sTransData rows as JsonSerializable objects.
    /// </summary>
    /// <remarks>
    /// This method restores data persisted using SaveTransItems.
    /// Callers may need to RestoreTLog or AttachToCheck to reacquire a check
    /// prior to calling this method. See TransientData.RestoreTransient for an example.
    /// </remarks>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/RestoreTransItems$", RESTHandlerAttribute.MethodType.POST)]
    public JObject RestoreTransItems(JObject parameters, string uuid)
    {
      // items is passed by ref, so the array serialized into the response is whatever
      // RestoreTransItems leaves in the variable. It need not be the instance read from the body.
      var items = parameters["items"].Value<JToken>().ToObject<TransDataItem[]>();

      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      ISaveTransData saveTransData = checkOps;
      return new JObject
        {
          {"AtgResult", JToken.FromObject(saveTransData.RestoreTransItems(ref items))},
          {"items", JToken.FromObject(items)}
        };
    }

    /// <summary>
    /// Applies promotion to check for product mix like, purchase 3 pay for 2
    /// validates group qty and level of items to satisfy group
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/ApplyPackagePromo$", RESTHandlerAttribute.MethodType.POST)]
    public JObject ApplyPackagePromo(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      var packagePromoId = parameters["packagePromoId"].Value<int>();
      var guestCount = parameters["guestCount"].Value<int>();

      // Unlike most AtgResult-returning handlers here, the result is wrapped in an object with a
      // single AtgResult key.
      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.ApplyPackagePromo(packagePromoId, guestCount))}
        };
    }
    
    /// <summary>
    /// Delete package promotion.
    /// </summary>
    /// <param name="uuid">Identity of CheckOps object to handle.</param>
    [RESTHandler(@"^/(.+?)/DeletePackagePromo$", RESTHandlerAttribute.MethodType.POST)]
    public JObject DeletePackagePromo(JObject parameters, string uuid)
    {
      var checkOps = AlohaEnts.FindOps(uuid) as ICheckOps;
      var packagePromoId = parameters["packagePromoId"].Value<int>();
      var managerId = parameters["managerId"].Value<int>();
      // packagePromoId, managerId and reasonCodeId are all int and positional, so a swap compiles
      // silently. The response wraps the result as {"AtgResult": ...} rather than returning an
      // AtgResult directly.
      var reasonCodeId = parameters["reasonCodeId"].Value<int>();

      return new JObject
        {
          {"AtgResult", JToken.FromObject(checkOps.DeletePackagePromo(packagePromoId, managerId, reasonCodeId))}
        };
    }
  }

}
