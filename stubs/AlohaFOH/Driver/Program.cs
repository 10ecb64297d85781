// Stand-in for the POS front-of-house program (FOH): a console that plays the terminal. It loads the
// interceptor plug-ins from a folder, then reads typed commands from stdin, carries them out on the
// stand-in's POS state (AlohaFOHLib.FohState) and raises the activity events the FOH raises for them.
// Usage: AlohaFOHDriver.exe <plug-in folder> [data file]; "help" lists the commands. With SERVER set, the
// activity events also go to the back office's receiver, tcp://SERVER:8899/BelriLio.rem.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security;
using System.Text;
using AlohaFOHLib;
using InterceptPrinting;

namespace AlohaFOHDriver
{
    public class Program
    {
        private const string Help =
@"login EMP PASSWORD | logout | clockin JOB | clockout
open TABLEDEF [GUESTS] | tab NAME | add ITEM [PRICE NAME] | order [MODE] | void ENTRY
comp COMPTYPE [AMOUNT] | promo PROMOTION [AMOUNT] | pay TENDER AMOUNT | close
swipe ACCOUNT [NAME] [TRACK2] | barcode DATA | custom BUTTON | master | fileserver NAME | eod | tick | event N
receipt | chit PRINTER CHITTYPE(0 kitchen,1 bar,2 receipt) PARTCOUNT | print DOCTYPE FILE | state | quit";

        private readonly FohHost m_host;
        private readonly TextWriter m_out;

        public Program(FohHost host, TextWriter output)
        {
            m_host = host;
            m_out = output;
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: AlohaFOHDriver.exe <plug-in folder> [data file]");
                return 2;
            }
            if (args.Length > 1)
                FohState.Load(args[1]);
            FohState.EnsureLoaded();
            var host = new FohHost(Console.Out);
            string server = Environment.GetEnvironmentVariable("SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                ChannelServices.RegisterChannel(new TcpClientChannel(), false);
                host.Receiver = (SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver)Activator.GetObject(typeof(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver), "tcp://" + server + ":8899/BelriLio.rem");
            }
            host.LoadFolder(args[0]);
            Console.WriteLine("FOH: terminal {0} ready, {1} activity and {2} print interceptors; type help", FohState.LocalTerminalId, host.ActivityInterceptors.Count, host.PrintInterceptors.Count);
            var program = new Program(host, Console.Out);
            FohState.PrintRequested = check => program.PrintOut(host.Print(DOCTYPES.RECEIPT, (int)DOCTYPES.RECEIPT, Receipt(check, (int)DOCTYPES.RECEIPT, 1, 2, 1)));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!program.Execute(line))
                    break;
            }
            host.Raise("Shutdown", FohHost.Values());
            return 0;
        }

        private FohTerminal Term { get { return FohState.Terminal(FohState.LocalTerminalId); } }

        private static int I(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }

        private static double D(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Carries out one typed command; false on quit.</summary>
        public bool Execute(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return true;
            int term = FohState.LocalTerminalId;
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "help":
                        m_out.WriteLine(Help);
                        break;
                    case "quit":
                        return false;
                    case "login":
                        {
                            int emp = FohState.LogIn(term, I(w[1]), w.Length > 2 ? w[2] : "");
                            m_host.Raise("LogIn", FohHost.Values("EmployeeId", emp, "Name", EmployeeName(emp)));
                            break;
                        }
                    case "logout":
                        {
                            int emp = Term.EmployeeId;
                            FohState.LogOut(term);
                            m_host.Raise("LogOut", FohHost.Values("EmployeeId", emp, "Name", EmployeeName(emp)));
                            break;
                        }
                    case "clockin":
                        FohState.ClockIn(term, I(w[1]));
                        m_host.Raise("ClockIn", FohHost.Values("EmployeeId", Term.EmployeeId, "EmpName", EmployeeName(Term.EmployeeId), "JobcodeId", I(w[1]), "JobName", FohState.Record(FohState.JobCodes, I(w[1])).Get("NAME")));
                        break;
                    case "clockout":
                        FohState.ClockOut(term);
                        m_host.Raise("ClockOut", FohHost.Values("EmployeeId", Term.EmployeeId, "EmpName", EmployeeName(Term.EmployeeId)));
                        break;
                    case "open":
                    case "tab":
                        {
                            int tableDef = w[0] == "open" ? I(w[1]) : 0;
                            string name = w[0] == "tab" ? string.Join(" ", w.Skip(1)) : null;
                            int table = FohState.AddTable(term, 1, tableDef, name, w[0] == "open" && w.Length > 2 ? I(w[2]) : 1);
                            m_host.Raise("OpenTable", Ids("TableDefId", tableDef, "Name", FohState.Table(table).Name));
                            int check = FohState.AddCheck(term, table);
                            m_host.Raise("OpenCheck", Ids());
                            m_out.WriteLine("FOH: table {0}, check {1}", table, check);
                            break;
                        }
                    case "add":
                        {
                            int item = I(w[1]);
                            int entry = FohState.BeginItem(term, Term.CheckId, item, w.Length > 3 ? string.Join(" ", w.Skip(3)) : null, w.Length > 2 ? D(w[2]) : 0, 0);
                            FohEntry e = FohState.Entry(FohState.Check(Term.CheckId), entry);
                            m_host.Raise("StartAddItem", Ids("EntryId", entry, "ParentEntryId", 0, "ModCodeId", 0, "ItemId", item, "ItemName", e.Name, "ItemPrice", e.Price));
                            FohState.EndItem(term);
                            m_host.Raise("AddItem", Ids("EntryId", entry));
                            m_out.WriteLine("FOH: entry {0} {1} {2:0.00}", entry, e.Name, e.Price);
                            break;
                        }
                    case "order":
                        {
                            int mode = w.Length > 1 ? I(w[1]) : 1;
                            FohState.OrderItems(term, Term.TableId, mode);
                            m_host.Raise("OrderItems", Ids("ModeId", mode, "OrderTermId", term));
                            break;
                        }
                    case "void":
                        FohState.VoidItem(term, Term.CheckId, I(w[1]));
                        m_host.Raise("DeleteItems", Ids("ManagerId", Term.EmployeeId, "ReasonId", 1));
                        break;
                    case "comp":
                    case "promo":
                        {
                            bool comp = w[0] == "comp";
                            int typeId = I(w[1]);
                            if (!m_host.AllowDiscount(comp ? DISCOUNTTYPE.COMP : DISCOUNTTYPE.DISCOUNTTYPE_ANY, Term.EmployeeId, Term.EmployeeId, 1, Term.TableId, Term.CheckId, typeId))
                            {
                                m_out.WriteLine("FOH: discount refused by an interceptor");
                                break;
                            }
                            double amount = w.Length > 2 ? D(w[2]) : 0;
                            if (comp)
                            {
                                int id = FohState.ApplyComp(term, Term.EmployeeId, Term.CheckId, typeId, amount, null);
                                m_host.Raise("ApplyComp", Ids("ManagerId", Term.EmployeeId, "CompTypeId", typeId, "CompId", id));
                            }
                            else
                            {
                                int id = FohState.ApplyPromo(term, Term.EmployeeId, Term.CheckId, typeId, amount, null);
                                m_host.Raise("ApplyPromo", Ids("ManagerId", Term.EmployeeId, "PromotionId", typeId, "PromoId", id));
                            }
                            m_out.WriteLine("FOH: balance {0:0.00}", FohState.Check(Term.CheckId).Balance);
                            break;
                        }
                    case "pay":
                        {
                            int id = FohState.ApplyPayment(term, Term.CheckId, I(w[1]), D(w[2]), 0);
                            m_host.Raise("ApplyPayment", Ids("ManagerId", 0, "TenderId", I(w[1]), "PaymentId", id));
                            m_out.WriteLine("FOH: balance {0:0.00}", FohState.Check(Term.CheckId).Balance);
                            break;
                        }
                    case "close":
                        {
                            var ids = Ids();
                            int table = Term.TableId;
                            FohState.CloseCheck(term, Term.CheckId);
                            m_host.Raise("CloseCheck", ids);
                            FohState.CloseTable(term, table);
                            m_host.Raise("CloseTable", ids);
                            break;
                        }
                    case "swipe":
                        m_out.WriteLine("FOH: swipe {0}", m_host.Swipe(w[1], w.Length > 2 ? w[2] : "", "", "", w.Length > 3 ? w[3] : ";" + w[1] + "=?") ? "taken" : "not taken");
                        break;
                    case "barcode":
                        m_out.WriteLine("FOH: barcode {0}", m_host.Barcode(w[1]) ? "taken" : "not taken");
                        break;
                    case "custom":
                        // The POS button that runs a plug-in's screen, pressed on this terminal's current table and check.
                        m_host.Raise("Custom", Ids("Name", w[1]));
                        break;
                    case "master":
                        m_host.Raise("IAmMaster", FohHost.Values());
                        break;
                    case "fileserver":
                        m_host.Raise("FileServer", FohHost.Values("serverName", w[1]));
                        break;
                    case "eod":
                        m_host.Raise("EndOfDay", FohHost.Values("IsMaster", 1));
                        break;
                    case "tick":
                        m_host.Raise("OnClockTick", FohHost.Values());
                        break;
                    case "event":
                        m_host.Raise("EventNotification", FohHost.Values("EmployeeId", Term.EmployeeId, "TableId", Term.TableId, "EventNotification", I(w[1])));
                        break;
                    case "receipt":
                        PrintOut(m_host.Print(DOCTYPES.RECEIPT, (int)DOCTYPES.RECEIPT, Receipt(FohState.Check(Term.CheckId), (int)DOCTYPES.RECEIPT, 1, 2, 1)));
                        break;
                    case "chit":
                        PrintOut(m_host.Print(DOCTYPES.denCHIT, (int)DOCTYPES.denCHIT, Receipt(FohState.Check(Term.CheckId), (int)DOCTYPES.denCHIT, I(w[1]), I(w[2]), I(w[3]))));
                        break;
                    case "print":
                        PrintOut(m_host.Print((DOCTYPES)I(w[1]), I(w[1]), File.ReadAllText(w[2])));
                        break;
                    case "state":
                        State();
                        break;
                    default:
                        m_out.WriteLine("FOH: unknown command {0}; type help", w[0]);
                        break;
                }
            }
            catch (COMException ex)
            {
                m_out.WriteLine("FOH: error {0} ({1})", ex.ErrorCode == unchecked((int)0x80004001) ? "E_NOTIMPL" : ((ex.ErrorCode & 0xFFFF) - 0x100).ToString(CultureInfo.InvariantCulture), ex.Message);
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is IOException)
            {
                m_out.WriteLine("FOH: cannot do \"{0}\": {1}", line.Trim(), ex.Message);
            }
            return true;
        }

        private System.Collections.Generic.Dictionary<string, object> Ids(params object[] more)
        {
            FohTerminal t = Term;
            var values = FohHost.Values("EmployeeId", t.EmployeeId, "QueueId", 1, "TableId", t.TableId, "CheckId", t.CheckId);
            for (int i = 0; i + 1 < more.Length; i += 2)
                values[(string)more[i]] = more[i + 1];
            return values;
        }

        private static string EmployeeName(int employeeId)
        {
            FohRecord emp = FohState.Record(FohState.Employees, employeeId);
            return emp == null ? "" : (emp.Get("FIRSTNAME") + " " + emp.Get("LASTNAME")).Trim();
        }

        private static readonly string[] ChitTypes = { "KitchenChit", "BarChit", "Receipt" };

        /// <summary>The print document of a check (&lt;PRINT&gt;: header elements, then the print commands), as the FOH hands it to print interceptors.</summary>
        public static string Receipt(FohCheck check, int docType, int printer, int chitType, int partCount)
        {
            var xml = new StringBuilder();
            FohTerminal term = FohState.Terminal(FohState.LocalTerminalId);
            xml.Append("<PRINT>");
            xml.AppendFormat(CultureInfo.InvariantCulture, "<TERMINAL>{0}</TERMINAL><CHECKID>{1}</CHECKID><EMPNUMBER>{2}</EMPNUMBER><DOCTYPE>{3}</DOCTYPE><PRINTER>{4}</PRINTER><PARTCOUNT>{5}</PARTCOUNT><CHITTYPE>{6}</CHITTYPE>",
                term.Id, check.Id, term.EmployeeId, docType, printer, partCount, ChitTypes[chitType]);
            xml.Append("<COMMANDS>");
            foreach (FohEntry e in check.Entries.Where(e => !e.Voided))
                xml.AppendFormat(CultureInfo.InvariantCulture, "<PRINTLEFTRIGHT><LEFT>{0}</LEFT><RIGHT>{1:0.00}</RIGHT></PRINTLEFTRIGHT>", SecurityElement.Escape(e.Name), e.Price);
            foreach (FohDiscount d in check.Comps.Concat(check.Promos))
                xml.AppendFormat(CultureInfo.InvariantCulture, "<PRINTLEFTRIGHT><LEFT>{0}</LEFT><RIGHT>-{1:0.00}</RIGHT></PRINTLEFTRIGHT>", SecurityElement.Escape(d.Name), d.Amount);
            xml.AppendFormat(CultureInfo.InvariantCulture, "<PRINTLEFTRIGHT><LEFT>Total</LEFT><RIGHT>{0:0.00}</RIGHT></PRINTLEFTRIGHT>", check.Total);
            xml.Append("<CUT>FULL</CUT></COMMANDS></PRINT>");
            return xml.ToString();
        }

        private void PrintOut(string xml)
        {
            m_out.WriteLine(xml == null ? "FOH: print suppressed" : "FOH: printed " + xml);
        }

        private void State()
        {
            FohTerminal t = Term;
            m_out.WriteLine("FOH: terminal {0} employee {1} table {2} check {3}", t.Id, t.EmployeeId, t.TableId, t.CheckId);
            if (t.CheckId == 0)
                return;
            FohCheck check = FohState.Check(t.CheckId);
            foreach (FohEntry e in check.Entries)
                m_out.WriteLine("  entry {0} {1} {2:0.00}{3}{4}", e.Id, e.Name, e.Price, e.Ordered ? " ordered" : "", e.Voided ? " void" : "");
            foreach (FohDiscount d in check.Comps.Concat(check.Promos))
                m_out.WriteLine("  discount {0} {1} -{2:0.00}", d.Id, d.Name, d.Amount);
            m_out.WriteLine("  total {0:0.00} paid {1:0.00} balance {2:0.00}{3}", check.Total, check.Paid, check.Balance, check.Closed ? " closed" : "");
        }
    }
}
