// Stand-in for the POS front-of-house depot objects of AlohaFOHLib (FenviviaDepot, FenviviaEnum,
// FenviviaObject): read-only views of the POS objects in FohState. A depot enum is asked for by the
// POS's object type number; an object's fields are read by name, and its child enums by type number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace AlohaFOHLib
{
    public interface IFenviviaObject
    {
        int GetLongVal(string name);
        string GetStringVal(string name);
        double GetDoubleVal(string name);
        int GetBoolVal(string name);
        FenviviaEnum GetEnum(int type);
    }

    public interface FenviviaObject : IFenviviaObject
    {
    }

    public interface IFenviviaEnum : IEnumerable
    {
        int Count { get; }
        FenviviaObject First();
        FenviviaObject Next();
        FenviviaObject FindFromLongAttr(string name, int value);
    }

    public interface FenviviaEnum : IFenviviaEnum
    {
    }

    public interface IFenviviaDepot
    {
        FenviviaEnum GetEnum(int type);
        FenviviaEnum FindObjectFromId(int type, int id);
    }

    public interface FenviviaDepot : IFenviviaDepot
    {
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D01")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public class FenviviaDepotClass : FenviviaDepot
    {
        public FenviviaDepotClass()
        {
            FohState.EnsureLoaded();
        }

        public FenviviaEnum GetEnum(int type)
        {
            lock (FohState.Lock)
            {
                switch (type)
                {
                    case FohState.LocalState:
                    case FohState.ActiveTerminal:
                        return new FenviviaEnumClass(new[] { FohObject.Terminal(FohState.Terminal(FohState.LocalTerminalId)) });
                    case FohState.Checks:
                        return new FenviviaEnumClass(FohState.Tables.SelectMany(t => t.Checks).Select(FohObject.Check));
                    case FohState.LocalTables:
                        return new FenviviaEnumClass(FohState.Tables.Select(FohObject.Table));
                    default:
                        return new FenviviaEnumClass(FohState.Records(type).Select(FohObject.Record));
                }
            }
        }

        public FenviviaEnum FindObjectFromId(int type, int id)
        {
            var found = new FenviviaEnumClass(GetEnum(type).Cast<FenviviaObject>().Where(o => o.GetLongVal("ID") == id));
            if (found.Count == 0)
                throw FohState.Error(FohState.ErrInvalidParameter);
            return found;
        }
    }

    /// <summary>A snapshot list of POS objects, walked with First/Next or foreach.</summary>
    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D02")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public class FenviviaEnumClass : FenviviaEnum
    {
        private readonly List<FenviviaObject> m_items;
        private int m_position;

        public FenviviaEnumClass()
            : this(Enumerable.Empty<FenviviaObject>())
        {
        }

        internal FenviviaEnumClass(IEnumerable<FenviviaObject> items)
        {
            m_items = items.ToList();
        }

        public int Count { get { return m_items.Count; } }

        public FenviviaObject First()
        {
            if (m_items.Count == 0)
                throw FohState.Error(FohState.ErrInvalidParameter);
            m_position = 1;
            return m_items[0];
        }

        public FenviviaObject Next()
        {
            if (m_position >= m_items.Count)
                throw FohState.Error(FohState.ErrInvalidParameter);
            return m_items[m_position++];
        }

        public FenviviaObject FindFromLongAttr(string name, int value)
        {
            return m_items.FirstOrDefault(o => o.GetLongVal(name) == value);
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }

    /// <summary>One POS object: its fields, read when asked, and its child enums.</summary>
    internal class FohObject : FenviviaObject
    {
        private readonly Func<string, string> m_field;
        private readonly Func<int, IEnumerable<FenviviaObject>> m_children;

        private FohObject(Func<string, string> field, Func<int, IEnumerable<FenviviaObject>> children)
        {
            m_field = field;
            m_children = children;
        }

        public int GetLongVal(string name)
        {
            double value;
            return double.TryParse(GetStringVal(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
        }

        public string GetStringVal(string name)
        {
            lock (FohState.Lock)
                return m_field(name.ToUpperInvariant()) ?? "";
        }

        public double GetDoubleVal(string name)
        {
            double value;
            return double.TryParse(GetStringVal(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
        }

        public int GetBoolVal(string name)
        {
            string value = GetStringVal(name);
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
        }

        public FenviviaEnum GetEnum(int type)
        {
            lock (FohState.Lock)
                return new FenviviaEnumClass(m_children(type));
        }

        private static string S(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<FenviviaObject> None(int type)
        {
            return Enumerable.Empty<FenviviaObject>();
        }

        internal static FenviviaObject Record(FohRecord record)
        {
            return new FohObject(name =>
            {
                if (record.Type == FohState.Employees)
                {
                    int term = FohState.LoginTerminalOf(record.Id);
                    switch (name)
                    {
                        case "LOGINTERMINAL": return S(term);
                        case "LOGGEDIN": return term != 0 ? "1" : "0";
                        case "CLOCKEDIN": return FohState.IsClockedIn(record.Id) ? "1" : "0";
                        case "NUMSHIFTS": return S(FohState.Shifts(record.Id).Count());
                    }
                }
                return record.Get(name);
            }, type =>
            {
                if (record.Type == FohState.Employees && type == FohState.EmployeeOpenTables)
                    return FohState.Tables.Where(t => !t.Closed && t.EmployeeId == record.Id).Select(Table);
                return FohState.Records(type).Where(r => r.GetInt("PARENT_ID") == record.Id).Select(Record);
            });
        }

        internal static FenviviaObject Terminal(FohTerminal term)
        {
            return new FohObject(name =>
            {
                switch (name)
                {
                    case "ID":
                    case "TERMINAL_ID":
                    case "TERMINALID": return S(term.Id);
                    case "USERNUMBER":
                    case "EMPLOYEE": return S(term.EmployeeId);
                    case "TABLE_ID": return S(term.TableId);
                    case "CHECK_ID": return S(term.CheckId);
                    default: return null;
                }
            }, type =>
            {
                switch (type)
                {
                    case FohState.LocalEmployee:
                        return FohState.Records(FohState.Employees).Where(e => e.Id == term.EmployeeId).Select(Record);
                    case FohState.LocalChecks:
                        return FohState.Tables.SelectMany(t => t.Checks).Where(c => c.Id == term.CheckId).Select(Check);
                    case FohState.LocalTables:
                        return FohState.Tables.Where(t => t.Id == term.TableId).Select(Table);
                    default:
                        return None(type);
                }
            });
        }

        internal static FenviviaObject Table(FohTable table)
        {
            return new FohObject(name =>
            {
                switch (name)
                {
                    case "ID": return S(table.Id);
                    case "TABLEDEF_ID": return S(table.TableDefId);
                    case "NAME": return table.Name;
                    case "EMPLOYEE":
                    case "OWNERID": return S(table.EmployeeId);
                    case "NUM_GUESTS":
                    case "GUESTS": return S(table.Guests);
                    case "CLOSED": return table.Closed ? "1" : "0";
                    default: return null;
                }
            }, type => type == FohState.TableChecks ? table.Checks.Select(Check) : None(type));
        }

        internal static FenviviaObject Check(FohCheck check)
        {
            return new FohObject(name =>
            {
                switch (name)
                {
                    case "ID": return S(check.Id);
                    case "TABLE_ID": return S(check.TableId);
                    case "NUMBER": return S(check.Id);
                    case "CLOSED": return check.Closed ? "1" : "0";
                    case "OPENTIME": return S(check.OpenTime);
                    case "SUBTOTAL": return S(check.Subtotal);
                    case "AMOUNT": return S(check.Total);
                    default: return null;
                }
            }, type =>
            {
                switch (type)
                {
                    case FohState.CheckEntries: return check.Entries.Where(e => !e.Voided).Select(Entry);
                    case FohState.CheckPayments: return check.Payments.Select(p => Plain("ID", p.Id, "TENDER_ID", p.TenderId, "AMOUNT", p.Amount, "TIP", p.Tip));
                    case FohState.CheckPromos: return check.Promos.Select(p => Plain("ID", p.Id, "PROMOTION_ID", p.TypeId, "NAME", p.Name, "AMOUNT", p.Amount, "MGR_NUMBER", p.ManagerId));
                    case FohState.CheckComps: return check.Comps.Select(c => Plain("ID", c.Id, "COMPTYPE_ID", c.TypeId, "NAME", c.Name, "AMOUNT", c.Amount, "MGR_NUMBER", c.ManagerId));
                    default: return None(type);
                }
            });
        }

        internal static FenviviaObject Entry(FohEntry entry)
        {
            return Plain("ID", entry.Id, "DATA", entry.ItemId, "ITEMID", entry.ItemId, "DISP_NAME", entry.Name, "PRICE", entry.Price,
                "LEVEL", entry.Level, "MOD_CODE", entry.ModCode, "SELECTED", entry.Selected ? 1 : 0, "TYPE", 0);
        }

        private static FenviviaObject Plain(params object[] pairs)
        {
            var fields = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                fields[(string)pairs[i]] = S(pairs[i + 1]);
            return new FohObject(name => { string v; return fields.TryGetValue(name, out v) ? v : null; }, None);
        }
    }
}
