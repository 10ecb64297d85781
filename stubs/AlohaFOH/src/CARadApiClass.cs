// Stand-in for the POS front-of-house RAD API object of AlohaFOHLib (CARadApiClass): the check,
// entry, comp and promo records it reads from FohState, the display refresh and logout-timer calls,
// and the licence questions, which it answers "not licensed" (it holds no licence). Each call is
// printed; the members it does not carry out are in CARadApiClass.Unsupported.cs.
using System.Linq;
using System.Runtime.InteropServices;

namespace AlohaFOHLib
{
    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D07")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public partial class CARadApiClass
    {
        public CARadApiClass()
        {
            FohState.EnsureLoaded();
        }

        public void InitializeRIT(int p0)
        {
            FohState.Trace("InitializeRIT", p0);
        }

        public void ResetLogoutTimer(int p0)
        {
            FohState.Trace("ResetLogoutTimer", p0);
        }

        public void AtgRefreshDisplay(int p0, int p1)
        {
            FohState.Trace("AtgRefreshDisplay", p0, p1);
        }

        public int GetHaspCode()
        {
            FohState.Trace("GetHaspCode");
            return 0;
        }

        public int GetNumberLicensedTerminals()
        {
            FohState.Trace("GetNumberLicensedTerminals");
            return 0;
        }

        public void GetObjectAttributes(int p0, ref IKeyValuePair[] p1)
        {
            FohState.Trace("GetObjectAttributes", p0, p1 == null ? 0 : p1.Length);
            for (int i = 0; p1 != null && i < p1.Length; i++)
                p1[i].m_Value = FohState.GetAttribute(p1[i].m_ObjectClass, p1[i].m_ObjectId, p1[i].m_Key);
        }

        public void SetObjectAttributes(int p0, ref IKeyValuePair[] p1)
        {
            FohState.Trace("SetObjectAttributes", p0, p1 == null ? 0 : p1.Length);
            foreach (IKeyValuePair pair in p1 ?? new IKeyValuePair[0])
                FohState.SetAttribute(pair.m_ObjectClass, pair.m_ObjectId, pair.m_Key, pair.m_Value);
        }

        public double GetCheckBalance(int p0, int p1)
        {
            FohState.Trace("GetCheckBalance", p0, p1);
            lock (FohState.Lock)
                return FohState.Check(p1).Balance;
        }

        /// <summary>The stand-in rounds no check totals.</summary>
        public bool IsRoundingActive(int p0)
        {
            FohState.Trace("IsRoundingActive", p0);
            return false;
        }

        public int[] GetAllCheckIdsOnTable(int p0, int p1)
        {
            FohState.Trace("GetAllCheckIdsOnTable", p0, p1);
            lock (FohState.Lock)
                return FohState.Table(p1).Checks.Select(c => c.Id).ToArray();
        }

        public CheckObject[] GetCheckObject(int p0, int p1)
        {
            FohState.Trace("GetCheckObject", p0, p1);
            lock (FohState.Lock)
            {
                FohCheck check = FohState.Check(p1);
                return new[] { new CheckObject { OpenTime = check.OpenTime } };
            }
        }

        public EntryObject[] GetEntryObjectsOnCheck(int p0, int p1)
        {
            FohState.Trace("GetEntryObjectsOnCheck", p0, p1);
            lock (FohState.Lock)
                return FohState.Check(p1).Entries.Where(e => !e.Voided).Select(e => new EntryObject { Id = e.Id, ItemId = e.ItemId }).ToArray();
        }

        public EntryObject2[] GetEntryObjects2OnCheck(int p0, int p1)
        {
            FohState.Trace("GetEntryObjects2OnCheck", p0, p1);
            lock (FohState.Lock)
                return FohState.Check(p1).Entries.Where(e => !e.Voided).Select(e => new EntryObject2 { Price = e.Price }).ToArray();
        }

        public EntryObject3[] GetEntryObjects3OnCheck(int p0, int p1)
        {
            FohState.Trace("GetEntryObjects3OnCheck", p0, p1);
            lock (FohState.Lock)
                return FohState.Check(p1).Entries.Where(e => !e.Voided).Select(e => new EntryObject3
                {
                    Id = (uint)e.Id, ItemId = (uint)e.ItemId, DisplayName = e.Name, Price = e.Price, Level = (uint)e.Level,
                    ModCode = (uint)e.ModCode, Seat = (uint)e.Seat, Selected = e.Selected ? 1u : 0u, TermId = (uint)p0, Quantity = 1
                }).ToArray();
        }

        public CompObject[] GetCompObjectOnCheck(int p0, int p1)
        {
            FohState.Trace("GetCompObjectOnCheck", p0, p1);
            lock (FohState.Lock)
                return FohState.Check(p1).Comps.Select(c => new CompObject { Id = (uint)c.Id, CompTypeId = (uint)c.TypeId, Name = c.Name, amount = c.Amount, ManagerNumber = (uint)c.ManagerId }).ToArray();
        }

        public PromoObject[] GetPromoObjectsOnCheck(int p0, int p1)
        {
            FohState.Trace("GetPromoObjectsOnCheck", p0, p1);
            lock (FohState.Lock)
                return FohState.Check(p1).Promos.Select(p => new PromoObject { Id = (uint)p.Id, PromotionId = (uint)p.TypeId, amount = p.Amount, MangerNumber = (uint)p.ManagerId }).ToArray();
        }

        public ICheckEntry[] GetCheckEntries(int p0)
        {
            FohState.Trace("GetCheckEntries", p0);
            lock (FohState.Lock)
                return FohState.Check(p0).Entries.Where(e => !e.Voided).Select(e => new ICheckEntry
                {
                    ItemId = e.ItemId, MenuItemId = e.ItemId, LongDisplayName = e.Name, Price = e.Price, Level = e.Level, ModifierCode = e.ModCode
                }).ToArray();
        }

        public ICheckEntryNewEx[] GetCheckEntriesNewEx(int p0, int p1)
        {
            FohState.Trace("GetCheckEntriesNewEx", p0, p1);
            lock (FohState.Lock)
                return FohState.Check(p1).Entries.Where(e => !e.Voided).Select(e => new ICheckEntryNewEx
                {
                    entryIdEx = e.Id, itemIdEx = e.ItemId, menuItemIdEx = (uint)e.ItemId, displayNameEx = e.Name, longDisplayNameEx = e.Name,
                    priceEx = e.Price, fAmtEx = e.Price, levelEx = (uint)e.Level, modifierCodeEx = (uint)e.ModCode, seatEx = (uint)e.Seat,
                    selectedEx = e.Selected ? 1 : 0, quantityEx = 1, term_idEx = (uint)p0
                }).ToArray();
        }
    }
}
