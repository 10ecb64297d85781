// Stand-in for the POS front-of-house program's own state, which its COM type library
// (AlohaFOHLib) reads and changes: the POS objects (terminals, employees, jobs, items, menus,
// submenus, tenders, comps, promos, tables, order modes) loaded from a small data file, and the
// terminals' log-ins, open tables, checks, entries, comps, promos, payments and object attributes.
// A call that does not fit the state fails the way the POS fails: a COMException whose HRESULT
// carries the POS error code (0x80040000 | (0x100 + code)).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace AlohaFOHLib
{
    /// <summary>One POS object: a type number, an id and its named fields.</summary>
    public class FohRecord
    {
        public int Type;
        public int Id;
        public readonly Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Get(string name)
        {
            string value;
            return Fields.TryGetValue(name, out value) ? value : null;
        }

        public int GetInt(string name)
        {
            int value;
            return int.TryParse(Get(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public double GetDouble(string name)
        {
            double value;
            return double.TryParse(Get(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
        }
    }

    public class FohEntry
    {
        public int Id;
        public int ItemId;
        public string Name;
        public double Price;
        public int ParentId;
        public int Level;
        public int ModCode;
        public int Seat;
        public bool Ordered;
        public bool Voided;
        public bool Selected;
        public bool Open;
    }

    public class FohDiscount
    {
        public int Id;
        public int TypeId;
        public string Name;
        public double Amount;
        public int ManagerId;
    }

    public class FohPayment
    {
        public int Id;
        public int TenderId;
        public double Amount;
        public double Tip;
    }

    public class FohCheck
    {
        public int Id;
        public int TableId;
        public bool Closed;
        public int OpenTime;
        public readonly List<FohEntry> Entries = new List<FohEntry>();
        public readonly List<FohDiscount> Comps = new List<FohDiscount>();
        public readonly List<FohDiscount> Promos = new List<FohDiscount>();
        public readonly List<FohPayment> Payments = new List<FohPayment>();
        public readonly Dictionary<string, string> Info = new Dictionary<string, string>();

        public double Subtotal { get { return Entries.Where(e => !e.Voided).Sum(e => e.Price); } }
        public double Discounts { get { return Comps.Sum(c => c.Amount) + Promos.Sum(p => p.Amount); } }
        public double Total { get { return Math.Max(0.0, Subtotal - Discounts); } }
        public double Paid { get { return Payments.Sum(p => p.Amount); } }
        public double Balance { get { return Math.Round(Total - Paid, 2); } }
    }

    public class FohTable
    {
        public int Id;
        public int TableDefId;
        public string Name;
        public int EmployeeId;
        public int QueueId;
        public int Guests;
        public bool Closed;
        public readonly List<FohCheck> Checks = new List<FohCheck>();
    }

    public class FohTerminal
    {
        public int Id;
        public int EmployeeId;
        public int TableId;
        public int CheckId;
        public int OpenItemEntryId;
        public string Message;
    }

    /// <summary>The state of the stand-in FOH, shared by all its COM objects in the process.</summary>
    public static class FohState
    {
        // POS error codes (TelteBex.COMErrorCode numbers).
        public const int ErrSomeoneAlreadyLoggedIn = 2;
        public const int ErrCouldNotFindEmployeeFromId = 3;
        public const int ErrInvalidEmpPassword = 4;
        public const int ErrEmpLoggedOnOtherTerm = 6;
        public const int ErrNoOneLoggedIn = 7;
        public const int ErrEmpAlreadyClockedIn = 8;
        public const int ErrEmpInvalidJobcode = 10;
        public const int ErrEmpNotClockedIn = 12;
        public const int ErrInvalidQueue = 17;
        public const int ErrInvalidTable = 18;
        public const int ErrOpenChecksOnTable = 19;
        public const int ErrTableIsClosed = 20;
        public const int ErrInvalidCheck = 22;
        public const int ErrCheckHasUnorderedItems = 23;
        public const int ErrCheckNotFullyTendered = 24;
        public const int ErrInvalidPayment = 25;
        public const int ErrInvalidTender = 27;
        public const int ErrCheckIsClosed = 28;
        public const int ErrCheckIsEmpty = 29;
        public const int ErrInvalidItem = 33;
        public const int ErrNoEntry = 34;
        public const int ErrInvalidOrderMode = 35;
        public const int ErrInvalidEntry = 37;
        public const int ErrItemIsNotOpenItem = 42;
        public const int ErrTableNotFound = 49;
        public const int ErrTableInUse = 50;
        public const int ErrNoEntriesSelected = 72;
        public const int ErrInvalidCompType = 74;
        public const int ErrInvalidPromotion = 75;
        public const int ErrInvalidComp = 76;
        public const int ErrInvalidPromo = 77;
        public const int ErrInvalidParameter = 81;

        // Depot type numbers, as the callers use them.
        public const int AccessLevels = 1, Comps = 5, Items = 12, JobCodes = 13, OrderModes = 17, Promos = 21,
            Reasons = 24, Menus = 26, Submenus = 27, SubmenuKeys = 28, Tenders = 32, Employees = 500, EmployeeOpenTables = 501,
            ShiftBase = 510, TableDefs = 520, TableChecks = 526, Checks = 540, CheckEntries = 542, CheckPayments = 543,
            CheckPromos = 544, CheckComps = 545, ActiveTerminal = 720, LocalChecks = 722, LocalEmployee = 723,
            LocalTables = 728, LocalQueues = 730, Terminals = 780, LocalState = 800;

        private static readonly object s_lock = new object();
        private static readonly List<FohRecord> s_records = new List<FohRecord>();
        private static readonly Dictionary<int, FohTerminal> s_terminals = new Dictionary<int, FohTerminal>();
        private static readonly Dictionary<int, FohTable> s_tables = new Dictionary<int, FohTable>();
        private static readonly Dictionary<string, Dictionary<string, string>> s_attributes = new Dictionary<string, Dictionary<string, string>>();
        private static readonly HashSet<int> s_clockedIn = new HashSet<int>();
        private static int s_nextId = 1;
        private static bool s_loaded;

        /// <summary>The terminal this process is (the TERM environment setting, else the first in the data file).</summary>
        public static int LocalTerminalId { get; set; }

        /// <summary>Set by the FOH host: prints a check through the print interceptors.</summary>
        public static Action<FohCheck> PrintRequested;

        /// <summary>Where the FOH writes what the interceptors call back into it.</summary>
        public static TextWriter Log = Console.Out;

        public static object Lock { get { return s_lock; } }

        /// <summary>Loads the POS objects from a data file; each line: TYPE ID FIELD=VALUE ... (values with spaces in quotes).</summary>
        public static void Load(string path)
        {
            lock (s_lock)
            {
                s_records.Clear();
                s_terminals.Clear();
                s_tables.Clear();
                s_attributes.Clear();
                s_clockedIn.Clear();
                s_nextId = 1;
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    List<string> words = Split(line);
                    var record = new FohRecord { Type = int.Parse(words[0], CultureInfo.InvariantCulture), Id = int.Parse(words[1], CultureInfo.InvariantCulture) };
                    foreach (string word in words.Skip(2))
                    {
                        int eq = word.IndexOf('=');
                        if (eq > 0)
                            record.Fields[word.Substring(0, eq)] = word.Substring(eq + 1);
                    }
                    record.Fields["ID"] = record.Id.ToString(CultureInfo.InvariantCulture);
                    s_records.Add(record);
                }
                foreach (FohRecord term in s_records.Where(r => r.Type == Terminals))
                    s_terminals[term.Id] = new FohTerminal { Id = term.Id };
                int env;
                if (int.TryParse(Environment.GetEnvironmentVariable("TERM"), out env) && s_terminals.ContainsKey(env))
                    LocalTerminalId = env;
                else
                    LocalTerminalId = s_terminals.Keys.DefaultIfEmpty(1).Min();
                s_loaded = true;
            }
        }

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var current = new System.Text.StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"')
                    quoted = !quoted;
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (current.Length > 0)
                        words.Add(current.ToString());
                    current.Clear();
                }
                else
                    current.Append(c);
            }
            if (current.Length > 0)
                words.Add(current.ToString());
            return words;
        }

        /// <summary>Loads foh-data.txt beside this assembly on first use, unless a data file was loaded already.</summary>
        public static void EnsureLoaded()
        {
            if (s_loaded)
                return;
            string dir = Path.GetDirectoryName(typeof(FohState).Assembly.Location);
            Load(Path.Combine(dir, "foh-data.txt"));
        }

        /// <summary>Prints a call that an interceptor made into the FOH.</summary>
        public static void Trace(string member, params object[] args)
        {
            TextWriter log = Log;
            if (log != null)
                lock (log)
                    log.WriteLine("FOH <- {0}({1})", member, string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture))));
        }

        public static COMException Error(int posErrorCode)
        {
            return new COMException("POS error " + posErrorCode, unchecked((int)0x80040000) | (0x100 + posErrorCode));
        }

        public static COMException NotSupported(string member)
        {
            return new COMException(member + " is not supported by the FOH stand-in", unchecked((int)0x80004001));
        }

        // ---------------- lookups ----------------

        /// <summary>An employee's shifts, in clock-in order.</summary>
        public static IEnumerable<FohRecord> Shifts(int employeeId)
        {
            return s_records.Where(r => r.Type > ShiftBase && r.Type < TableDefs && r.GetInt("PARENT_ID") == employeeId).OrderBy(r => r.Id);
        }

        public static IEnumerable<FohRecord> Records(int type)
        {
            EnsureLoaded();
            return s_records.Where(r => r.Type == type);
        }

        public static FohRecord Record(int type, int id)
        {
            return Records(type).FirstOrDefault(r => r.Id == id);
        }

        public static FohTerminal Terminal(int termId)
        {
            EnsureLoaded();
            FohTerminal term;
            if (!s_terminals.TryGetValue(termId, out term))
                throw Error(ErrInvalidParameter);
            return term;
        }

        public static FohTable Table(int tableId)
        {
            FohTable table;
            if (!s_tables.TryGetValue(tableId, out table))
                throw Error(ErrInvalidTable);
            return table;
        }

        public static IEnumerable<FohTable> Tables { get { return s_tables.Values; } }

        public static FohCheck Check(int checkId)
        {
            FohCheck check = s_tables.Values.SelectMany(t => t.Checks).FirstOrDefault(c => c.Id == checkId);
            if (check == null)
                throw Error(ErrInvalidCheck);
            return check;
        }

        public static FohCheck OpenCheck(int checkId)
        {
            FohCheck check = Check(checkId);
            if (check.Closed)
                throw Error(ErrCheckIsClosed);
            return check;
        }

        public static FohEntry Entry(FohCheck check, int entryId)
        {
            FohEntry entry = check.Entries.FirstOrDefault(e => e.Id == entryId && !e.Voided);
            if (entry == null)
                throw Error(ErrInvalidEntry);
            return entry;
        }

        private static FohTerminal LoggedIn(int termId)
        {
            FohTerminal term = Terminal(termId);
            if (term.EmployeeId == 0)
                throw Error(ErrNoOneLoggedIn);
            return term;
        }

        public static int LoginTerminalOf(int employeeId)
        {
            lock (s_lock)
                return s_terminals.Values.Where(t => t.EmployeeId == employeeId).Select(t => t.Id).FirstOrDefault();
        }

        public static bool IsClockedIn(int employeeId)
        {
            return s_clockedIn.Contains(employeeId);
        }

        // ---------------- employees ----------------

        public static int LogIn(int termId, int employeeId, string password)
        {
            lock (s_lock)
            {
                FohTerminal term = Terminal(termId);
                if (term.EmployeeId != 0)
                    throw Error(ErrSomeoneAlreadyLoggedIn);
                FohRecord emp = employeeId == 0 && !string.IsNullOrEmpty(password)
                    ? Records(Employees).FirstOrDefault(r => r.Get("PASSWORD") == password)
                    : Record(Employees, employeeId);
                if (emp == null)
                    throw Error(ErrCouldNotFindEmployeeFromId);
                employeeId = emp.Id;
                string expected = emp.Get("PASSWORD");
                if (!string.IsNullOrEmpty(expected) && expected != password)
                    throw Error(ErrInvalidEmpPassword);
                if (s_terminals.Values.Any(t => t != term && t.EmployeeId == employeeId))
                    throw Error(ErrEmpLoggedOnOtherTerm);
                term.EmployeeId = employeeId;
                return employeeId;
            }
        }

        public static void LogOut(int termId)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                term.EmployeeId = 0;
                term.TableId = 0;
                term.CheckId = 0;
            }
        }

        public static void ClockIn(int termId, int jobCode)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                FohRecord emp = Record(Employees, term.EmployeeId);
                if (s_clockedIn.Contains(term.EmployeeId))
                    throw Error(ErrEmpAlreadyClockedIn);
                string jobs = emp.Get("JOBCODES") ?? emp.Get("JOBCODE") ?? "";
                if (Record(JobCodes, jobCode) == null || !jobs.Split(',').Contains(jobCode.ToString(CultureInfo.InvariantCulture)))
                    throw Error(ErrEmpInvalidJobcode);
                s_clockedIn.Add(term.EmployeeId);
                emp.Fields["JOBCODE"] = jobCode.ToString(CultureInfo.InvariantCulture);
                // Each clock-in opens the employee's next shift, an object of type ShiftBase + its 1-based number.
                int shift = Shifts(term.EmployeeId).Count() + 1;
                var record = new FohRecord { Type = ShiftBase + shift, Id = shift };
                record.Fields["PARENT_ID"] = emp.Id.ToString(CultureInfo.InvariantCulture);
                record.Fields["JOBCODE"] = jobCode.ToString(CultureInfo.InvariantCulture);
                record.Fields["USED"] = "1";
                record.Fields["IN"] = DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture);
                record.Fields["TERM_ID"] = termId.ToString(CultureInfo.InvariantCulture);
                s_records.Add(record);
            }
        }

        public static void ClockOut(int termId)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                if (!s_clockedIn.Remove(term.EmployeeId))
                    throw Error(ErrEmpNotClockedIn);
                Shifts(term.EmployeeId).Last().Fields["OUT"] = DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture);
            }
        }

        // ---------------- tables and checks ----------------

        public static int AddTable(int termId, int queueId, int tableDefId, string name, int guests)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                if (queueId < 0)
                    throw Error(ErrInvalidQueue);
                if (tableDefId != 0)
                {
                    if (Record(TableDefs, tableDefId) == null)
                        throw Error(ErrInvalidTable);
                    if (s_tables.Values.Any(t => !t.Closed && t.TableDefId == tableDefId))
                        throw Error(ErrTableInUse);
                }
                var table = new FohTable
                {
                    Id = s_nextId++,
                    TableDefId = tableDefId,
                    Name = string.IsNullOrEmpty(name) && tableDefId != 0 ? Record(TableDefs, tableDefId).Get("NAME") : name,
                    EmployeeId = term.EmployeeId,
                    QueueId = queueId,
                    Guests = guests
                };
                s_tables[table.Id] = table;
                term.TableId = table.Id;
                return table.Id;
            }
        }

        public static int AddCheck(int termId, int tableId)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                FohTable table = Table(tableId);
                if (table.Closed)
                    throw Error(ErrTableIsClosed);
                var check = new FohCheck { Id = s_nextId++, TableId = tableId, OpenTime = (int)DateTime.Now.TimeOfDay.TotalMinutes };
                table.Checks.Add(check);
                term.TableId = tableId;
                term.CheckId = check.Id;
                return check.Id;
            }
        }

        public static void CloseCheck(int termId, int checkId)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                if (check.Entries.Any(e => !e.Voided && !e.Ordered))
                    throw Error(ErrCheckHasUnorderedItems);
                if (check.Balance > 0.005)
                    throw Error(ErrCheckNotFullyTendered);
                check.Closed = true;
            }
        }

        public static void CloseTable(int termId, int tableId)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                FohTable table = Table(tableId);
                if (table.Closed)
                    throw Error(ErrTableIsClosed);
                if (table.Checks.Any(c => !c.Closed))
                    throw Error(ErrOpenChecksOnTable);
                table.Closed = true;
                if (term.TableId == tableId)
                {
                    term.TableId = 0;
                    term.CheckId = 0;
                }
            }
        }

        // ---------------- entries ----------------

        public static int BeginItem(int termId, int checkId, int itemId, string name, double price, int seat)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                FohRecord item = Record(Items, itemId);
                if (item == null)
                    throw Error(ErrInvalidItem);
                bool open = item.GetInt("OPEN") != 0;
                if (!string.IsNullOrEmpty(name) && !open)
                    throw Error(ErrItemIsNotOpenItem);
                var entry = new FohEntry
                {
                    Id = s_nextId++,
                    ItemId = itemId,
                    Name = string.IsNullOrEmpty(name) ? item.Get("LONGNAME") ?? item.Get("NAME") : name,
                    Price = open && price > 0 ? price : item.GetDouble("PRICE"),
                    Seat = seat,
                    Open = open
                };
                check.Entries.Add(entry);
                term.CheckId = checkId;
                term.OpenItemEntryId = entry.Id;
                return entry.Id;
            }
        }

        public static void EndItem(int termId)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                if (term.OpenItemEntryId == 0)
                    throw Error(ErrNoEntry);
                term.OpenItemEntryId = 0;
            }
        }

        public static void OrderItems(int termId, int tableId, int orderModeId)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohTable table = Table(tableId);
                if (orderModeId != 0 && Record(OrderModes, orderModeId) == null)
                    throw Error(ErrInvalidOrderMode);
                foreach (FohEntry entry in table.Checks.Where(c => !c.Closed).SelectMany(c => c.Entries))
                    entry.Ordered = true;
            }
        }

        public static int AddMessage(int termId, int checkId, int parentEntryId, string message)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                FohEntry parent = Entry(check, parentEntryId);
                var entry = new FohEntry { Id = s_nextId++, Name = message, ParentId = parent.Id, Level = parent.Level + 1, Seat = parent.Seat };
                check.Entries.Insert(check.Entries.IndexOf(parent) + 1, entry);
                return entry.Id;
            }
        }

        public static void ReopenCheck(int termId, int checkId)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                FohCheck check = Check(checkId);
                if (!check.Closed)
                    throw Error(ErrInvalidCheck);
                check.Closed = false;
                Table(check.TableId).Closed = false;
                term.TableId = check.TableId;
                term.CheckId = check.Id;
            }
        }

        public static void VoidItem(int termId, int checkId, int entryId)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                Entry(check, entryId).Voided = true;
            }
        }

        public static void SelectEntry(int termId, int checkId, int entryId, bool selected)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                Entry(OpenCheck(checkId), entryId).Selected = selected;
            }
        }

        public static void DeselectAll(int termId)
        {
            lock (s_lock)
            {
                FohTerminal term = LoggedIn(termId);
                if (term.CheckId != 0)
                    foreach (FohEntry entry in Check(term.CheckId).Entries)
                        entry.Selected = false;
            }
        }

        // ---------------- comps, promos, payments ----------------

        public static int ApplyComp(int termId, int employeeId, int checkId, int compTypeId, double amount, string name)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                FohRecord type = Record(Comps, compTypeId);
                if (type == null)
                    throw Error(ErrInvalidCompType);
                if (check.Entries.All(e => e.Voided))
                    throw Error(ErrCheckIsEmpty);
                double value = amount > 0 ? amount : Math.Round(check.Subtotal * type.GetDouble("RATE") / 100.0 + type.GetDouble("AMOUNT"), 2);
                var comp = new FohDiscount { Id = s_nextId++, TypeId = compTypeId, Name = string.IsNullOrEmpty(name) ? type.Get("NAME") : name, Amount = Math.Min(value, check.Total), ManagerId = employeeId };
                check.Comps.Add(comp);
                return comp.Id;
            }
        }

        public static int ApplyPromo(int termId, int employeeId, int checkId, int promotionId, double amount, string name)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                FohRecord promotion = Record(Promos, promotionId);
                if (promotion == null)
                    throw Error(ErrInvalidPromotion);
                if (check.Entries.All(e => e.Voided))
                    throw Error(ErrCheckIsEmpty);
                double value = amount > 0 ? amount : Math.Round(check.Subtotal * promotion.GetDouble("RATE") / 100.0 + promotion.GetDouble("AMOUNT"), 2);
                var promo = new FohDiscount { Id = s_nextId++, TypeId = promotionId, Name = string.IsNullOrEmpty(name) ? promotion.Get("NAME") : name, Amount = Math.Min(value, check.Total), ManagerId = employeeId };
                check.Promos.Add(promo);
                return promo.Id;
            }
        }

        public static void DeleteComp(int termId, int checkId, int compId)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                if (check.Comps.RemoveAll(c => c.Id == compId) == 0)
                    throw Error(ErrInvalidComp);
            }
        }

        public static void DeletePromo(int termId, int checkId, int promoId)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                if (check.Promos.RemoveAll(p => p.Id == promoId) == 0)
                    throw Error(ErrInvalidPromo);
            }
        }

        public static int ApplyPayment(int termId, int checkId, int tenderId, double amount, double tip)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                FohCheck check = OpenCheck(checkId);
                if (Record(Tenders, tenderId) == null)
                    throw Error(ErrInvalidTender);
                if (amount <= 0)
                    throw Error(ErrInvalidPayment);
                var payment = new FohPayment { Id = s_nextId++, TenderId = tenderId, Amount = amount, Tip = tip };
                check.Payments.Add(payment);
                return payment.Id;
            }
        }

        public static void DeletePayment(int termId, int checkId, int paymentId)
        {
            lock (s_lock)
            {
                LoggedIn(termId);
                if (OpenCheck(checkId).Payments.RemoveAll(p => p.Id == paymentId) == 0)
                    throw Error(ErrInvalidPayment);
            }
        }

        // ---------------- object attributes ----------------

        public static string GetAttribute(int classId, int objectId, string key)
        {
            lock (s_lock)
            {
                Dictionary<string, string> values;
                string value;
                if (s_attributes.TryGetValue(classId + ":" + objectId, out values) && values.TryGetValue(key, out value))
                    return value;
                return "";
            }
        }

        public static void SetAttribute(int classId, int objectId, string key, string value)
        {
            lock (s_lock)
            {
                Dictionary<string, string> values;
                if (!s_attributes.TryGetValue(classId + ":" + objectId, out values))
                    s_attributes[classId + ":" + objectId] = values = new Dictionary<string, string>();
                values[key] = value;
            }
        }
    }
}
