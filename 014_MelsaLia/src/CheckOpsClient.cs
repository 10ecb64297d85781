/*
 * Implements ICheckOps as a client that turns each property read and method call into a server
 * request, using a per-operation path that starts with a slash. Getters call the inherited
 * GetFromServer<T> with the path and a second argument of a fixed type-specific value. Actions
 * pack their arguments into a JObject, turning domain objects into JSON with JToken.FromObject,
 * and send it through one of the PostToServer helpers. Where the server returns a value, a
 * response field name is passed along with an out parameter. The class holds no state of its own,
 * so each call is an independent round trip.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using TelteBex;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace MelsaLia
{
    /// <summary>
    /// Client side check operations
    /// </summary>
    partial class CheckOpsClient : ZallenixConnectOpsClientBase, ICheckOps
    {
        #region Constructor

        /// <summary>
        /// Fixed value handed back through this override. Every operation path in the class is
        /// written separately and begins with a slash, for example '/Adjusted' or '/CloseCheck'.
        /// </summary>
        public override string ServerUriPrefix
        {
            get
            {
                return "ATGConnect/CheckOps";
            }
        }

        /// <summary>
        /// All five arguments go unchanged to the base constructor. This class declares no fields,
        /// so everything the Get and Post helpers need comes from the base.
        /// </summary>
        public CheckOpsClient(MelsaLiaHandler parent, string uuid, SyveTix.Http.IHttpProducer producer, string serverHandlerId, ILogWriter debout) : base(parent, uuid, producer, serverHandlerId, debout)
        {
        }

        #endregion

        #region Not Implemented

        public event PaymentCompleteDel PaymentComplete;

        public event PaymentDeleteCompleteDel PaymentDeleteComplete;

        #endregion

        #region ICheckOps Members

        /// <summary>
        /// Every access makes a new GetFromServer call with the property name as the path. Nothing
        /// is stored here, so two reads of Adjusted are two requests and can differ if the check
        /// changes in between. Every bool getter in the class passes false as the second argument.
        /// </summary>
        public bool Adjusted
        {
            get
            {
                return this.GetFromServer<bool>("/Adjusted", false);
            }
        }

        /// <summary>
        /// Read fresh on each access, like every other property here. Code that tests the same flag
        /// several times in one decision can read it once into a local to get a single consistent
        /// answer.
        /// </summary>
        public bool ApplyModeCharge
        {
            get { return GetFromServer<bool>("/ApplyModeCharge", false); }
        }

        public bool AskedForGuestCount
        {
            get { return GetFromServer<bool>("/AskedForGuestCount", false); }
        }

        /// <summary>
        /// Each int getter in the class passes -1 as GetFromServer's second argument. Time values
        /// such as BeginTime, OpenTime and CloseTime arrive as plain ints; no date conversion
        /// happens here.
        /// </summary>
        public int BeginTime
        {
            get { return GetFromServer<int>("/BeginTime", -1); }
        }

        /// <summary>
        /// One of three checkout numbers exposed separately: cashier, plain, and server. Each is a
        /// distinct path and a distinct request.
        /// </summary>
        public int CashierCheckoutNumber
        {
            get { return GetFromServer<int>("/CashierCheckoutNumber", -1); }
        }

        public bool ChangeToCashCard
        {
            get { return GetFromServer<bool>("/ChangeToCashCard", false); }
        }

        public int CheckoutNumber
        {
            get { return GetFromServer<int>("/CheckoutNumber", -1); }
        }

        /// <summary>
        /// Closed is fetched on each read. After CloseCheck or ReopenCheck, a new read is a new
        /// request.
        /// </summary>
        public bool Closed
        {
            get { return GetFromServer<bool>("/Closed", false); }
        }

        public int CloseTime
        {
            get { return GetFromServer<int>("/CloseTime", -1); }
        }

        /// <summary>
        /// Money values are read as double, with 0 as the second argument. No rounding happens
        /// here, so CompleteTotal, Subtotal and Tax carry whatever double the helper returns.
        /// </summary>
        public double CompleteTotal
        {
            get { return GetFromServer<double>("/CompleteTotal", 0); }
        }

        public int DeliveredTime
        {
            get { return GetFromServer<int>("/DeliveredTime", -1); }
        }

        public int DeliveryCustomerId
        {
            get { return GetFromServer<int>("/DeliveryCustomerId", -1); }
        }

        /// <summary>
        /// The path string copies the property name's exact casing, as Lastpaymenttime does below.
        /// The two must be kept in step by hand if either changes.
        /// </summary>
        public int Deliveryouttime
        {
            get { return GetFromServer<int>("/Deliveryouttime", -1); }
        }

        /// <summary>
        /// String getters pass null as the second argument, so callers must handle a null
        /// DeliveryStatus.
        /// </summary>
        public string DeliveryStatus
        {
            get { return GetFromServer<string>("/DeliveryStatus", null); }
        }

        /// <summary>
        /// Read separately from CompleteTotal and Subtotal. Sums built from several of these
        /// properties use values taken at slightly different times.
        /// </summary>
        public double DriverFee
        {
            get { return GetFromServer<double>("/DriverFee", 0); }
        }

        public int FirstEntryNumber
        {
            get { return GetFromServer<int>("/FirstEntryNumber", -1); }
        }

        public int FirstOrderTime
        {
            get { return GetFromServer<int>("/FirstOrderTime", -1); }
        }

        public int FirstPaymentTime
        {
            get { return GetFromServer<int>("/FirstPaymentTime", -1); }
        }

        /// <summary>
        /// The flag and the amounts (GratuityAmount, GratuityTax) are three separate reads.
        /// AddGratuity and DeleteGratuity below change them on the server side of the call.
        /// </summary>
        public bool Gratuity
        {
            get { return GetFromServer<bool>("/Gratuity", false); }
        }

        public double GratuityAmount
        {
            get { return GetFromServer<double>("/GratuityAmount", 0); }
        }

        public double GratuityTax
        {
            get { return GetFromServer<double>("/GratuityTax", 0); }
        }

        /// <summary>
        /// Returned as a plain int with -1 as the second argument. This is independent of the
        /// guestCount parameter sent by ApplyPackagePromo.
        /// </summary>
        public int Guests
        {
            get { return GetFromServer<int>("/Guests", -1); }
        }

        /// <summary>
        /// The check's Id is fetched on every access like any other property. It is not the UUID,
        /// which comes from the base class through the explicit IOpsBase.UUID member.
        /// </summary>
        public int Id
        {
            get { return GetFromServer<int>("/Id", -1); }
        }

        public int LastOrderTime
        {
            get { return GetFromServer<int>("/LastOrderTime", -1); }
        }

        public int Lastpaymenttime
        {
            get { return GetFromServer<int>("/Lastpaymenttime", -1); }
        }

        public int Number
        {
            get { return GetFromServer<int>("/Number", -1); }
        }

        public int OccasionId
        {
            get { return GetFromServer<int>("/OccasionId", -1); }
        }

        public int OpenTime
        {
            get { return GetFromServer<int>("/OpenTime", -1); }
        }

        public int OrderAttribute
        {
            get { return GetFromServer<int>("/OrderAttribute", -1); }
        }

        /// <summary>
        /// OrderMode is exposed as an int here. The ordering methods, by contrast, take an
        /// OrderMode value and turn it into JSON with JToken.FromObject.
        /// </summary>
        public int OrderMode
        {
            get { return GetFromServer<int>("/OrderMode", -1); }
        }

        public int Period
        {
            get { return GetFromServer<int>("/Period", -1); }
        }

        public bool Printed
        {
            get { return GetFromServer<bool>("/Printed", false); }
        }

        /// <summary>
        /// Unlike the other time-related members, which are ints, PromiseTime is read as a string
        /// with null as the second argument.
        /// </summary>
        public string PromiseTime
        {
            get { return GetFromServer<string>("/PromiseTime", null); }
        }

        /// <summary>
        /// The only property with a setter. Reads go through GetFromServer, and writes go through
        /// PostToServer on the same '/QueueID' path.
        /// </summary>
        public int QueueID
        {
            get { return GetFromServer<int>("/QueueID", -1); }
            // Wraps the new value as {"newId": value}; for example, setting 42 posts {"newId":
            // 42}. Whatever PostToServer returns is not kept, and there is no try here, so an
            // exception from the post reaches the caller.
            set
            {
                var jo = new JObject();
                jo["newId"] = value;
                PostToServer("/QueueID", jo);
            }
        }

        /// <summary>
        /// An int code read from the server. It is a different thing from the Reason objects passed
        /// to VoidEntry and VoidEntries.
        /// </summary>
        public int Reason
        {
            get { return GetFromServer<int>("/Reason", -1); }
        }

        public bool Reclaimed
        {
            get { return GetFromServer<bool>("/Reclaimed", false); }
        }

        public bool Refund
        {
            get { return GetFromServer<bool>("/Refund", false); }
        }

        public int RevenueId
        {
            get { return GetFromServer<int>("/RevenueId", -1); }
        }

        /// <summary>
        /// The same adjustment figure is also returned, together with subtotal and tax, by
        /// GetCheckRoundedTotals in a single call.
        /// </summary>
        public double RoundingAdjustment
        {
            get { return GetFromServer<double>("/RoundingAdjustment", 0); }
        }

        public int ServerCheckoutNumber
        {
            get { return GetFromServer<int>("/ServerCheckoutNumber", -1); }
        }

        public int Shift
        {
            get { return GetFromServer<int>("/Shift", -1); }
        }

        /// <summary>
        /// Subtotal and Tax are two requests. GetCheckTotals returns tax, subtotal and total from
        /// one response and is the consistent way to read them together.
        /// </summary>
        public double Subtotal
        {
            get { return GetFromServer<double>("/Subtotal", 0); }
        }

        public int SurveyTableId
        {
            get { return GetFromServer<int>("/SurveyTableId", -1); }
        }

        /// <summary>
        /// TableId and TableDefId are separate paths and separate ints, each with -1 as the second
        /// argument.
        /// </summary>
        public int TableId
        {
            get { return GetFromServer<int>("/TableId", -1); }
        }

        public int TableDefId
        {
            get { return GetFromServer<int>("/TableDefId", -1); }
        }

        public double Tax
        {
            get { return GetFromServer<double>("/Tax", 0); }
        }

        public bool TaxExempt
        {
            get { return GetFromServer<bool>("/TaxExempt", false); }
        }

        public string TaxNumber
        {
            get { return GetFromServer<string>("/TaxNumber", null); }
        }

        public int TerminalId
        {
            get { return GetFromServer<int>("/TerminalId", -1); }
        }

        public int TippableShift
        {
            get { return GetFromServer<int>("/TippableShift", -1); }
        }

        public bool Training
        {
            get { return GetFromServer<bool>("/Training", false); }
        }

        /// <summary>
        /// A bool read like the others, with false as the second argument.
        /// </summary>
        public bool IsAlive
        {
            get { return GetFromServer<bool>("/IsAlive", false); }
        }


        /// <summary>
        /// Fetches the whole entry list on every call, with null as the second argument, so callers
        /// must handle a null list. The list is built by the helper, and changes made to it locally
        /// are never posted back by this class.
        /// </summary>
        public IList<Entry> GetEntries()
        {
            return GetFromServer<IList<Entry>>("/GetEntries", null);
        }

        /// <summary>
        /// Lookups by id send the id as a name/value pair through the NameValueCollection overload
        /// of GetFromServer, not as a JSON body. The int is turned into text with ToString, so 17
        /// is sent as "17".
        /// </summary>
        public Entry FindEntry(int entryId)
        {
            var ps = new NameValueCollection();
            ps.Add("entryId", entryId.ToString());
            return GetFromServer<Entry>("/FindEntry", ps, null);
        }

        /// <summary>
        /// Sends the whole item as JSON under 'item' and reads the new entry id from the response
        /// field 'entryAdded'. The overloads below share this shape; each adds keys and selects a
        /// path suffix such as Modifiers, Seat, Menu or SeatMenu.
        /// </summary>
        public ZallenixResult AddItem(Item item, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            return PostToServerZallenixResultOut<int>("/AddItem", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Adds the modifier list as a JSON array under 'modifiers' and posts to
        /// '/AddItemModifiers'. The item and its modifiers travel in one request, so they are added
        /// together.
        /// </summary>
        public ZallenixResult AddItem(Item item, IList<ModifierItem> modifiers, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["modifiers"] = JToken.FromObject(modifiers);
            return PostToServerZallenixResultOut<int>("/AddItemModifiers", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Adds 'seatNumber' as a plain JSON number. For example, seat 3 gives
        /// {"item":{...},"seatNumber":3} posted to '/AddItemSeat'.
        /// </summary>
        public ZallenixResult AddItem(Item item, int seatNumber, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["seatNumber"] = seatNumber;
            return PostToServerZallenixResultOut<int>("/AddItemSeat", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Open items send name and price explicitly next to the item. For example, name "Extra
        /// sauce" and price 0.75 give "name":"Extra sauce","price":0.75, and the new entry id again
        /// comes back in 'entryAdded'.
        /// </summary>
        public ZallenixResult AddOpenItem(Item item, string name, double price, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["name"] = name;
            jo["price"] = price;
            return PostToServerZallenixResultOut<int>("/AddOpenItem", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Combines the open-item fields with a modifier list and posts to '/AddOpenItemModifiers'.
        /// The key order in the body does not matter to a JSON object lookup.
        /// </summary>
        public ZallenixResult AddOpenItem(Item item, IList<ModifierItem> modifiers, string name, double price, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["modifiers"] = JToken.FromObject(modifiers);
            jo["name"] = name;
            jo["price"] = price;
            return PostToServerZallenixResultOut<int>("/AddOpenItemModifiers", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Open item placed on a seat. The seat number is added last, and the path is
        /// '/AddOpenItemSeat'.
        /// </summary>
        public ZallenixResult AddOpenItem(Item item, string name, double price, int seatNumber, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["name"] = name;
            jo["price"] = price;
            jo["seatNumber"] = seatNumber;
            return PostToServerZallenixResultOut<int>("/AddOpenItemSeat", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Only menu.Id and subMenu.Id are sent, not the whole objects, so this builds the same
        /// body as the int overload below and posts to the same '/AddItemMenu' path. A null menu or
        /// subMenu throws on .Id before any request is made.
        /// </summary>
        public ZallenixResult AddItem(Item item, Menu menu, Submenu subMenu, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["menu"] = menu.Id;
            jo["subMenu"] = subMenu.Id;
            return PostToServerZallenixResultOut<int>("/AddItemMenu", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// The seat plus menu form. It reads the Ids the same way and posts to '/AddItemSeatMenu',
        /// which is shared with the int overload further down.
        /// </summary>
        public ZallenixResult AddItem(Item item, int seatNumber, Menu menu, Submenu subMenu, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["seatNumber"] = seatNumber;
            jo["menu"] = menu.Id;
            jo["subMenu"] = subMenu.Id;
            return PostToServerZallenixResultOut<int>("/AddItemSeatMenu", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Int form of the menu overload. For example, menuId 3 and subMenuId 7 give
        /// {"menu":3,"subMenu":7}, which is exactly what a Menu with Id 3 and a Submenu with Id 7
        /// produce above.
        /// </summary>
        public ZallenixResult AddItem(Item item, int menuId, int subMenuId, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["menu"] = menuId;
            jo["subMenu"] = subMenuId;
            return PostToServerZallenixResultOut<int>("/AddItemMenu", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// Int form of the seat and menu overload. With seat 2, menu 3 and sub-menu 7 the body
        /// carries "seatNumber":2,"menu":3,"subMenu":7.
        /// </summary>
        public ZallenixResult AddItem(Item item, int seatNumber, int menuId, int subMenuId, out int entryAdded)
        {
            entryAdded = -1;
            var jo = new JObject();
            jo["item"] = JToken.FromObject(item);
            jo["seatNumber"] = seatNumber;
            jo["menu"] = menuId;
            jo["subMenu"] = subMenuId;
            return PostToServerZallenixResultOut<int>("/AddItemSeatMenu", jo, "entryAdded", out entryAdded);
        }

        /// <summary>
        /// The order mode is turned into JSON by JToken.FromObject and sent as the only key. The
        /// method returns the server's result directly and has no out value.
        /// </summary>
        public ZallenixResult OrderItems(OrderMode orderMode)
        {
            var jo = new JObject();
            jo["orderMode"] = JToken.FromObject(orderMode);
            return PostToServerZallenixResult("/OrderItems", jo);
        }

        /// <summary>
        /// Same body as OrderItems but a different path, '/OrderAllItems'. The server decides which
        /// entries each path covers.
        /// </summary>
        public ZallenixResult OrderAllItems(OrderMode orderMode)
        {
            var jo = new JObject();
            jo["orderMode"] = JToken.FromObject(orderMode);
            return PostToServerZallenixResult("/OrderAllItems", jo);
        }

        /// <summary>
        /// Each selected Entry is sent in full as JSON. MoveEntries, by contrast, reduces entries
        /// to their ids before posting.
        /// </summary>
        public ZallenixResult OrderSelectedItems(OrderMode orderMode, List<Entry> entries)
        {
            var jo = new JObject();
            jo["orderMode"] = JToken.FromObject(orderMode);
            jo["entries"] = JToken.FromObject(entries);
            return PostToServerZallenixResult("/OrderSelectedItems", jo);
        }

        /// <summary>
        /// Uses the PostToServerZallenixResult overload that takes no body, because this hold needs
        /// no parameters.
        /// </summary>
        public ZallenixResult HoldAllItems()
        {
            return PostToServerZallenixResult("/HoldAllItems");
        }

        /// <summary>
        /// Timed hold. holdMinutes is an int sent unchanged, so 15 becomes "holdMinutes":15, along
        /// with the order mode, posted to '/HoldAllItemsTime'.
        /// </summary>
        public ZallenixResult HoldAllItems(int holdMinutes, OrderMode orderMode)
        {
            var jo = new JObject();
            jo["holdMinutes"] = holdMinutes;
            jo["orderMode"] = JToken.FromObject(orderMode);
            return PostToServerZallenixResult("/HoldAllItemsTime", jo);
        }

        /// <summary>
        /// Holds only the given entries, sent in full under 'entries', with no time or order mode.
        /// </summary>
        public ZallenixResult HoldItems(List<Entry> entries)
        {
            var jo = new JObject();
            jo["entries"] = JToken.FromObject(entries);
            return PostToServerZallenixResult("/HoldItems", jo);
        }

        /// <summary>
        /// Entry-specific timed hold. It combines the entry list, minutes and order mode, and posts
        /// to '/HoldItemsTime'.
        /// </summary>
        public ZallenixResult HoldItems(List<Entry> entries, int holdMinutes, OrderMode orderMode)
        {
            var jo = new JObject();
            jo["entries"] = JToken.FromObject(entries);
            jo["holdMinutes"] = holdMinutes;
            jo["orderMode"] = JToken.FromObject(orderMode);
            return PostToServerZallenixResult("/HoldItemsTime", jo);
        }

        /// <summary>
        /// One entry and the target seat number. The plural form below sends a list under 'entries'
        /// to a separate path.
        /// </summary>
        public ZallenixResult MoveEntryToNewSeat(Entry entry, int newSeat)
        {
            var jo = new JObject();
            jo["entry"] = JToken.FromObject(entry);
            jo["newSeat"] = newSeat;
            return PostToServerZallenixResult("/MoveEntryToNewSeat", jo);
        }

        /// <summary>
        /// The whole list goes in one request, so all listed entries are sent with one seat number.
        /// </summary>
        public ZallenixResult MoveEntriesToNewSeat(IList<Entry> entries, int newSeat)
        {
            var jo = new JObject();
            jo["entries"] = JToken.FromObject(entries);
            jo["newSeat"] = newSeat;
            return PostToServerZallenixResult("/MoveEntriesToNewSeat", jo);
        }

        public bool AreUnorderedItemsOnCheck()
        {
            // This returns the server's bool directly rather than a ZallenixResult.
            return PostToServer<bool>("/AreUnorderedItemsOnCheck");
        }

        /// <summary>
        /// The entry is turned into JSON under 'entry'. The server gets its fields, not a
        /// reference, so this method never updates the caller's Entry object.
        /// </summary>
        public ZallenixResult DeleteEntry(Entry entry)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                return PostToServerZallenixResult("/DeleteEntry", jo);
            }
            catch (Exception e)
            {
                // In every method wrapped like this, exceptions thrown while building or posting
                // the request come back as a ZallenixResult rather than propagating. Methods
                // without a try block, such as AddItem and SaveTrans, let them reach the caller.
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The Reason object is sent in full next to the entry. Only the outcome comes back,
        /// through the returned ZallenixResult.
        /// </summary>
        public ZallenixResult VoidEntry(Entry entry, Reason reason)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["reason"] = JToken.FromObject(reason);
                return PostToServerZallenixResult("/VoidEntry", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager voids send the Employee object in full under 'manager'. The payment methods, by
        /// contrast, identify a manager only by an int managerId.
        /// </summary>
        public ZallenixResult VoidEntryMgr(Entry entry, Employee manager, Reason reason)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["manager"] = JToken.FromObject(manager);
                jo["reason"] = JToken.FromObject(reason);
                return PostToServerZallenixResult("/VoidEntryMgr", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Bulk void: one reason applies to every entry in the list, and all of them are sent in a
        /// single request to '/VoidEntries'.
        /// </summary>
        public ZallenixResult VoidEntries(IList<Entry> entries, Reason reason)
        {
            try
            {
                var jo = new JObject();
                jo["entries"] = JToken.FromObject(entries);
                jo["reason"] = JToken.FromObject(reason);
                return PostToServerZallenixResult("/VoidEntries", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Bulk void with a manager. The manager and reason are each sent once for the whole list.
        /// </summary>
        public ZallenixResult VoidEntriesMgr(IList<Entry> entries, Employee manager, Reason reason)
        {
            try
            {
                var jo = new JObject();
                jo["entries"] = JToken.FromObject(entries);
                jo["manager"] = JToken.FromObject(manager);
                jo["reason"] = JToken.FromObject(reason);
                return PostToServerZallenixResult("/VoidEntriesMgr", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The entries are sent in full together with an int count; a count of 2 is posted as
        /// "count":2. The server interprets the count, and this method does no checking of it.
        /// </summary>
        public ZallenixResult RepeatEntries(List<Entry> entries, int count)
        {
            try
            {
                var jo = new JObject();
                jo["entries"] = JToken.FromObject(entries);
                jo["count"] = count;
                return PostToServerZallenixResult("/RepeatEntries", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// item is set to null before the try, so it is definitely assigned when the catch returns.
        /// The C# rules on out parameters require that, and it means the caller sees null whenever
        /// the result carries an exception. On success, the item is read from the response field
        /// 'item'.
        /// </summary>
        public ZallenixResult GetEntryToModify(Entry entry, out Item item)
        {
            item = null;
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                return PostToServerZallenixResultOut<Item>("/GetEntryToModify", jo, "item", out item);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// entry is taken by ref but only turned into JSON; this method never assigns it. The
        /// caller's variable still points at the same object afterwards, and the same holds for
        /// AddModifier and ReplaceModifier.
        /// </summary>
        public ZallenixResult ModifyEntry(ref Entry entry, Item item)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["item"] = JToken.FromObject(item);
                return PostToServerZallenixResult("/ModifyEntry", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The entry is turned into JSON with AtgRestServer.JsonSerializerNoPreserveRef, while
        /// newModifier uses JToken.FromObject's default settings. Changing either serializer
        /// changes the JSON shape the server receives for that field.
        /// </summary>
        public ZallenixResult AddModifier(ref Entry entry, ModifierItem newModifier)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry, SyveTix.REST.AtgRestServer.JsonSerializerNoPreserveRef);
                jo["newModifier"] = JToken.FromObject(newModifier); 
                return PostToServerZallenixResult("/AddModifier", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Same body as the overload above, but it posts to '/AddModifierReturning' and reads
        /// 'newEntryId' from the response. The value stays -1 if an exception is caught before the
        /// out is filled.
        /// </summary>
        public ZallenixResult AddModifier(ref Entry entry, ModifierItem newModifier, out int newEntryId)
        {
            newEntryId = -1;
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry, SyveTix.REST.AtgRestServer.JsonSerializerNoPreserveRef);
                jo["newModifier"] = JToken.FromObject(newModifier);
                return PostToServerZallenixResultOut<int>("/AddModifierReturning", jo, "newEntryId", out newEntryId);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Only the entry is sent. The server works out which modifier to remove from it.
        /// </summary>
        public ZallenixResult DeleteModifier(Entry entry)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                return PostToServerZallenixResult("/DeleteModifier", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Unlike AddModifier, the entry here uses JToken.FromObject's default serializer, so its
        /// JSON can differ from the JSON that AddModifier sends for the same object.
        /// </summary>
        public ZallenixResult ReplaceModifier(ref Entry entry, ModifierItem newModifier)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["newModifier"] = JToken.FromObject(newModifier);
                return PostToServerZallenixResult("/ReplaceModifier", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// A comp is described by its type, the approving manager, an amount, a unit string and a
        /// name, plus the entries it covers. This form returns only the result; the overload at the
        /// end of the region also returns the new comp id.
        /// </summary>
        public ZallenixResult ApplyComp(CompType comp, Employee manager, double amount, string unit, string name, IList<Entry> entries)
        {
            try
            {
                var jo = new JObject();
                jo["comp"] = JToken.FromObject(comp);
                jo["manager"] = JToken.FromObject(manager);
                jo["amount"] = amount;
                jo["unit"] = unit;
                jo["name"] = name;
                jo["entries"] = JToken.FromObject(entries);
                return PostToServerZallenixResult("/ApplyComp", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Takes a CheckComp, the kind of object GetComps returns, not the CompType used to apply
        /// one. A caller normally gets it from GetComps first.
        /// </summary>
        public ZallenixResult DeleteComp(CheckComp comp, Employee manager)
        {
            try
            {
                var jo = new JObject();
                jo["comp"] = JToken.FromObject(comp);
                jo["manager"] = JToken.FromObject(manager);
                return PostToServerZallenixResult("/DeleteComp", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Fresh list on each call, with null as the second argument.
        /// </summary>
        public IList<CheckComp> GetComps()
        {
            return GetFromServer<IList<CheckComp>>("/GetComps", null);
        }

        /// <summary>
        /// Each call fetches the current payment list. A Payment from it can be passed to
        /// AdjustPayment, DeletePayment or the pre-auth methods.
        /// </summary>
        public IList<Payment> GetPayments()
        {
            return GetFromServer<IList<Payment>>("/GetPayments", null);
        }

        /// <summary>
        /// The id is a long, unlike FindEntry's int. It is sent as text through the
        /// NameValueCollection overload, with null as the second argument.
        /// </summary>
        public Payment FindPayment(long paymentId)
        {
            var ps = new NameValueCollection();
            ps.Add("paymentId", paymentId.ToString());
            return GetFromServer<Payment>("/FindPayment", ps, null);
        }

        /// <summary>
        /// A promotion carries an ident string as well as an amount. This form returns only the
        /// result; a later overload also returns the new promotion id from 'promoId'.
        /// </summary>
        public ZallenixResult ApplyPromotion(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries)
        {
            try
            {
                var jo = new JObject();
                jo["promo"] = JToken.FromObject(promo);
                jo["manager"] = JToken.FromObject(manager);
                jo["amount"] = amount;
                jo["ident"] = ident;
                jo["entries"] = JToken.FromObject(entries);
                return PostToServerZallenixResult("/ApplyPromotion", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The discounted entry is sent separately under 'discount', apart from the qualifying list
        /// under 'entries'. The two roles are kept distinct in the body.
        /// </summary>
        public ZallenixResult ApplyBOGOPromotion(PromoType promo, Employee manager, double amount, string ident, Entry discount, IList<Entry> entries)
        {
            try
            {
                var jo = new JObject();
                jo["promo"] = JToken.FromObject(promo);
                jo["manager"] = JToken.FromObject(manager);
                jo["amount"] = amount;
                jo["ident"] = ident;
                jo["discount"] = JToken.FromObject(discount);
                jo["entries"] = JToken.FromObject(entries);
                return PostToServerZallenixResult("/ApplyBOGOPromotion", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Each of the ten lists is sent under its own numbered key, entries0 to entries9. The
        /// server receives ten separate arrays and can tell which group an entry came from; the
        /// position of each argument decides its key.
        /// </summary>
        public ZallenixResult ApplyPromotionCombos(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries0, IList<Entry> entries1, IList<Entry> entries2, IList<Entry> entries3, IList<Entry> entries4, IList<Entry> entries5, IList<Entry> entries6, IList<Entry> entries7, IList<Entry> entries8, IList<Entry> entries9)
        {
            try
            {
                var jo = new JObject();
                jo["promo"] = JToken.FromObject(promo);
                jo["manager"] = JToken.FromObject(manager);
                jo["amount"] = amount;
                jo["ident"] = ident;
                jo["entries0"] = JToken.FromObject(entries0);
                jo["entries1"] = JToken.FromObject(entries1);
                jo["entries2"] = JToken.FromObject(entries2);
                jo["entries3"] = JToken.FromObject(entries3);
                jo["entries4"] = JToken.FromObject(entries4);
                jo["entries5"] = JToken.FromObject(entries5);
                jo["entries6"] = JToken.FromObject(entries6);
                jo["entries7"] = JToken.FromObject(entries7);
                jo["entries8"] = JToken.FromObject(entries8);
                jo["entries9"] = JToken.FromObject(entries9);
                return PostToServerZallenixResult("/ApplyPromotionCombos", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Takes a CheckPromotion, as returned by GetPromotions, with the approving manager sent in
        /// full.
        /// </summary>
        public ZallenixResult DeletePromotion(CheckPromotion promo, Employee manager)
        {
            try
            {
                var jo = new JObject();
                jo["promo"] = JToken.FromObject(promo);
                jo["manager"] = JToken.FromObject(manager);
                return PostToServerZallenixResult("/DeletePromotion", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Null is the second argument, as with the other list getters.
        /// </summary>
        public IList<CheckPromotion> GetPromotions()
        {
            return GetFromServer<IList<CheckPromotion>>("/GetPromotions", null);
        }

        /// <summary>
        /// All three outs start at 0, so they stay 0 whenever the result code is non-zero or an
        /// exception is caught.
        /// </summary>
        public ZallenixResult GetCheckTotals(out double tax, out double subtotal, out double total)
        {
            tax = 0;
            subtotal = 0;
            total = 0;
            try
            {
                // Posts with no body and gets the whole response as a JObject, because this call
                // needs three values plus the result, not one named field.
                var jo = PostToServer<JObject>("/GetCheckTotals");
                // The result is read from the 'AtgResult' key. If that key is absent, the indexer
                // yields null, the ToObject call throws, and the catch turns that into the
                // returned result.
                ZallenixResult ar = jo["AtgResult"].ToObject<ZallenixResult>();
                // Code 0 is treated as success. The three totals are read only then, so for
                // example a response with code 5 leaves tax, subtotal and total at 0.
                if (ar.Code == 0L)
                {
                    // The fields are read in order: tax, subtotal, total. If a later read throws,
                    // the earlier outs keep the values already written, while the returned result
                    // carries the exception.
                    tax = jo["tax"].Value<double>();
                    subtotal = jo["subtotal"].Value<double>();
                    total = jo["total"].Value<double>();
                }
                return ar;
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// There is no body (null is passed), and the balance comes from the response field
        /// 'balance'. It stays 0 if an exception is caught first.
        /// </summary>
        public ZallenixResult GetCheckBalance(out double balance)
        {
            balance = 0;
            try
            {
                return this.PostToServerZallenixResultOut<double>("/GetCheckBalance", null, "balance", out balance);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// result starts at -1 and is filled from the response field 'result'. This method does not
        /// interpret the value.
        /// </summary>
        public ZallenixResult CheckCategoryRequirements(out int result)
        {
            result = -1;
            try
            {
                return this.PostToServerZallenixResultOut<int>("/CheckCategoryRequirements", null, "result", out result);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Full tender form. Card number, expiry, track and authorization strings are all forwarded
        /// unchanged. This call, like the other card, track, debit and gift-card payments, passes
        /// an extra true to PostToServerZallenixResultOut, which the cash, saved-card, Ex and
        /// pre-auth calls do not.
        /// </summary>
        public ZallenixResult ApplyPayment(Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["tend"] = JToken.FromObject(tend);
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["trackInfo"] = trackInfo;
                jo["authorizationCode"] = authorizationCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentTender", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager variant. It puts an int 'managerId' first and adds 'Manager' to the path. For
        /// example, managerId 12 sends "managerId":12 to '/ApplyPaymentTenderManager'.
        /// </summary>
        public ZallenixResult ApplyPayment(int managerId, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["tend"] = JToken.FromObject(tend);
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["trackInfo"] = trackInfo;
                jo["authorizationCode"] = authorizationCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentTenderManager", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Card-number form without tender or track data, posted to '/ApplyPayment'. The resulting
        /// Payment is read from the 'payment' field and stays null if an exception is caught.
        /// </summary>
        public ZallenixResult ApplyPayment(double amount, double tip, string cardId, string expirationDate, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                return PostToServerZallenixResultOut<Payment>("/ApplyPayment", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the card-number payment. The body is the same as above plus 'managerId',
        /// and the path is '/ApplyPaymentManager'.
        /// </summary>
        public ZallenixResult ApplyPayment(int managerId, double amount, double tip, string cardId, string expirationDate, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentManager", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Track-data form. Only amount, tip and the raw track string are sent, and the overload is
        /// told apart from the card form by its parameter count.
        /// </summary>
        public ZallenixResult ApplyPayment(double amount, double tip, string trackInfo, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentTrack", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the track payment, posted to '/ApplyPaymentTrackManager'.
        /// </summary>
        public ZallenixResult ApplyPayment(int managerId, double amount, double tip, string trackInfo, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentTrackManager", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Debit adds a pinBlock string next to the track data. Both are sent as given, with no
        /// processing here.
        /// </summary>
        public ZallenixResult ApplyDebitPayment(double amount, double tip, string trackInfo, string pinBlock, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                jo["pinBlock"] = pinBlock;
                return PostToServerZallenixResultOut<Payment>("/ApplyDebitPayment", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the debit payment. managerId leads the body, and the path is
        /// '/ApplyDebitPaymentManager'.
        /// </summary>
        public ZallenixResult ApplyDebitPayment(int managerId, double amount, double tip, string trackInfo, string pinBlock, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                jo["pinBlock"] = pinBlock;
                return PostToServerZallenixResultOut<Payment>("/ApplyDebitPaymentManager", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Gift card by track data, posted to '/ApplyGiftCardPaymentTrack'. The card-number
        /// overload further down posts to '/ApplyGiftCardPayment'.
        /// </summary>
        public ZallenixResult ApplyGiftCardPayment(double amount, double tip, string trackInfo, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                return PostToServerZallenixResultOut<Payment>("/ApplyGiftCardPaymentTrack", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the gift-card track payment.
        /// </summary>
        public ZallenixResult ApplyGiftCardPayment(int managerId, double amount, double tip, string trackInfo, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                return PostToServerZallenixResultOut<Payment>("/ApplyGiftCardPaymentTrackManager", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Gift card by card number and expiry. The parameter list matches the plain card-number
        /// ApplyPayment, but the method name and path differ.
        /// </summary>
        public ZallenixResult ApplyGiftCardPayment(double amount, double tip, string cardId, string expirationDate, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                return PostToServerZallenixResultOut<Payment>("/ApplyGiftCardPayment", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the gift-card card-number payment.
        /// </summary>
        public ZallenixResult ApplyGiftCardPayment(int managerId, double amount, double tip, string cardId, string expirationDate, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                return PostToServerZallenixResultOut<Payment>("/ApplyGiftCardPaymentManager", jo, true, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Cash needs only an amount. Unlike the card payments, this call passes no extra true
        /// argument to the helper.
        /// </summary>
        public ZallenixResult ApplyCashPayment(double amount, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                return PostToServerZallenixResultOut<Payment>("/ApplyCashPayment", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the cash payment, posted to '/ApplyCashPaymentManager'.
        /// </summary>
        public ZallenixResult ApplyCashPayment(int managerId, double amount, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                return PostToServerZallenixResultOut<Payment>("/ApplyCashPaymentManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Passes null instead of an empty JObject, because the exact-amount cash payment has no
        /// parameters. The server determines the amount.
        /// </summary>
        public ZallenixResult ApplyCashPaymentExact(out Payment payment)
        {
            payment = null;
            try
            {
                return PostToServerZallenixResultOut<Payment>("/ApplyCashPaymentExact", null, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The manager exact form still needs a body, solely to carry 'managerId'.
        /// </summary>
        public ZallenixResult ApplyCashPaymentExact(int managerId, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                return PostToServerZallenixResultOut<Payment>("/ApplyCashPaymentExactManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Same shape as ApplyCashPaymentExact, with null as the body, but posted to
        /// '/ApplyCashPaymentNext'.
        /// </summary>
        public ZallenixResult ApplyCashPaymentNext(out Payment payment)
        {
            payment = null;
            try
            {
                return PostToServerZallenixResultOut<Payment>("/ApplyCashPaymentNext", null, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the next-amount cash payment, with a body holding only 'managerId'.
        /// </summary>
        public ZallenixResult ApplyCashPaymentNext(int managerId, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                return PostToServerZallenixResultOut<Payment>("/ApplyCashPaymentNextManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Saved-card payment with a tender. No card data is sent, only the tender, amount and tip.
        /// </summary>
        public ZallenixResult ApplyPaymentSavedCard(Tender tend, double amount, double tip, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["tend"] = JToken.FromObject(tend);
                jo["amount"] = amount;
                jo["tip"] = tip;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentSavedCardTender", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the saved-card payment with a tender.
        /// </summary>
        public ZallenixResult ApplyPaymentSavedCard(int managerId, Tender tend, double amount, double tip, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["tend"] = JToken.FromObject(tend);
                jo["amount"] = amount;
                jo["tip"] = tip;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentSavedCardTenderManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Saved-card payment without a tender: only amount and tip reach '/ApplyPaymentSavedCard'.
        /// </summary>
        public ZallenixResult ApplyPaymentSavedCard(double amount, double tip, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentSavedCard", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the tender-less saved-card payment.
        /// </summary>
        public ZallenixResult ApplyPaymentSavedCard(int managerId, double amount, double tip, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentSavedCardManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The existing Payment is sent in full, along with the amount and tip values. The returned
        /// result is the only feedback, and the local Payment object is not changed here.
        /// </summary>
        public ZallenixResult AdjustPayment(Payment payment, double amount, double tip)
        {
            try
            {
                var jo = new JObject();
                jo["payment"] = JToken.FromObject(payment);
                jo["amount"] = amount;
                jo["tip"] = tip;
                return PostToServerZallenixResult("/AdjustPayment", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the adjustment. managerId is an int, as in the other payment manager
        /// variants.
        /// </summary>
        public ZallenixResult AdjustPayment(int managerId, Payment payment, double amount, double tip)
        {
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["payment"] = JToken.FromObject(payment);
                jo["amount"] = amount;
                jo["tip"] = tip;
                return PostToServerZallenixResult("/AdjustPaymentManager", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The payment to remove is sent as JSON under 'payment'. Completion events are not raised
        /// from this class.
        /// </summary>
        public ZallenixResult DeletePayment(Payment payment)
        {
            try
            {
                var jo = new JObject();
                jo["payment"] = JToken.FromObject(payment);
                return PostToServerZallenixResult("/DeletePayment", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the delete, posted to '/DeletePaymentManager'.
        /// </summary>
        public ZallenixResult DeletePayment(int managerId, Payment payment)
        {
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["payment"] = JToken.FromObject(payment);
                return PostToServerZallenixResult("/DeletePaymentManager", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Ex variants send everything the matching ApplyPayment sends plus 'zipCode'. They do not
        /// pass the extra true argument that ApplyPayment passes to the helper.
        /// </summary>
        public ZallenixResult ApplyPaymentEx(Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, string zipCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["tend"] = JToken.FromObject(tend);
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["trackInfo"] = trackInfo;
                jo["authorizationCode"] = authorizationCode;
                jo["zipCode"] = zipCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentExTender", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the tender-based Ex payment, with eight data keys plus 'managerId'.
        /// </summary>
        public ZallenixResult ApplyPaymentEx(int managerId, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, string zipCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["tend"] = JToken.FromObject(tend);
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["trackInfo"] = trackInfo;
                jo["authorizationCode"] = authorizationCode;
                jo["zipCode"] = zipCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentExTenderManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Card-number Ex form: amount, tip, card number, expiry and postal code, posted to
        /// '/ApplyPaymentEx'.
        /// </summary>
        public ZallenixResult ApplyPaymentEx(double amount, double tip, string cardId, string expirationDate, string zipCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["zipCode"] = zipCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentEx", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the card-number Ex payment.
        /// </summary>
        public ZallenixResult ApplyPaymentEx(int managerId, double amount, double tip, string cardId, string expirationDate, string zipCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["zipCode"] = zipCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentExManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Track-data Ex form, posted to '/ApplyPaymentExTrack'.
        /// </summary>
        public ZallenixResult ApplyPaymentEx(double amount, double tip, string trackInfo, string zipCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                jo["zipCode"] = zipCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentExTrack", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Manager form of the track-data Ex payment.
        /// </summary>
        public ZallenixResult ApplyPaymentEx(int managerId, double amount, double tip, string trackInfo, string zipCode, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerId;
                jo["amount"] = amount;
                jo["tip"] = tip;
                jo["trackInfo"] = trackInfo;
                jo["zipCode"] = zipCode;
                return PostToServerZallenixResultOut<Payment>("/ApplyPaymentExTrackManager", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The split count is sent as a plain int; 3 becomes "numberOfSplits":3. Any limits on the
        /// value are left to the server.
        /// </summary>
        public ZallenixResult SplitPayment(int numberOfSplits)
        {
            try
            {
                var jo = new JObject();
                jo["numberOfSplits"] = numberOfSplits;
                return PostToServerZallenixResult("/SplitPayment", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Reads the current split count back from the response field 'numberOfSplits'. It stays -1
        /// if an exception is caught first.
        /// </summary>
        public ZallenixResult GetNumberOfSplitPayments(out int numberOfSplits)
        {
            numberOfSplits = -1;
            try
            {
                return this.PostToServerZallenixResultOut<int>("/GetNumberOfSplitPayments", null, "numberOfSplits", out numberOfSplits);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Selects a guest by number for the equal-pay split. The balances for all guests come back
        /// from GetEqualPayGuestBalances.
        /// </summary>
        public ZallenixResult SetEqualPayGuest(int guestNumber)
        {
            try
            {
                var jo = new JObject();
                jo["guestNumber"] = guestNumber;
                return PostToServerZallenixResult("/SetEqualPayGuest", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// balances starts null and is filled from the response field 'balances' as an
        /// IList&lt;double&gt;, one value per entry the server returns.
        /// </summary>
        public ZallenixResult GetEqualPayGuestBalances(out IList<double> balances)
        {
            balances = null;
            try
            {
                return this.PostToServerZallenixResultOut<IList<double>>("/GetEqualPayGuestBalances", null, "balances", out balances);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Moves entries to another check by sending only entry ids and the other check's UUID.
        /// Both overloads post to the same '/MoveEntries' path with the same body shape.
        /// </summary>
        public ZallenixResult MoveEntries(Employee manager, ICheckOps toCheck, IList<Entry> entries)
        {
            try
            {
                // Reduces each Entry to its Id. For example, entries with ids 5 and 9 become
                // "entries":[5,9]. A null list or element throws inside the try and comes back as
                // the result.
                var intList = new List<int>();
                foreach (var entry in entries)
                {
                    intList.Add(entry.Id);
                }
                var jo = new JObject();
                jo["manager"] = JToken.FromObject(manager);
                // The target check is named by its UUID, not serialized. The cast is needed
                // because UUID is implemented explicitly on IOpsBase. If toCheck is not an
                // IOpsBase, the cast throws and the catch below returns that as a ZallenixResult.
                jo["toCheck"] = toCheck.UUID;
                jo["entries"] = JToken.FromObject(intList);
                return PostToServerZallenixResult("/MoveEntries", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Id-based form. The caller's ids are sent as given, so this body matches the one the
        /// Entry overload builds from the same ids.
        /// </summary>
        public ZallenixResult MoveEntries(Employee manager, ICheckOps toCheck, IList<int> entryIds)
        {
            try
            {
                var jo = new JObject();
                jo["manager"] = JToken.FromObject(manager);
                jo["toCheck"] = toCheck.UUID;
                jo["entries"] = JToken.FromObject(entryIds);
                return PostToServerZallenixResult("/MoveEntries", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Body-less post. The method returns whatever result the server gives.
        /// </summary>
        public ZallenixResult RefreshCheckDisplay()
        {
            try
            {
                return PostToServerZallenixResult("/RefreshCheckDisplay");
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Closing uses no parameters. Afterwards, the Closed and CloseTime getters read the
        /// server's current values on their next access.
        /// </summary>
        public ZallenixResult CloseCheck()
        {
            try
            {
                return PostToServerZallenixResult("/CloseCheck");
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Reopens on behalf of the given employee id, with no manager credential. The two
        /// overloads below add a password or a card string.
        /// </summary>
        public ZallenixResult ReopenCheck(int employeeId)
        {
            try
            {
                var jo = new JObject();
                jo["employeeId"] = employeeId;
                return PostToServerZallenixResult("/ReopenCheck", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The manager password string is placed in the JSON body as given, with no transformation
        /// here.
        /// </summary>
        public ZallenixResult ReopenCheckMgrPassword(int employeeId, string managerPassword)
        {
            try
            {
                var jo = new JObject();
                jo["employeeId"] = employeeId;
                jo["managerPassword"] = managerPassword;
                return PostToServerZallenixResult("/ReopenCheckMgrPassword", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Same as the password form, but the credential string is sent under 'managerMagCard'.
        /// </summary>
        public ZallenixResult ReopenCheckMgrMagcard(int employeeId, string managerMagCard)
        {
            try
            {
                var jo = new JObject();
                jo["employeeId"] = employeeId;
                jo["managerMagCard"] = managerMagCard;
                return PostToServerZallenixResult("/ReopenCheckMgrMagcard", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The key names keep the parameter casing exactly, so 'PostType', 'PaymentId',
        /// 'AccountID', 'Tip' and so on sit next to a lower-case 'amount'. JObject keys are
        /// case-sensitive, so any rename changes the wire format.
        /// </summary>
        public ZallenixResult PMSPostTxn(Tender tender, int PostType, int PaymentId, string AccountID, string Selection, int SelectionNum, double amount, double Tip, out string xmlResponse)
        {
            xmlResponse = null;
            try
            {
                var jo = new JObject();
                jo["tender"] = JToken.FromObject(tender);
                jo["PostType"] = PostType;
                jo["PaymentId"] = PaymentId;
                jo["AccountID"] = AccountID;
                jo["Selection"] = Selection;
                jo["SelectionNum"] = SelectionNum;
                jo["amount"] = amount;
                jo["Tip"] = Tip;
                return PostToServerZallenixResultOut<string>("/PMSPostTxn", jo, "xmlResponse", out xmlResponse);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Sends the account id and amount and reads the response text from 'xmlResponse'. It stays
        /// null if an exception is caught.
        /// </summary>
        public ZallenixResult PMSPreauth(string AccountID, double amount, out string xmlResponse)
        {
            xmlResponse = null;
            try
            {
                var jo = new JObject();
                jo["AccountID"] = AccountID;
                jo["amount"] = amount;
                return PostToServerZallenixResultOut<string>("/PMSPreauth", jo, "xmlResponse", out xmlResponse);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Body-less print request. The overload below names a specific printer.
        /// </summary>
        public ZallenixResult PrintCheck()
        {
            try
            {
                return PostToServerZallenixResult("/PrintCheck");
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The Printer object is sent in full under 'printer' and posted to '/PrintCheckPrinter'.
        /// </summary>
        public ZallenixResult PrintCheck(Printer printer)
        {
            try
            {
                var jo = new JObject();
                jo["printer"] = JToken.FromObject(printer);
                return PostToServerZallenixResult("/PrintCheckPrinter", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Instead of printing, this reads the printable form back as a string from the response
        /// field 'xmlValue'.
        /// </summary>
        public ZallenixResult GetPrintCheck(out string xmlValue)
        {
            xmlValue = null;
            try
            {
                return this.PostToServerZallenixResultOut<string>("/GetPrintCheck", null, "xmlValue", out xmlValue);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The tax id and the flag travel together, so one request both sets or clears the
        /// exemption and records the id. The TaxExempt and TaxNumber getters read the results
        /// later.
        /// </summary>
        public ZallenixResult SetTaxExempt(string taxId, bool exempt)
        {
            try
            {
                var jo = new JObject();
                jo["taxId"] = taxId;
                jo["exempt"] = JToken.FromObject(exempt);
                return PostToServerZallenixResult("/SetTaxExempt", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The card data string and the isSwipe flag are sent together so the server can tell how
        /// the data was captured. The new id comes back in 'giftCardId', starting at -1.
        /// </summary>
        public ZallenixResult SaleGiftCard(int itemId, string giftCardData, bool isSwipe, double amount, out int giftCardId)
        {
            giftCardId = -1;
            try
            {
                var jo = new JObject();
                jo["itemId"] = itemId;
                jo["giftCardData"] = giftCardData;
                jo["isSwipe"] = isSwipe;
                jo["amount"] = amount;
                return PostToServerZallenixResultOut<int>("/SaleGiftCard", jo, "giftCardId", out giftCardId);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Voids by entry id (an int), not by Entry object.
        /// </summary>
        public ZallenixResult VoidGiftCard(int entryId)
        {
            try
            {
                var jo = new JObject();
                jo["entryId"] = entryId;
                return PostToServerZallenixResult("/VoidGiftCard", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The percentage is sent unchanged as a double, with no scaling here: 18 stays 18 and 0.18
        /// stays 0.18.
        /// </summary>
        public ZallenixResult AddGratuity(double gratuityPercent)
        {
            try
            {
                var jo = new JObject();
                jo["gratuityPercent"] = gratuityPercent;
                return PostToServerZallenixResult("/AddGratuity", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Body-less removal of the gratuity. The Gratuity getter reports the resulting state on
        /// its next read.
        /// </summary>
        public ZallenixResult DeleteGratuity()
        {
            try
            {
                return PostToServerZallenixResult("/DeleteGratuity");
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The member id, track info and three manager override ids are all sent in one body. Each
        /// override id is an int, sent as given.
        /// </summary>
        public ZallenixResult AssignEFreqMember(string eFreqMemberId, string eFreqTrackInfo, int mgrIdOverrideMaxChecks, int mgrIdOverrideMagCardOnly, int mgrIdOverrideSeriesUse)
        {
            try
            {
                var jo = new JObject();
                jo["eFreqMemberId"] = eFreqMemberId;
                jo["eFreqTrackInfo"] = eFreqTrackInfo;
                jo["mgrIdOverrideMaxChecks"] = mgrIdOverrideMaxChecks;
                jo["mgrIdOverrideMagCardOnly"] = mgrIdOverrideMagCardOnly;
                jo["mgrIdOverrideSeriesUse"] = mgrIdOverrideSeriesUse;
                return PostToServerZallenixResult("/AssignEFreqMember", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }

        }

        /// <summary>
        /// status starts at -1 and is filled from the response field 'status'. This method does not
        /// interpret the value.
        /// </summary>
        public ZallenixResult GetEFreqStatus(out int status)
        {
            status = -1;
            try
            {
                return this.PostToServerZallenixResultOut<int>("/GetEFreqStatus", null, "status", out status);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Body-less, as are ReassignEFreqMember and DeleteEFreqMember below. Each differs only in
        /// its path.
        /// </summary>
        public ZallenixResult UnassignEFreqMember()
        {
            try
            {
                return PostToServerZallenixResult("/UnassignEFreqMember");
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Body-less post to '/ReassignEFreqMember'.
        /// </summary>
        public ZallenixResult ReassignEFreqMember()
        {
            try
            {
                return PostToServerZallenixResult("/ReassignEFreqMember");
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Body-less post to '/DeleteEFreqMember'.
        /// </summary>
        public ZallenixResult DeleteEFreqMember()
        {
            try
            {
                return PostToServerZallenixResult("/DeleteEFreqMember");
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Attaches the message text to the given entry. The overload below also returns the id of
        /// the entry the message creates.
        /// </summary>
        public ZallenixResult ApplySpecialMessage(Entry entry, string message)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["message"] = message;
                return PostToServerZallenixResult("/ApplySpecialMessage", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Posts to '/ApplySpecialMessageReturning' and reads 'entryIdOfSpecialMessage'. The value
        /// stays -1 if an exception is caught.
        /// </summary>
        public ZallenixResult ApplySpecialMessage(Entry entry, string message, out int entryIdOfSpecialMessage)
        {
            entryIdOfSpecialMessage = -1;
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["message"] = message;
                return PostToServerZallenixResultOut<int>("/ApplySpecialMessageReturning", jo, "entryIdOfSpecialMessage", out entryIdOfSpecialMessage);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Fresh seat list on each call, with null as the second argument.
        /// </summary>
        public IList<Seat> GetCheckSeats()
        {
            return GetFromServer<IList<Seat>>("/GetCheckSeats", null);
        }

        /// <summary>
        /// Full pre-authorization. The tender and all card fields, including start date, security
        /// code and AVS string, are sent unchanged to '/PreAuthFull'.
        /// </summary>
        public ZallenixResult PreAuth(Tender tender, double amount, string cardId, string expirationDate, string trackInfo, string startDate, string securityCode, string AVS)
        {
            try
            {
                var jo = new JObject();
                jo["tender"] = JToken.FromObject(tender);
                jo["amount"] = amount;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["trackInfo"] = trackInfo;
                jo["startDate"] = startDate;
                jo["securityCode"] = securityCode;
                jo["AVS"] = AVS;
                return PostToServerZallenixResult("/PreAuthFull", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Same body as above, but posted to '/PreAuthFullReturning', with the Payment read from
        /// 'payment'.
        /// </summary>
        public ZallenixResult PreAuth(Tender tender, double amount, string cardId, string expirationDate, string trackInfo, string startDate, string securityCode, string AVS, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["tender"] = JToken.FromObject(tender);
                jo["amount"] = amount;
                jo["cardId"] = cardId;
                jo["expirationDate"] = expirationDate;
                jo["trackInfo"] = trackInfo;
                jo["startDate"] = startDate;
                jo["securityCode"] = securityCode;
                jo["AVS"] = AVS;
                return PostToServerZallenixResultOut<Payment>("/PreAuthFullReturning", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Track-only pre-authorization: just an amount and the raw track string.
        /// </summary>
        public ZallenixResult PreAuth(double amount, string trackInfo)
        {
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["trackInfo"] = trackInfo;
                return PostToServerZallenixResult("/PreAuth", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Track-only pre-authorization that also returns the Payment from the 'payment' field.
        /// </summary>
        public ZallenixResult PreAuth(double amount, string trackInfo, out Payment payment)
        {
            payment = null;
            try
            {
                var jo = new JObject();
                jo["amount"] = amount;
                jo["trackInfo"] = trackInfo;
                return PostToServerZallenixResultOut<Payment>("/PreAuthReturning", jo, "payment", out payment);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The existing pre-auth Payment is sent in full with the amount, as given.
        /// </summary>
        public ZallenixResult IncreasePreAuth(Payment payment, double amount)
        {
            try
            {
                var jo = new JObject();
                jo["payment"] = JToken.FromObject(payment);
                jo["amount"] = amount;
                return PostToServerZallenixResult("/IncreasePreAuth", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Closes a pre-auth with the amount and tip. The Payment object itself is not updated
        /// here.
        /// </summary>
        public ZallenixResult ClosePreAuth(Payment payment, double amount, double tip)
        {
            try
            {
                var jo = new JObject();
                jo["payment"] = JToken.FromObject(payment);
                jo["amount"] = amount;
                jo["tip"] = tip;
                return PostToServerZallenixResult("/ClosePreAuth", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Sends the pre-auth Payment and an amount to '/PrintPreAuth'. This method does not change
        /// the pre-auth.
        /// </summary>
        public ZallenixResult PrintPreAuth(Payment payment, double amount)
        {
            try
            {
                var jo = new JObject();
                jo["payment"] = JToken.FromObject(payment);
                jo["amount"] = amount;
                return PostToServerZallenixResult("/PrintPreAuth", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// A bool getter with false as the second argument, read separately from
        /// IsRoundingAdjustmentDisplayed.
        /// </summary>
        public bool IsRoundingActive
        {
            get { return GetFromServer<bool>("/IsRoundingActive", false); }
        }

        public bool IsRoundingAdjustmentDisplayed
        {
            get { return GetFromServer<bool>("/IsRoundingAdjustmentDisplayed", false); }
        }

        /// <summary>
        /// Works like GetCheckTotals, but the outs are subtotal, tax and roundingAdjustment, read
        /// in that order only when the code is 0, and all left at 0 otherwise.
        /// </summary>
        public ZallenixResult GetCheckRoundedTotals(out double subtotal, out double tax, out double roundingAdjustment)
        {
            subtotal = 0;
            tax = 0;
            roundingAdjustment = 0;
            try
            {
                // The whole response comes back as a JObject so the three fields and 'AtgResult'
                // can be read from one reply.
                var jo = PostToServer<JObject>("/GetCheckRoundedTotals");
                ZallenixResult ar = jo["AtgResult"].ToObject<ZallenixResult>();
                if (ar.Code == 0L)
                {
                    subtotal = jo["subtotal"].Value<double>();
                    tax = jo["tax"].Value<double>();
                    roundingAdjustment = jo["roundingAdjustment"].Value<double>();
                }
                return ar;
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The tender is sent in full, and the balance comes back in 'balance'. It stays 0 if an
        /// exception is caught first.
        /// </summary>
        public ZallenixResult GetCheckBalanceForTender(Tender tender, out double balance)
        {
            balance = 0;
            try
            {
                var jo = new JObject();
                jo["tender"] = JToken.FromObject(tender);
                return this.PostToServerZallenixResultOut<double>("/GetCheckBalanceForTender", jo, "balance", out balance);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Units is a double so fractional quantities fit; for example, 1.25 with isWeight true
        /// sends "units":1.25,"isWeight":true.
        /// </summary>
        public ZallenixResult ApplyItemQuantity(Entry entry, double units, bool isWeight)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["units"] = units;
                jo["isWeight"] = isWeight;
                return PostToServerZallenixResult("/ApplyItemQuantity", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// action is an int code sent unchanged. This method gives it no meaning.
        /// </summary>
        public ZallenixResult ChangeSize(Entry entry, int action)
        {
            try
            {
                var jo = new JObject();
                jo["entry"] = JToken.FromObject(entry);
                jo["action"] = action;
                return PostToServerZallenixResult("/ChangeSize", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// The package promo id and guest count are sent as given.
        /// </summary>
        public ZallenixResult ApplyPackagePromo(int packagePromoId, int guestCount)
        {
            try
            {
                var jo = new JObject();
                jo["packagePromoId"] = packagePromoId;
                jo["guestCount"] = guestCount;
                return PostToServerZallenixResult("/ApplyPackagePromo", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Removal needs a manager id and a reason code id, both plain ints.
        /// </summary>
        public ZallenixResult DeletePackagePromo(int packagePromoId, int managerId, int reasonCodeId)
        {
            try
            {
                var jo = new JObject();
                jo["packagePromoId"] = packagePromoId;
                jo["managerId"] = managerId;
                jo["reasonCodeId"] = reasonCodeId;
                return PostToServerZallenixResult("/DeletePackagePromo", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        /// <summary>
        /// Each SaveTrans overload chooses its path by value type: Int, Bool, String, Double or
        /// DateTime. This one pairs with the RestoreTrans overload taking out int, which reads from
        /// '/RestoreTransInt'.
        /// </summary>
        public ZallenixResult SaveTrans(string key, int value)
        {
            var jo = new JObject();
            jo["key"] = key;
            jo["value"] = value;
            return PostToServerZallenixResult("/SaveTransInt", jo);
        }

        /// <summary>
        /// Bool form, posted to '/SaveTransBool' and read back through '/RestoreTransBool'.
        /// </summary>
        public ZallenixResult SaveTrans(string key, bool value)
        {
            var jo = new JObject();
            jo["key"] = key;
            jo["value"] = value;
            return PostToServerZallenixResult("/SaveTransBool", jo);
        }

        /// <summary>
        /// String form, posted to '/SaveTransString'. Longer text has its own pair, SaveLongString
        /// and RestoreLongString, keyed by keyBase.
        /// </summary>
        public ZallenixResult SaveTrans(string key, string value)
        {
            var jo = new JObject();
            jo["key"] = key;
            jo["value"] = value;
            return PostToServerZallenixResult("/SaveTransString", jo);
        }

        /// <summary>
        /// Double form. The value is placed in JSON as a number.
        /// </summary>
        public ZallenixResult SaveTrans(string key, double value)
        {
            var jo = new JObject();
            jo["key"] = key;
            jo["value"] = value;
            return PostToServerZallenixResult("/SaveTransDouble", jo);
        }

        /// <summary>
        /// The nullable DateTime is placed straight into the body through JToken's implicit
        /// conversion. It is read back through '/RestoreTransDateTime'.
        /// </summary>
        public ZallenixResult SaveTrans(string key, DateTime? value)
        {
            var jo = new JObject();
            jo["key"] = key;
            jo["value"] = value;
            return PostToServerZallenixResult("/SaveTransDateTime", jo);
        }

        /// <summary>
        /// Uses 'keyBase' instead of 'key'. It pairs with RestoreLongString, which sends the same
        /// keyBase.
        /// </summary>
        public ZallenixResult SaveLongString(string keyBase, string value)
        {
            var jo = new JObject();
            jo["keyBase"] = keyBase;
            jo["value"] = value;
            return PostToServerZallenixResult("/SaveLongString", jo);
        }

        /// <summary>
        /// Saves many items in one request. The array is turned into JSON with
        /// AtgRestServer.JsonSerializerNoPreserveRef, while RestoreTransItems sends items with the
        /// default settings.
        /// </summary>
        public ZallenixResult SaveTransItems(TransDataItem[] items)
        {
            var jo = new JObject();
            jo["items"] = JToken.FromObject(items, SyveTix.REST.AtgRestServer.JsonSerializerNoPreserveRef);
            return PostToServerZallenixResult("/SaveTransItems", jo);
        }

        /// <summary>
        /// value starts at -1 and is then filled from the response field 'value'. Every
        /// RestoreTrans overload reads that same field name.
        /// </summary>
        public ZallenixResult RestoreTrans(string key, out int value)
        {
            value = -1;
            var jo = new JObject();
            jo["key"] = key;
            return PostToServerZallenixResultOut<int>("/RestoreTransInt", jo, "value", out value);
        }

        /// <summary>
        /// Bool form: value starts false and is read from '/RestoreTransBool'.
        /// </summary>
        public ZallenixResult RestoreTrans(string key, out bool value)
        {
            value = false;
            var jo = new JObject();
            jo["key"] = key;
            return PostToServerZallenixResultOut<bool>("/RestoreTransBool", jo, "value", out value);
        }

        /// <summary>
        /// String form: value starts null.
        /// </summary>
        public ZallenixResult RestoreTrans(string key, out string value)
        {
            value = null;
            var jo = new JObject();
            jo["key"] = key;
            return PostToServerZallenixResultOut<string>("/RestoreTransString", jo, "value", out value);
        }

        /// <summary>
        /// Double form: value starts 0.
        /// </summary>
        public ZallenixResult RestoreTrans(string key, out double value)
        {
            value = 0;
            var jo = new JObject();
            jo["key"] = key;
            return PostToServerZallenixResultOut<double>("/RestoreTransDouble", jo, "value", out value);
        }

        /// <summary>
        /// Nullable DateTime form: value starts null and is read into DateTime?.
        /// </summary>
        public ZallenixResult RestoreTrans(string key, out DateTime? value)
        {
            value = null;
            var jo = new JObject();
            jo["key"] = key;
            return PostToServerZallenixResultOut<DateTime?>("/RestoreTransDateTime", jo, "value", out value);
        }

        /// <summary>
        /// Reads the long string saved by SaveLongString under the same keyBase.
        /// </summary>
        public ZallenixResult RestoreLongString(string keyBase, out string value)
        {
            value = null;
            var jo = new JObject();
            jo["keyBase"] = keyBase;
            return PostToServerZallenixResultOut<string>("/RestoreLongString", jo, "value", out value);
        }

        /// <summary>
        /// Sends the current items and reads a restored array from the response field 'items' into
        /// a local first. That way the caller's array is replaced only when something came back.
        /// </summary>
        public ZallenixResult RestoreTransItems(ref TransDataItem[] items)
        {
            var jo = new JObject();
            jo["items"] = JToken.FromObject(items);
            TransDataItem[] restored;
            var result = PostToServerZallenixResultOut<TransDataItem[]>("/RestoreTransItems", jo, "items", out restored);
            // A null restored array leaves the caller's items untouched, so the caller still holds
            // the array it passed in.
            if (restored != null)
            {
                items = restored;
            }
            return result;
        }

        /// <summary>
        /// Returning form of ApplyComp. It has the same body, posted to '/ApplyCompReturning', and
        /// reads 'compId'. compId starts at 0, not the -1 used by most int outs in this class, and
        /// there is no try here.
        /// </summary>
        public ZallenixResult ApplyComp(CompType comp, Employee manager, double amount, string unit, string name, IList<Entry> entries, out int compId)
        {
            compId = 0;
            var jo = new JObject();
            jo["comp"] = JToken.FromObject(comp);
            jo["manager"] = JToken.FromObject(manager);
            jo["amount"] = amount;
            jo["unit"] = unit;
            jo["name"] = name;
            jo["entries"] = JToken.FromObject(entries);
            return PostToServerZallenixResultOut<int>("/ApplyCompReturning", jo, "compId", out compId);
        }

        /// <summary>
        /// Returning form of ApplyPromotion, posted to '/ApplyPromotionReturning'. promoId starts
        /// at 0 and is filled from the 'promoId' field.
        /// </summary>
        public ZallenixResult ApplyPromotion(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries, out int promoId)
        {
            promoId = 0;
            var jo = new JObject();
            jo["promo"] = JToken.FromObject(promo);
            jo["manager"] = JToken.FromObject(manager);
            jo["amount"] = amount;
            jo["ident"] = ident;
            jo["entries"] = JToken.FromObject(entries);
            return PostToServerZallenixResultOut<int>("/ApplyPromotionReturning", jo, "promoId", out promoId);
        }

        #endregion

        /// <summary>
        /// This has to be implemented because its defined on multiple interfaces this class derives from
        /// </summary>
        string IOpsBase.UUID
        {
            // Forwards to the base class UUID, so the IOpsBase view and the base return the same
            // identifier. MoveEntries reads this value to name the target check.
            get { return base.UUID; }
        }
    }
}
