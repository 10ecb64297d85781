using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Aloha;
using AtgConnect;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Translator
{
    /// <summary>
    /// Flattens a queried check into display board rows, parents before children: the entries in
    /// check order with their modifiers under them; an entry a promo or comp covers goes under that
    /// promo or comp, which comes just before its first entry (a promo's upsell right under it);
    /// promos and comps that cover no entry come last. Comp and promo prices are negative.
    /// </summary>
    public class CheckEntryExtractor
    {
        private readonly IAlohaEntities _entities;
        private readonly ILogWriter _debout;
        private readonly bool _useLongNames;

        public CheckEntryExtractor(IAlohaEntities entities, ILogWriter debout, bool useLongNames)
        {
            _entities = entities;
            _debout = debout;
            _useLongNames = useLongNames;
        }

        public IList<DisplayBoardEntryDto> GetAllEntries(CheckDto check)
        {
            var result = new List<DisplayBoardEntryDto>();
            if (check == null)
            {
                return result;
            }

            // Covering rows by entry id; an entry both a promo and a comp cover goes under the promo.
            var groups = new List<KeyValuePair<DisplayBoardEntryDto, DisplayBoardEntryDto>>();
            var covering = new Dictionary<uint, DisplayBoardEntryDto>();
            foreach (var promo in check.Promos ?? new List<PromoDto>())
            {
                var row = NewRow(EntrySource.Promo, promo.Id, promo.PromoType != null ? promo.PromoType.Name : promo.Identifier, -promo.Amount, null);
                var upsell = promo.EffectiveUpsell == null ? null
                    : NewRow(EntrySource.Upsell, promo.EffectiveUpsell.Id, promo.EffectiveUpsell.Name, promo.EffectiveUpsell.Price, row);
                groups.Add(new KeyValuePair<DisplayBoardEntryDto, DisplayBoardEntryDto>(row, upsell));
                Cover(covering, promo.EntryIds, row);
            }
            foreach (var comp in check.Comps ?? new List<CompDto>())
            {
                var name = string.IsNullOrEmpty(comp.Name) && comp.EffectiveCompType != null ? comp.EffectiveCompType.Name : comp.Name;
                var row = NewRow(EntrySource.Comp, comp.Id, name, -comp.Amount, null);
                groups.Add(new KeyValuePair<DisplayBoardEntryDto, DisplayBoardEntryDto>(row, null));
                Cover(covering, comp.EntryIds, row);
            }

            foreach (var entry in check.Entries ?? new List<EntryDto>())
            {
                DisplayBoardEntryDto parent;
                covering.TryGetValue(entry.Id, out parent);
                if (parent != null && !result.Contains(parent))
                {
                    AddGroup(result, groups.First(x => x.Key == parent));
                }
                AddEntry(result, entry, parent);
            }
            foreach (var group in groups.Where(x => !result.Contains(x.Key)))
            {
                AddGroup(result, group);
            }

            _debout.Write(LogSeverityLevel.Debug, "Extracted {0} entries from check {1}", result.Count, check.Id);
            return result;
        }

        private static void Cover(IDictionary<uint, DisplayBoardEntryDto> covering, IEnumerable<uint> entryIds, DisplayBoardEntryDto row)
        {
            foreach (var id in (entryIds ?? Enumerable.Empty<uint>()).Where(x => !covering.ContainsKey(x)))
            {
                covering[id] = row;
            }
        }

        private static void AddGroup(List<DisplayBoardEntryDto> result, KeyValuePair<DisplayBoardEntryDto, DisplayBoardEntryDto> group)
        {
            result.Add(group.Key);
            if (group.Value != null)
            {
                result.Add(group.Value);
            }
        }

        private void AddEntry(List<DisplayBoardEntryDto> result, EntryDto entry, DisplayBoardEntryDto parent)
        {
            var row = NewRow(EntrySource.Entry, entry.Id, GetName(entry), entry.Price, parent);
            result.Add(row);
            foreach (var child in entry.Children ?? new List<EntryDto>())
            {
                AddEntry(result, child, row);
            }
        }

        /// <summary>
        /// The item's first long name when long names are on and it has one, else the entry's name.
        /// </summary>
        private string GetName(EntryDto entry)
        {
            if (_useLongNames)
            {
                var item = _entities.FindItem((int)entry.ItemId);
                var longName = item == null ? null : item.LongNames.FirstOrDefault(x => !string.IsNullOrEmpty(x));
                if (longName != null)
                {
                    return longName;
                }
            }
            return entry.DisplayName;
        }

        private static DisplayBoardEntryDto NewRow(EntrySource source, uint id, string name, double price, DisplayBoardEntryDto parent)
        {
            return new DisplayBoardEntryDto
            {
                Id = new EntryIdentifier { Source = source, Id = id },
                Name = name ?? string.Empty,
                Price = price.ToString("F2", CultureInfo.CurrentCulture),
                Parent = parent
            };
        }
    }
}
