/*
 * Adds a PayPal tab payment to a point-of-sale terminal through the host's activity-interception
 * COM interfaces. Custom handles the PAYPALTENDER button. It checks readiness, tender settings,
 * the remote server link and the check balance, then opens a tab-picking form whose tab list is
 * filled by a shared two-thread pool. When the form reports success, CreateInvoice turns either
 * the whole check (entries, earlier authorized payments, tax and a balancing line) or a chosen
 * partial amount into invoice items, and CreateAndPayInvoice has the remote server price them on a
 * worker thread before the payment is applied to the check. LogIn, LogOut and EndOfDay forward to
 * the server only while it is online, and most other host callbacks are empty.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;

using INTERCEPTACTIVITYLib;
using Microsoft.Win32;

using TelteBex;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using SybeDorPayPalServer;
using Item = SybeDorPayPalServer.Item;
using MireVik.Forms;
using Amib.Threading;
using Amib.Threading.Internal;

namespace MireVik
{
    /// <summary>
    /// Fixed COM class identifier used when the assembly is registered; changing it registers the
    /// class under a different identity.
    /// </summary>
    [
    Guid("0194FD27-F712-4D0D-9138-4072EF519053")
    ]
    
    public class MireVik : INTERCEPTACTIVITYLib.IInterceptAlohaActivity17, INTERCEPTACTIVITYLib.IActivityLicense
    {

	    /// <summary>
	    /// Log sink shared by every method, including the closures that run on the payment worker
	    /// thread and on the pool threads.
	    /// </summary>
	    private ILogWriter debout;
	    /// <summary>
	    /// Remoting link to the PayPal server object; monitoring starts in the constructor, and
	    /// LogIn, LogOut, Custom, EndOfDay and the payment worker test Online before relying on
	    /// Remote.
	    /// </summary>
	    private RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer> connection;
	    /// <summary>
	    /// Host data access: terminal and check operations, tender lookup, the current check id and
	    /// the IsReady flag.
	    /// </summary>
	    private IAlohaEntities entities;
	    /// <summary>
	    /// Terminal number from settings; it selects this terminal's check operations and
	    /// identifies the terminal to the server at login and logout.
	    /// </summary>
	    private int LocalTermId;
        /// <summary>
        /// Read once in the constructor; used for the lazy tender lookup and quoted in the rounding
        /// warning shown by Custom.
        /// </summary>
        private int payPalTenderId;
        /// <summary>
        /// Static, so one pool is shared by every instance in the process; it only runs the
        /// tab-list fetches queued from Custom.
        /// </summary>
        private static SmartThreadPool pool;

         /// <summary>
         /// Public parameterless constructor that COM creation needs; chains to the logger overload
         /// with a log writer named for the PayPal client.
         /// </summary>
         public MireVik() : this(DeboutWriter.ProvideLogWriter("PayPalClient", "DEBOUT.PayPalClient")) {}

        /// <summary>
        /// Supplies the default dependencies: a remoting connection to the named endpoint on port
        /// 8899, host entities from the factory, and the terminal number and settings from the
        /// shared settings instance.
        /// </summary>
        public MireVik(ILogWriter d) : this(d, 
            new RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer>("ZallenixPayPal.rem", 8899, d),
            AlohaEntitiesFactory.GetAlohaEntities(), 
            AtgSettings.Instance.TermNum,
            AtgSettings.Instance) { }

        /// <summary>
        /// Takes every dependency explicitly, so a different connection, entity source or terminal
        /// number can be passed in. The tender id is read from the setting keyed "ZallenixPayPal"
        /// while the object is being built, before monitoring starts.
        /// </summary>
        public MireVik(ILogWriter d, RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer> c, IAlohaEntities e, int TermNum, AtgSettings settings)
        {
            connection = c;
	        debout = d;
	        LocalTermId = TermNum;
	        entities = e;
            payPalTenderId = settings.GetSettingByKey("ZallenixPayPal").GetIntValue("PayPalTenderId");
    	
	        debout.Write("...............................");
	        debout.Write("... MireVik Created ...");
	        debout.Write("...............................");

            // Starts monitoring on the connection before any host callback can test Online.
            connection.StartMonitor();

            // Only the first instance creates the pool; later instances reuse it and its two
            // workers.
            if (pool == null)
            {
                // Minimum and maximum are both 2, so at most two tab fetches run at once and
                // further requests wait in the queue.
                pool = new SmartThreadPool(new STPStartInfo { MinWorkerThreads = 2, MaxWorkerThreads = 2 });
            }

        }


        #region IInterceptAlohaActivity17 Members

        /// <summary>
        /// Nothing to set up here; readiness is checked later through entities.IsReady when the
        /// PayPal button is pressed.
        /// </summary>
        public void InitializationComplete()
        {
        }

        /// <summary>
        /// Tells the server that this terminal logged in; the employee id and button name are only
        /// logged. A remote failure is logged and swallowed, so the host's login goes on
        /// regardless.
        /// </summary>
        public void LogIn(int EmployeeId, string ButtonName)
        {
            debout.WriteFunctionStart("LogIn", EmployeeId, ButtonName);
            try
            {
                if (connection.Online == true)
                {
                    connection.Remote.Login(LocalTermId);
                }
            }
            catch (Exception e)
            {
                debout.WriteException("LogIn", e, "LogIn");
            }
            finally
            {
                debout.WriteFunctionEnd("LogIn");
            }
        }

        /// <summary>
        /// Mirror of LogIn: tells the server this terminal logged out, and only while it is online;
        /// errors are logged and swallowed.
        /// </summary>
        public void LogOut(int EmployeeId, string ButtonName)
        {
            debout.WriteFunctionStart("LogOut", EmployeeId, ButtonName);
            try
            {
                if (connection.Online == true)
                {
                    connection.Remote.Logout(LocalTermId);
                }
            }
            catch (Exception e)
            {
                debout.WriteException("LogOut", e, "LogOut");
            }
            finally
            {
                debout.WriteFunctionEnd("LogOut");
            }
        }

        /// <summary>
        /// Returns the current check's balance as the PayPal tender sees it, falling back to the
        /// plain check balance when the tender-specific call reports code -1. On an exception the
        /// value is whatever result held when it was thrown, 0 if no balance call had returned yet.
        /// </summary>
        public double GetCurrentCheckTotal()
        {
            debout.WriteFunctionStart("GetCurrentCheckTotal");
            double result = 0;
            try
            {
                ICheckOps check;
                // Finds this terminal's operations and opens the check that is current on it; the
                // check id is 0 if that lookup failed.
                entities.FindTerminalOps(LocalTermId).GetCheckOps(GetCurrentCheckId(), out check);
                // Reading PayPalTender here also loads and caches the tender on first use.
                var balanceResult = check.GetCheckBalanceForTender(PayPalTender, out result);
                // Only -1 triggers the fallback; any other code, including other errors, keeps the
                // tender-specific result as it is.
                if (balanceResult.Code == -1)
                {
                    debout.Write(LogSeverityLevel.Warning, "GetCheckBalanceForTender not supported in current version");
                    
                    // A nonzero code from the fallback is only logged; the balance it returned is
                    // used anyway.
                    balanceResult = check.GetCheckBalance(out result);
                    if (balanceResult.Code != 0)
                    {
                        debout.Write(LogSeverityLevel.Critical, "Got result code {0} from GetCheckBalance.  Balance is {1} greater than zero", balanceResult.Code, (result > 0.00001) ? "" : "not");
                    }
                }

            }
            catch (Exception e)
            {
                debout.WriteException("GetCurrentCheckTotal", e, "GetCurrentCheckTotal");
            }
            return debout.WriteFunctionReturning<double>("GetCurrentCheckTotal", result);
        }

        /// <summary>
        /// Returns the host's current check id, or 0 if the lookup throws; callers pass that value
        /// straight on to GetCheckOps.
        /// </summary>
        private int GetCurrentCheckId()
        {
            debout.WriteFunctionStart("GetCurrentCheckId");
            try
            {
                return debout.WriteFunctionReturning<int>("GetCurrentCheckId", entities.GetCurrentCheckId());
            }
            catch (Exception e)
            {
                debout.WriteException("GetCurrentCheckId", e, "GetCurrentCheckId");
            }
            return debout.WriteFunctionReturning<int>("GetCurrentCheckId", 0);
        }


        /// <summary>
        /// Writes every price-related field of a check entry at log level 3, so the host's figures
        /// can be compared with the invoice lines built from them.
        /// </summary>
        private void LogEntry(string name, AtgConnect.Entry e)
        {
            debout.Write(3, string.Format("In {0}, processing entry with DispName: \"{1}\", Quantity: {2}, Price: {3}, TaxId: {4}, e.Amt: {5}, e.Entry_surcharge: {6}, e.TotalPrice: {7}, e.XPrice: {8}, e.Entry_inc_gst: {9}, e.EntryInclusiveTax: {10}",
                                        name, e.DispName, e.Quantity, e.Price, e.TaxId, e.Amt, e.Entry_surcharge, e.TotalPrice, e.XPrice, e.Entry_inc_gst, e.EntryInclusiveTax));
        }




        /// <summary>
        /// Builds the invoice items for the current check and pays them. With no specifyAmt the
        /// whole check is itemized; with a value, one partial-payment line of that amount is used.
        /// grat is the tip and passes unchanged to pricing and payment. Exceptions are logged and
        /// not rethrown, so the form's success handler never sees a failure.
        /// </summary>
        private void CreateInvoice(double grat, string tabId, double? specifyAmt = null) 
        {

            debout.WriteFunctionStart("CreateInvoice", grat, tabId);
            try
            {
                List<Item> items = null;
                var ckId = GetCurrentCheckId();
    	
	            // get the current order
                ICheckOps check;
                // The check operations are needed both to itemize the check and later to apply the
                // payment, so they are fetched even on the partial-amount path.
                entities.FindTerminalOps( LocalTermId ).GetCheckOps( GetCurrentCheckId(), out check );

	            double total;
	            // specifyAmt is null when the amount chosen on the form matches the balance; see
	            // the SuccessEvent handler in Custom.
	            if ( specifyAmt == null ) {
                    total = BuildInvoiceFromCheck(ref check, out items);
	            } else {
		            total = BuildInvoiceFromAmount( (double)specifyAmt, out items );
	            }

	            // take order money from paypal
	            // check total should be > 0, but conversion to doubles
	            // could do something to it, rounding or something.
	            // also, negatives are in there sometimes.
	            if ( total > 0 ) {
   		            // create the PayPal invoice with those Items
                    CreateAndPayInvoice(grat, tabId, items, check, total);
	            } else {
		            // A zero or negative total shows the same cannot-connect message used for
		            // server failures, and nothing is sent to the server.
		            ShowPayPalDownMessage();
	            }
            }
            catch (Exception e)
            {
                debout.WriteException("CreateInvoice", e, "CreateInvoice");
            }
            finally
            {
                debout.WriteFunctionEnd("CreateInvoice");
            }


        }

        /// <summary>
        /// Runs remote pricing and the payment on a separate thread but blocks until that thread
        /// ends, so the caller still waits for the whole exchange. Any user message is stored by
        /// the worker as a deferred action and shown after Join on the calling thread. If the
        /// server is offline, nothing is sent and no message appears.
        /// </summary>
        private void CreateAndPayInvoice(double grat, string tabId, List<Item> items, ICheckOps check, double total)
        {
            debout.WriteFunctionStart("CreateAndPayInvoice", grat, tabId, items, check, total);
            try
            {
                // create a simple action to represent the work to be done
                Thread thread;
                // Written only by the worker and read only after Join, so the calling thread sees
                // the worker's final value.
                Amib.Threading.Action error = null;

                thread = new Thread
                    (() =>
                    {
                        debout.WriteFunctionStart("CreateInvoiceWorker");
                        try
                        {
                            if (connection.Online == true)
                            {
                                double ppTotal;
                                // The server prices the items together with the tip and returns
                                // its own total plus an item string that is embedded in the card
                                // data below.
                                string paypalItemString = connection.Remote.CreateInvoice(items.ToArray(), grat, out ppTotal);

                                // The server total must equal the local total plus the tip within
                                // 0.001. Example: a total of 23.60 and a tip of 4.00 accept a
                                // server total between 27.599 and 27.601; 27.65 is refused.
                                if (Math.Abs(total + grat - ppTotal) > 0.001)
                                {
                                    debout.Write(LogSeverityLevel.Error, "A problem occurred, trying to pay for total {0} but got total {1} from PayPal.", total, ppTotal);
                                    // On a mismatch no payment is applied; the check stays unpaid
                                    // and the user gets an apology after the worker ends.
                                    error = () =>
                                    {
                                        ShowPayPalMessage("", "We're sorry, we were unable to pay for this check with PayPal.", "", "If the problem persists, please contact Aloha Support.");
                                    };
                                }
                                else
                                {
                                    debout.Write("Gonna try to pay");
                                    // Embeds the server's item string and the tab id, separated by
                                    // a colon, in the card data handed to ApplyPayment.
                                    string cardInfo = string.Format("%A{0}:{1}?;0000000000000000?", paypalItemString, tabId);
                                    Payment newPayment;

                                    debout.Write("Using \"track data\" {0}", cardInfo);

                                    // Applies total as the amount and grat as the tip on the
                                    // PayPal tender; res is used only by the log written when
                                    // PaymentComplete fires.
                                    ZallenixResult res = check.ApplyPayment(PayPalTender, total, grat, "0000000000000000", "", cardInfo, "", out newPayment);
                                    // The handler only logs the result and the payment fields once
                                    // the check raises PaymentComplete; nothing else here reacts
                                    // to that event.
                                    check.PaymentComplete += (args) =>
                                    {
                                        var payment = args.Payment;
                                        debout.Write("Code: {0}, Message: {1}, UserMessage: {2}", res.Code, res.Message, res.UserMessage);
                                        debout.Write("Payment Info: AuthCode {0}, AuthReason {6}, ArReference {1}, Id {2}, HouseId {3}, Nr {4}, ButtonName {5}, Ident {7}, Arpindata {8}, Auth {9}",
                                            payment.AuthCode, payment.ArReference, payment.Id, payment.HouseId, payment.Nr, payment.Name, payment.AuthReason, payment.Ident, payment.Arprintdata, payment.Auth);
                                    };
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure during pricing or payment is logged, and the user is
                            // told the server cannot be reached.
                            debout.WriteException("CreateInvoiceWorker", e, "CreateAndPayInvoice");
                            error = () =>
                            {
                                ShowPayPalDownMessage();
                            };
                        }
                        debout.WriteFunctionEnd("CreateInvoiceWorker");
                    }
                );
                // Start followed at once by Join blocks this thread until the worker finishes, so
                // the method returns only after pricing and payment have been attempted.
                thread.Start();
                thread.Join();

                // The message box opens here on the calling thread, after the worker has finished,
                // never from the worker itself.
                if (error != null) error();
            }
            catch (Exception e)
            {
                debout.WriteException("CreateAndPayInvoice", e, "CreateAndPayInvoice");
            }
            finally
            {
                debout.WriteFunctionEnd("CreateAndPayInvoice");
            }


        }

        /// <summary>
        /// Itemizes a partial amount as a single line with quantity 1 and returns the amount
        /// unchanged as the total, so 10.00 gives one 10.00 line and a total of 10.00. Tax and
        /// earlier payments are not itemized on this path.
        /// </summary>
        private double BuildInvoiceFromAmount(double amt, out List<Item> items)
        {

            debout.WriteFunctionStart("BuildInvoiceFromAmount");
            items = new List<Item>();
            double total = 0;
            try
            {
                items.Add(new Item
                {
                    name = "Partial Payment",
                    unitPrice = amt,
                    quantity = 1,
                });
                total = amt;
            }
            catch (Exception e)
            {
                debout.WriteException("BuildInvoiceFromAmount", e, "BuildInvoiceFromAmount");
            }
            return debout.WriteFunctionReturning<double>("BuildInvoiceFromAmount", total);
        }
        
        /// <summary>
        /// Builds invoice lines from the check in four steps: priced entries, earlier authorized
        /// payments as negative lines, one tax line, and a balancing Surcharge or Discount line so
        /// the total matches the tender balance. Returns 0 if any step throws; items then holds
        /// whatever was added before the failure.
        /// </summary>
        private double BuildInvoiceFromCheck(ref ICheckOps check, out List<Item> items)
        {
            debout.WriteFunctionStart("BuildInvoiceFromCheck");
	        items = new List<Item>();
            double total = 0;
            try
            {
                total = 0;
                foreach (var entry in check.GetEntries())
                {
                        // Entries whose price is within 0.00001 of zero are only logged and left
                        // off the invoice.
                        if ((Math.Abs(entry.Price) > 0.00001))
                        {
                            LogEntry("CreateInvoice", entry);
                            Item item = new Item();
                            item.name = entry.DispName;
                            // Quantity is cast to int, so a fractional quantity is truncated: 1.5
                            // becomes 1, and the line counts one unit price.
                            item.quantity = (int)entry.Quantity;
                            // The entry surcharge is folded into the unit price: price 12.00,
                            // surcharge 0.50 and quantity 2 give a unit price of 12.50 and add
                            // 25.00 to the total.
                            item.unitPrice = entry.Price + entry.Entry_surcharge;
                            total += item.quantity * item.unitPrice;
                            debout.Write("Found tax id: {0}", entry.TaxId);
                            items.Add(item);
                        }
                        else
                        {
                            debout.Write("Ignoring entry {0}", entry.DispName);
                        }
                }

                foreach (var p in check.GetPayments())
                {
                    // Only payments in one of these four authorization states count as already
                    // paid; payments in any other state are ignored.
                    if (p.AuthCode == Payment.AuthType.A_FAUTH_AUTH ||
                        p.AuthCode == Payment.AuthType.A_AUTH ||
                        p.AuthCode == Payment.AuthType.A_VALIDATED ||
                        p.AuthCode == Payment.AuthType.A_RXVPTA)
                    {
                        // Zero payments are skipped; each payment kept becomes a negative line, so
                        // an earlier 10.00 payment adds -10.00 to both the items and the total.
                        if (Math.Abs(p.Amount) > 0.00001)
                        {

                            Item i = new Item();
                            i.name = "Payment";
                            i.quantity = 1;
                            i.unitPrice = -1 * p.Amount;
                            items.Add(i);
                            total += -1 * p.Amount;
                        }
                    }

                }

                // add tax in separately
                Item tax = new Item();
                tax.name = "Tax";
                tax.quantity = 1;
                // Tax is a single line taken from the check's total tax, whatever tax ids the
                // entries carry.
                tax.unitPrice = check.Tax;
                items.Add(tax);
                total += tax.unitPrice;

                // the check total may be greater than the sum of the items because of
                // surcharges, etc.  So, query the check balance
                // and calculate any difference
                var checkTotal = GetCurrentCheckTotal();
                // The balance may exceed the item sum. When it does by more than 0.0001, the
                // difference becomes a Surcharge line. For example, items 30.00, payment -10.00
                // and tax 1.60 give 21.60; with a balance of 23.60, a 2.00 Surcharge is added and
                // the total becomes 23.60. If the balance is lower, a negative Discount line is
                // added and the balance becomes the total.
                if (Math.Abs(checkTotal - total) > 0.0001)
                {
                    Item surcharge = new Item();
                    surcharge.name = (checkTotal - total) > 0 ? "Surcharge" : "Discount";
                    surcharge.quantity = 1;
                    // The line keeps the signed difference, so a balance 1.50 below the sum gives
                    // a Discount line of -1.50.
                    surcharge.unitPrice = (checkTotal - total);
                    items.Add(surcharge);

                    // From here on, total equals the balance from GetCurrentCheckTotal, and
                    // CreateAndPayInvoice later compares it with the server's total.
                    total = checkTotal;
                }
                return debout.WriteFunctionReturning<double>("BuildInvoiceFromCheck", total);
            }
            catch (Exception e)
            {
                debout.WriteException("BuildInvoiceFromCheck", e, "BuildInvoiceFromCheck");
            }
            finally
            {
                debout.WriteFunctionEnd("BuildInvoiceFromCheck");
            }
            // Reached only after an exception; CreateInvoice treats the 0 as a non-positive total
            // and shows the cannot-connect message.
            return debout.WriteFunctionReturning<double>("BuildInvoiceFromCheck", 0);
        }

        /// <summary>
        /// Shows up to five text lines in a message box with fixed colours; missing positions
        /// become empty strings and any arguments past the fifth are ignored.
        /// </summary>
        private void ShowPayPalMessage(params string[] msg)
        {
            debout.WriteFunctionStart("ShowPayPalMessage", string.Join(", ",msg));
            try
            {
                var m1 = msg.Length > 0 ? msg[0] : "";
                var m2 = msg.Length > 1 ? msg[1] : "";
                var m3 = msg.Length > 2 ? msg[2] : "";
                var m4 = msg.Length > 3 ? msg[3] : "";
                var m5 = msg.Length > 4 ? msg[4] : "";

                debout.Write(LogSeverityLevel.Info, "Preparing to show message {0}/{1}/{2}/{3}/{4}", m1, m2, m3, m4, m5);
                var options = new RalreTia.AtgMessageBoxOptions(
                    System.Drawing.Color.FromArgb(43, 107, 166).ToArgb(),
                    System.Drawing.Color.White.ToArgb(), m1, m2, m3, m4, m5, null);

                var mb = new RalreTia.AtgMessageBox(options, debout);
                mb.Show();
                debout.Write(LogSeverityLevel.Info, "Message Box shown.");
            }
            catch (Exception e)
            {
                debout.WriteException("ShowPayPalMessage", e, "ShowPayPalMessage");
            }
            finally
            {
                debout.WriteFunctionEnd("ShowPayPalMessage");
            }
        }
        /// <summary>
        /// Shared cannot-connect message, used when the payment worker throws and when an invoice
        /// total is not positive.
        /// </summary>
        private void ShowPayPalDownMessage()
        {
            debout.WriteFunctionStart("ShowPayPalDownMessage");
            try
            {
                ShowPayPalMessage("", "Cannot connect to PayPal at this time.", "", "Please select another method of payment.");
            }
            catch (Exception e)
            {
                debout.WriteException("ShowPayPalDownMessage", e, "ShowPayPalDownMessage");
            }
            finally
            {
                debout.WriteFunctionEnd("ShowPayPalDownMessage");
            }
        }

        /// <summary>
        /// Cache for the tender found by payPalTenderId; stays null until a lookup returns a
        /// tender.
        /// </summary>
        AtgConnect.Tender _ppTender;

		
        /// <summary>
        /// Loads the tender on first read and returns the cached object after that. If the lookup
        /// throws or returns null, the getter returns null and the next read tries the lookup
        /// again.
        /// </summary>
        public Tender PayPalTender {
            get
            {
                debout.WriteFunctionStart("PayPalTender.get");
                try
                {
                    if (_ppTender == null) // only load tender info 1.
                    {
                        _ppTender = entities.FindTender(payPalTenderId);
                    }
                }
                catch (Exception e)
                {
                    debout.WriteException("PayPalTender.get", e, "PayPalTender");
                }
                debout.Write("PayPalTender == null -> {0}", _ppTender == null);
                if (_ppTender != null)
                {
                    debout.Write("ButtonName: {0}, CardType: {1}, Active: {2}", _ppTender.ButtonName, _ppTender.Cardtype, _ppTender.Active);
                }
                return debout.WriteFunctionReturning<Tender>("PayPalTender.get", _ppTender);
            }
        }

        /// <summary>
        /// Handles custom button presses, and acts only on PAYPALTENDER, matched case-sensitively.
        /// Each guard shows a message and returns, in this order: host not ready, tender missing,
        /// server offline, tender rounding on, balance not positive. After the guards it opens the
        /// tab form, queues the first tab fetch, and wires the refresh and success handlers.
        /// </summary>
        public void Custom(string ButtonName) 
        {
            debout.WriteFunctionStart("Custom", ButtonName);
            try
            {
		        if (string.Compare(ButtonName, "PAYPALTENDER", false) == 0) {

			        // Checked first because the tender lookup and the balance both read through
			        // entities.
			        if ( !entities.IsReady ) {
 				        ShowPayPalMessage("", "We're sorry, but the PayPal plugin has not completed loading yet.", "", "Please wait a few seconds and try again.");
				        return;
			        }

			        if ( PayPalTender == null ) {
                        debout.Write(LogSeverityLevel.Error, "The PayPalTender object was null.  This may mean that the PayPalTenderId in the ZALLENIX PayPal configuration file is set incorrectly, or that there was a problem with ZallenixConnect loading the Tender information.");
				        ShowPayPalMessage("", "We're sorry, but there was a problem loading the PayPal settings.", "", "Please ask a manager to check the configuration.");
				        return;
			        }

			        if (connection.Online == false)
			        {
                        var options = new RalreTia.AtgMessageBoxOptions(
                            System.Drawing.Color.FromArgb(43, 107, 166).ToArgb(),
                            System.Drawing.Color.White.ToArgb(), "", "Cannot connect to PayPal at this time.", "", "Please select another method of payment.", null, null);

                        var mb = new RalreTia.AtgMessageBox(options, debout);
                        mb.Show();
                        return;
			        }

                    // A tender with rounding active is refused before any money moves; the message
                    // quotes the tender id whose rounding must be turned off.
                    if ( PayPalTender != null && PayPalTender.RoundingActive ) {

                        ShowPayPalMessage("", "There is a configuration problem with the PayPal tender type.", "Please inform a manager that rounding for", string.Format("Tender id {0}", payPalTenderId), "needs to be disabled.");

                        return;
                    }

                    // Make sure there's a positive balance (shouldn't allow just adding a tip...)
                    var balance = GetCurrentCheckTotal();
                    // Zero and negative balances both stop here.
                    if (balance < 0.00001)
                    {
                        var options = new RalreTia.AtgMessageBoxOptions(
                            System.Drawing.Color.FromArgb(43, 107, 166).ToArgb(),
                            System.Drawing.Color.White.ToArgb(), "", "Check must have a positive balance.", null, null, null, null);

                        var mb = new RalreTia.AtgMessageBox(options, debout);
                        mb.Show();
                        return;
                    }

                    // The form receives the remote server object along with the logger.
                    ChooseTabScreen chooseTabForm = new ChooseTabScreen(debout, "MireVik", connection.Remote);

                    debout.Write("Tip Status: PayPalTender.Tip: {0}, PayPalTender.MaxTipPercent: {1}", PayPalTender.TrackTips, PayPalTender.MaxTipPercent);
                    // Tip cap: 0 when the tender does not track tips; otherwise MaxTipPercent of
                    // the balance, rounded to cents, so 18 on a 23.60 balance gives 4.25. A
                    // percent of 0 leaves the form's own default.
                    if (PayPalTender.TrackTips == false)
                    {
                        chooseTabForm.MaxTipAmount = 0;
                    }
                    else if (PayPalTender.MaxTipPercent != 0)
                    {
                        // The percent is formatted as text and parsed back as a double; if parsing
                        // fails, the error is logged and the form's cap is left as it was.
                        var strMaxTip = PayPalTender.MaxTipPercent.ToString().Trim();
                        double maxTip;
                        if (double.TryParse(strMaxTip, out maxTip))
                        {
                            chooseTabForm.MaxTipAmount = Math.Round(balance * maxTip / 100.0, 2);
                        }
                        else
                        {
                            debout.Write(LogSeverityLevel.Error, "Could not parse max tip pct: *{0}*", strMaxTip);
                        }
                    }

                    chooseTabForm.CheckTotal = balance;

                    // The form is loaded with no tabs and shown at once. The server's tab list is
                    // fetched on a pool thread and passed to LoadData when it arrives, so a slow
                    // server does not hold up this call.
                    chooseTabForm.LoadData(null);
                    chooseTabForm.Show();

					// Loading the Open tabs
					pool.QueueWorkItem(delegate
					{
						try
						{
							Tab[] tabs = connection.Remote.Tabs;
							chooseTabForm.LoadData(tabs);
						}
						catch (Exception e)
						{
							debout.WriteException("Loading Tabs From Server", e, "Custom");
						}
					});

                    // Each refresh queues another fetch on the same pool; fetch errors are logged,
                    // and the form keeps whatever it last loaded.
                    chooseTabForm.RefreshEvent += delegate(object sender, EventArgs args)
                    {
                        pool.QueueWorkItem(delegate
                        {
                            try
                            {
                                Tab[] tabs = connection.Remote.Tabs;
                                chooseTabForm.LoadData(tabs);
                            }
                            catch (Exception e)
                            {
                                debout.WriteException("Loading Tabs From Server", e, "Custom");
                            }
                        });
                    };

                    // The amount chosen on the form is compared with the balance read before the
                    // form opened. Within 0.00001 the whole check is itemized; any other amount is
                    // paid as one partial line. Example: balance 23.60 and amount 10.00 call
                    // CreateInvoice with specifyAmt 10.00.
                    chooseTabForm.SuccessEvent += (s, args) =>
                    {

                        // if we didn't change any money, create whole invoice.  
                        if (Math.Abs(args.Amount - balance) < 0.00001)
                        {
                            CreateInvoice(args.Tip, args.Tab.id);
                        }
                        else
                        {
                            CreateInvoice(args.Tip, args.Tab.id, args.Amount);
                        }
                    };
                }

            }
            catch (Exception e)
            {
                debout.WriteException("Custom", e, "Custom");
            }
            finally
            {
                debout.WriteFunctionEnd("Custom");
            }
        }

        /// <summary>
        /// Forwards end of day to the server when it is online; IsMaster is only logged, so each
        /// terminal that receives this call forwards it.
        /// </summary>
        public void EndOfDay(int IsMaster)
        {
            debout.WriteFunctionStart("EndOfDay", IsMaster);
            try
            {
                if (connection.Online == true)
                {
                    connection.Remote.EndOfDay();
                }
            }
            catch (Exception e)
            {
                debout.WriteException("EndOfDay", e, "EndOfDay");
            }
            finally
            {
                debout.WriteFunctionEnd("EndOfDay");
            }

        }


        #region Interface Methods
        /// <summary>
        /// Callbacks the interface requires but this plugin does not use; each one returns at once.
        /// </summary>
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
        {

        }

        public void AddDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId, string ModGroupName)
        {

        }

        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {

        }

        public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
        {

        }

        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

        }

        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
        {

        }

        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {

        }

        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

        }

        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {

        }

        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {

        }

        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {

        }

        public void Bump(int TableId)
        {

        }

        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {

        }

        public void CarryoverId(int Type, int OldId, int NewId)
        {

        }

        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {

        }

        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {

        }

        public void ClockOut(int EmployeeId, string EmpName)
        {

        }

        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {

        }

        public void CloseTable(int EmployeeId, int QueueId, int TableId)
        {

        }

        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {

        }

        public void CurrentCheckChanged(int TermId, int TableId, int CheckId)
        {

        }

        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {

        }

        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {

        }

        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {

        }

        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

        }

        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {

        }

        public void EnrollEmployee(int EmployeeId, int numTries)
        {

        }

        public void EnterFenviviaScreen(int TermId, int ScreenId)
        {

        }

        public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {

        }

        public void ExitFenviviaScreen(int TermId, int ScreenId)
        {

        }

        public void FileServer(string serverName)
        {

        }

        public void FileServerDown()
        {

        }

        public void FinalBump(int TableId)
        {

        }

        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {

        }

        public void IAmMaster()
        {

        }

        public void KitchenOrderStatus(string Orders)
        {

        }

        public void LockOrder(int TableId)
        {

        }

        public void MasterDown()
        {

        }

        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {

        }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string ButtonName, int CheckId)
        {

        }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string ButtonName)
        {

        }

        public void OnClockTick()
        {

        }

        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {

        }

        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {

        }

        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string ButtonName)
        {

        }

        public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {

        }

        public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {

        }

        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {

        }

        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {

        }

        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {

        }

        public void PostLockOrder(int TermId)
        {

        }

        public void PostUnlockOrder(int TermId)
        {

        }

        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {

        }

        public void ReassignCashDrawer(int EmployeeId, int DrawerId)
        {

        }

        public void RemoveDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId)
        {

        }
        
        public void RenameTab(int TermId, int CheckId, string tabName)
        {

        }

        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {

        }

        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {

        }

        public void SaveTab(int EmployeeId, int TableId, string ButtonName)
        {

        }

        public void SetMasterTerminal(int TerminalId)
        {

        }

        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {

        }

        public void SettleInfoChanged(string SettleInfo)
        {

        }

        public void Shutdown()
        {

        }

        public void SpecialMessage(int EmployeeId, int MessageId, string Message)
        {

        }

        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {

        }

        public void SpoolMode(int TermId, int SpoolMode)
        {

        }

        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {

        }

        public void Startup(int hMainWnd)
        {

        }

        public void TableToShowOnDispBChanged(int nTermID, int TableId)
        {

        }

        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {

        }

        public void UnlockOrder(int TableId)
        {

        }

        public void UpdateDisplayBoard(int DisplayBoardID, int TerminalId, int CheckId)
        {

        }

        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {

        }
        #endregion

        #endregion

        #region COM Interface
        /// <summary>
        /// Called during COM registration with the class's registry path; adds the
        /// component-category subkey under that class key.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(String regKey)
        {
            //remove the 18 characters "HKEY_CLASSES_ROOT\" from the String regKey.
            RegistryKey classes_root_key = Registry.ClassesRoot.CreateSubKey(
              regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            Console.WriteLine("MireVik - MireVik Registration called...");
        }

        /// <summary>
        /// Removes the subkey that Reg added; any exception, such as a missing key, is swallowed so
        /// unregistration still completes.
        /// </summary>
        [ComUnregisterFunction()]
        static void Unreg(String regKey)
        {
            try
            {
                //remove the 18 characters "HKEY_CLASSES_ROOT\" from the String regKey.
                Registry.ClassesRoot.DeleteSubKey(
                 regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
                Console.WriteLine("MireVik - MireVik UnRegistration called...");
            }
            catch (Exception)
            {

            }
        }
        #endregion

        /// <summary>
        /// Returns a fixed license string for the IActivityLicense interface.
        /// </summary>
        public string GetLicInfo()
        {
            return "LICENSE_KEY_PLACEHOLDER";
        }
    }
}
