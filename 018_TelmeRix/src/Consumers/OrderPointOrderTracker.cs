/*
 * Keeps a running picture of one check for a display board, built from add, delete, update and
 * start-order messages. Each Update overload except the StartOrderDto one first copies the check's
 * subtotal, tax and id, then routes the entry by its source. Comps and promos go into their own
 * lists and also become display entries, while plain entries and upsells go only into the entry
 * list. A child entry raises its parent comp's or promo's item count, or is moved to just below a
 * parent entry, one level deeper. All state lives in one DisplayUpdateData object, which Data
 * exposes and Reset replaces.
 */
namespace TelmeRix.Consumers
{
    using TelmeRix.Data;

    using SybeDorDisplayBoard;
    using DisplayEntryObject2 = CybeLor.DisplayEntryObject2;

    using System.Collections.Generic;
    using System.Linq;

    public class OrderPointOrderTracker
	{
	    /// <summary>
	    /// Reset and StartOrderDto both swap in a fresh instance, so a caller holding an earlier
	    /// Data reference keeps the old object.
	    /// </summary>
	    private DisplayUpdateData _data = InitializeData();

	    public OrderPointOrderTracker()
	    {
	        _data = InitializeData();
	    }

	    /// <summary>
	    /// Every list and the promo-to-item map start empty, so the add and remove paths can use
	    /// them without null checks.
	    /// </summary>
	    private static DisplayUpdateData InitializeData()
	    {
	        return new DisplayUpdateData
        {
            CheckComps = new List<DisplayCompObject>(),
            CheckEntries = new List<DisplayEntryObject2>(),
            CheckPromos = new List<DisplayPromoObject>(),
            PromoItemIds = new Dictionary<int, List<int>>()
        };
	    }

	    public void Reset()
	    {
	        _data = InitializeData();
	    }

	    public void Update(AddItemDto dto)
	    {
	        // Totals are copied before the entry is handled, so an entry whose source matches no
	        // case still refreshes subtotal, tax and check id.
	        UpdateCheckData(dto);
	        Update(dto.Entry);
	    }

	    private void Update(DisplayBoardEntryDto entry)
	    {
	        switch (entry.Id.Source)
	        {
                case EntrySource.Comp:
                    // Comp prices are stripped of every '-', so "-2.50" becomes "2.50" for both
                    // the comp amount and the display entry.
                    entry.Price = entry.Price.Replace("-", "");
                    AddComp(entry);
                    AddEntry(entry);
                    break;
                case EntrySource.Entry:
                case EntrySource.Upsell:
                    AddEntry(entry);
                    break;
                case EntrySource.Promo:
                    AddPromo(entry);
                    AddEntry(entry);
                    break;
	        }
	    }

	    /// <summary>
	    /// The price is parsed strictly, so empty or non-numeric text throws before anything is
	    /// stored. Math.Abs keeps the amount positive whatever the sign.
	    /// </summary>
	    private void AddPromo(DisplayBoardEntryDto entry)
	    {
	        var promo = new DisplayPromoObject
	        {
	            Id = entry.Id.Id,
	            Ident = entry.Name,
	            amount = System.Math.Abs(double.Parse(entry.Price))
	        };
	        _data.CheckPromos.Add(promo);
	        // Starts an empty item list for this promo, or overwrites an existing one.
	        // AddToParentEntry fills it as plain entries are added under the promo.
	        _data.PromoItemIds[(int) promo.Id] = new List<int>();
	    }

	    private void AddComp(DisplayBoardEntryDto entry)
	    {
	        var comp = new DisplayCompObject
                    {
                        Id = entry.Id.Id,
                        Name = entry.Name,
                        amount = double.Parse(entry.Price)
                    };
	        _data.CheckComps.Add(comp);
	    }

	    /// <summary>
	    /// Takes the add, delete and update messages alike. The strict parse means a non-numeric
	    /// subtotal or tax throws before the entry itself is touched.
	    /// </summary>
	    private void UpdateCheckData(DisplayBoardTaxTotalMessageDto dto)
	    {
	        _data.SubTotal = double.Parse(dto.Subtotal);
	        _data.Tax = double.Parse(dto.Tax);
	        _data.CheckId = dto.CheckId;
	    }

	    private void AddEntry(DisplayBoardEntryDto entry)
	    {
	        // Each addition becomes one line of quantity 1, and the one name fills all three
	        // display names. ModCode is 1 for a child and 0 for a top-level item.
	        var displayEntry = new DisplayEntryObject2
                {
                    Id = entry.Id.Id,
                    DisplayName = entry.Name,
                    DisplayLongName = entry.Name,
                    DisplayChitName = entry.Name,
                    DisplayPrice = entry.Price,
                    Quantity = 1,
                    Price = GetAmount(entry.Price),
                    ModCode = (uint) (entry.Parent == null ? 0 : 1)
                };
	        // The entry is appended at the end. A child of a plain entry is then moved into place
	        // by AddToParentEntry.
	        _data.CheckEntries.Add(displayEntry);

            if (entry.Parent != null)
            {
                AddToParentEntry(entry.Parent, entry);
            }
	    }

	    /// <summary>
	    /// Null, empty or unparsable text gives 0.0, so "abc" yields 0.0 while "3.5" yields 3.5.
	    /// </summary>
	    private double GetAmount(string price)
	    {
	        if (string.IsNullOrEmpty(price))
	        {
	            return 0.0;
	        }

	        double amount;
	        if (double.TryParse(price, out amount))
	        {
	            return amount;
	        }
            
	        return 0.0;
	    }

	    private void AddToParentEntry(DisplayBoardEntryDto parent, DisplayBoardEntryDto child)
        {
            if (parent == null) { return; }

            switch (parent.Id.Source)
            {
                case EntrySource.Comp:
                    ModifyComp(parent.Id.Id, x => x.NumItems++);
                    break;
                case EntrySource.Entry:
                    // The child was just appended by AddEntry, so it is taken out here and put
                    // back directly after its parent.
                    DisplayEntryObject2 childEntry = _data.CheckEntries.First(x => x.Id == child.Id.Id);
                    _data.CheckEntries.Remove(childEntry);
                    // The nullable cast makes FirstOrDefault return null rather than 0 when no
                    // entry has the parent's id.
                    int? index = _data.CheckEntries.Select((obj, idx) => new { obj, idx }).Where(x => x.obj.Id == parent.Id.Id).Select(x => (int?) x.idx).FirstOrDefault();
                    if (!index.HasValue)
                    {
                        // A parent not yet listed is added first, recursively if it has a parent
                        // of its own, and is then looked up again.
                        AddEntry(parent);
                        index = _data.CheckEntries.Select((obj, idx) => new { obj, idx }).Where(x => x.obj.Id == parent.Id.Id).Select(x => (int?) x.idx).FirstOrDefault();
                    }
                    // For example, a parent at index 2 with Level 1 puts the child at index 3 with
                    // Level 2.
                    childEntry.Level = _data.CheckEntries[index.Value].Level + 1;
                    _data.CheckEntries.Insert(index.Value + 1, childEntry);
                    break;
                case EntrySource.Promo:
                    ModifyPromo(parent.Id.Id, x => x.NumItems++);
                    // Only plain entries are recorded as promo items; other children under a promo
                    // only raise NumItems.
                    if (child.Id.Source == EntrySource.Entry)
                    {
                        _data.AddPromoItemId((int) parent.Id.Id, (int) child.Id.Id);
                    }
                    break;
            }
        }

	    /// <summary>
	    /// The action runs on every comp with that id, so duplicates all change and an unknown id
	    /// changes nothing.
	    /// </summary>
	    private void ModifyComp(uint id, System.Action<DisplayCompObject> updateAction)
	    {
	        foreach (DisplayCompObject comp in _data.CheckComps.Where(x => x.Id == id))
	        {
	            updateAction(comp);
	        }
	    }

	    private void ModifyPromo(uint id, System.Action<DisplayPromoObject> updateAction)
	    {
	        foreach (DisplayPromoObject promo in _data.CheckPromos.Where(x => x.Id == id))
	        {
	            updateAction(promo);
	        }
	    }

	    public void Update(DeleteItemDto dto)
	    {
	        UpdateCheckData(dto);
	        RemoveEntry(dto.Entry);
	    }

        private void RemoveEntry(DisplayBoardEntryDto entry)
        {
            switch (entry.Id.Source)
            {
                case EntrySource.Entry:
                case EntrySource.Upsell:
                    _data.CheckEntries.RemoveAll(x => x.Id == entry.Id.Id);
                    // The deleted item's id is dropped from each promo's item list.
                    foreach (int promoId in _data.PromoItemIds.Keys)
                    {
                        if (_data.PromoItemIds[promoId].Contains((int) entry.Id.Id))
                        {
                            _data.PromoItemIds[promoId].Remove((int) entry.Id.Id);
                        }
                    }
                    break;
                case EntrySource.Comp:
                    _data.CheckEntries.RemoveAll(x => x.Id == entry.Id.Id);
                    _data.CheckComps.RemoveAll(x => x.Id == entry.Id.Id);
                    break;
                case EntrySource.Promo:
                    _data.CheckEntries.RemoveAll(x => x.Id == entry.Id.Id);
                    _data.CheckPromos.RemoveAll(x => x.Id == entry.Id.Id);
                    _data.PromoItemIds.Remove((int) entry.Id.Id);
                    break;
                default:
                    throw new System.NotSupportedException();
            }

            // Parent counts are adjusted after removal. RemoveFromParent ignores a plain-entry
            // parent, so that parent's list position stays as it is.
            if (entry.Parent != null)
            {
                RemoveFromParent(entry.Parent, entry);
            }
        }

	    private void RemoveFromParent(DisplayBoardEntryDto parent, DisplayBoardEntryDto child)
	    {
	        if (parent == null) { return; }

            switch (parent.Id.Source)
            {
                case EntrySource.Comp:
                    ModifyComp(parent.Id.Id, x => x.NumItems--);
                    break;
                case EntrySource.Promo:
                    ModifyPromo(parent.Id.Id, x => x.NumItems--);
                    break;
            }
        }

        public void Update(UpdateItemDto dto)
        {
            UpdateCheckData(dto);

            // When the source is unchanged the item is edited in place and keeps its position in
            // each list.
            if (dto.OriginalEntry.Id.Source == dto.ChangedEntry.Id.Source)
            {
                if (dto.OriginalEntry.Id.Source == EntrySource.Promo) { UpdatePromo(dto); }
                else if (dto.OriginalEntry.Id.Source == EntrySource.Comp) { UpdateComp(dto); }

                UpdateEntry(dto.OriginalEntry, dto.ChangedEntry);
            }
            else
            {
                // When the source changes, only comp and promo sides are acted on: an original
                // comp or promo is removed, and a new comp or promo is added as a display entry.
                if (dto.OriginalEntry.Id.Source == EntrySource.Comp || dto.OriginalEntry.Id.Source == EntrySource.Promo)
                {
                    RemoveEntry(dto.OriginalEntry);
                }

                if (dto.ChangedEntry.Id.Source == EntrySource.Comp || dto.ChangedEntry.Id.Source == EntrySource.Promo)
                {
                    AddEntry(dto.ChangedEntry);
                }
            }
        }

	    private void UpdateComp(UpdateItemDto dto)
	    {
	        // Both prices are stripped as on add, so the stored amount stays positive.
	        dto.OriginalEntry.Price = dto.OriginalEntry.Price.Replace("-", "");
	        dto.ChangedEntry.Price = dto.ChangedEntry.Price.Replace("-", "");

	        int compIndex = _data.CheckComps.FindIndex(x => x.Id == dto.OriginalEntry.Id.Id);
            DisplayCompObject comp = _data.CheckComps[compIndex];
            _data.CheckComps.RemoveAt(compIndex);

            comp.Name = dto.ChangedEntry.Name;
            comp.amount = double.Parse(dto.ChangedEntry.Price);
            comp.Id = dto.ChangedEntry.Id.Id;

	        // Reinserting at the same index keeps the comp's place in the list.
	        _data.CheckComps.Insert(compIndex, comp);
	    }

	    private void UpdatePromo(UpdateItemDto dto)
	    {
            int promoIndex = _data.CheckPromos.FindIndex(x => x.Id == dto.OriginalEntry.Id.Id);
            DisplayPromoObject promo = _data.CheckPromos[promoIndex];
            _data.CheckPromos.RemoveAt(promoIndex);

	        promo.Ident = dto.ChangedEntry.Name;
            promo.amount = System.Math.Abs(double.Parse(dto.ChangedEntry.Price));
	        promo.Id = dto.ChangedEntry.Id.Id;

            // When the promo id changes, its item list moves to the new key so that later
            // deletions still find it.
            if (dto.OriginalEntry.Id.Id != dto.ChangedEntry.Id.Id)
            {
                _data.PromoItemIds[(int)dto.ChangedEntry.Id.Id] = _data.PromoItemIds[(int)dto.OriginalEntry.Id.Id];
                _data.PromoItemIds.Remove((int)dto.OriginalEntry.Id.Id);
            }

            _data.CheckPromos.Insert(promoIndex, promo);
	    }

	    /// <summary>
	    /// Only the display name, price text and id change. Price, Level and the long and chit
	    /// names stay as first added.
	    /// </summary>
	    private void UpdateEntry(DisplayBoardEntryDto originalEntry, DisplayBoardEntryDto changedEntry)
	    {
	        int entryIndex = _data.CheckEntries.FindIndex(x => x.Id == originalEntry.Id.Id);
            DisplayEntryObject2 entry = _data.CheckEntries[entryIndex];
            _data.CheckEntries.RemoveAt(entryIndex);

            entry.DisplayName = changedEntry.Name;
            entry.DisplayPrice = changedEntry.Price;
	        entry.Id = changedEntry.Id.Id;

	        _data.CheckEntries.Insert(entryIndex, entry);
	    }

	    public DisplayUpdateData Data
	    {
	        get { return _data; }
	    }


	    /// <summary>
	    /// A new order discards all earlier entries before the check and terminal ids are recorded.
	    /// </summary>
	    public void Update(StartOrderDto dto)
        {
            Reset();
            _data.CheckId = dto.CheckId;
            _data.TerminalId = dto.TermId;
        }
	}
}
