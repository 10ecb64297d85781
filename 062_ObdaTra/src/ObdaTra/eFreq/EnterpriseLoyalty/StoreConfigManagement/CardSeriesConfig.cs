/*
 * Builds and holds a map from card prefix to CardSeriesInfo, which Init fills from the store
 * configuration only when Constants.Loyalty.IsFenviviaConfig is set. Init first groups every
 * seriesRange entry by prefix into a fresh dictionary. It then walks the series list, merging each
 * series' approval and single-use flags into the matching entry, and gives entries without ranges
 * a default range of 0 to 999999999. Get and GetCardSeriesInfoDictionary read the map, so they see
 * an empty map until Init has run.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using ObdaTra.MemberLink_v14_5;
using DaltaDex.eFreq.EnterpriseLoyalty;
using VelroTec;
using Fenvivia.Ixtafen.Loyalty.Server.Api;

namespace ObdaTra.eFreq.EnterpriseLoyalty.StoreConfigManagement
{
    public class CardSeriesConfig
    {
        /// <summary>
        /// Init replaces this field with a new dictionary rather than clearing it, so a dictionary
        /// handed out earlier by GetCardSeriesInfoDictionary keeps its old contents.
        /// </summary>
        private Dictionary<string, CardSeriesInfo> _cardSeriesList;
        private readonly ILogWriter _debugWriter;
        private readonly StoreConfiguration _storeConfiguration;

        public CardSeriesConfig(StoreConfiguration storeConfiguration, ILogWriter deboutWriter)
        {
            _cardSeriesList = new Dictionary<string, CardSeriesInfo>();
            _storeConfiguration = storeConfiguration;
            _debugWriter = deboutWriter;
        }

        public void Init()
        {
            // Outside the FENVIVIA setup, Init does nothing and the map stays as it was.
            if (Constants.Loyalty.IsFenviviaConfig)
            {
                try
                {
                    Dictionary<string, CardSeriesInfo> cardSeriesList = new Dictionary<string, CardSeriesInfo>();
                    foreach (SeriesRangeInfo seriesRange in _storeConfiguration.seriesRange)
                    {
                        // Lookups read the new dictionary, so several ranges with one prefix end
                        // up in one CardRanges list.
                        CardSeriesInfo cardSeriesInfo = null;
                        cardSeriesList.TryGetValue(seriesRange.rangePrefix, out cardSeriesInfo);
                        if (cardSeriesInfo == null)
                        {
                            cardSeriesInfo = new CardSeriesInfo();
                            cardSeriesInfo.CardRanges = new List<CardRange>();
                        }
                        cardSeriesInfo.Prefix = seriesRange.rangePrefix;
                        CardRange cardRange = new CardRange();
                        cardRange.RangeEnd = seriesRange.rangeEndNumber;
                        cardRange.RangeStart = seriesRange.rangeStartNumber;
                        cardSeriesInfo.CardRanges.Add(cardRange);
                        _debugWriter.Write("CardSeriesConfig.Init - CardSeries Prefix={0}, Range Start={1}, End={2}", cardSeriesInfo.Prefix, cardRange.RangeStart, cardRange.RangeEnd);

                        if (cardSeriesList.ContainsKey(seriesRange.rangePrefix))
                        {
                             cardSeriesList[seriesRange.rangePrefix] = cardSeriesInfo; 
                        }
                        else
                        { 
                             cardSeriesList.Add(seriesRange.rangePrefix, cardSeriesInfo); 
                        }
                        // The field is pointed at the new map on each pass, so it is swapped only
                        // once at least one range exists. With no ranges, the series loop below
                        // merges into whatever map the field already held. If an exception stops
                        // Init midway, the field keeps the partly built map.
                        _cardSeriesList = cardSeriesList;
                    }

                    foreach (SeriesInfo series in _storeConfiguration.series)
                    {
                        // Reads through _cardSeriesList, which now holds the grouped ranges, so a
                        // series reuses the CardRanges of its prefix. Example: ranges A 100-199
                        // and A 500-599 plus series A and B give A two ranges and B the single
                        // default range 0 to 999999999.
                        CardSeriesInfo cardSeriesInfo = Get(series.prefix);
                        if (cardSeriesInfo == null)
                        {
                            cardSeriesInfo = new CardSeriesInfo();
                            cardSeriesInfo.CardRanges = new List<CardRange>();
                            cardSeriesInfo.CardRanges.Add(new CardRange() { RangeEnd = 999999999, RangeStart = 0 });
                        }
                        else
                        {
                            // An existing entry with an empty CardRanges list gets the same full
                            // default range as a new series.
                            if (cardSeriesInfo.CardRanges.Count < 1)
                            {
                                cardSeriesInfo.CardRanges = new List<CardRange>();
                                cardSeriesInfo.CardRanges.Add(new CardRange() { RangeEnd = 999999999, RangeStart = 0 });
                            }
                        }
                        cardSeriesInfo.Prefix = series.prefix;
                        cardSeriesInfo.RequireManagerApproval = series.requireManagerApproval;
                        cardSeriesInfo.SingleUseFlag = series.singleUseFlag;
                        // Upserts, so if a prefix appears twice in series, the flags from its last
                        // occurrence win.
                        Add(series.prefix, cardSeriesInfo);
                    }
                    _debugWriter.Write("CardSeriesConfig.Init - CardSeries count={0}", _cardSeriesList.Count);
                }
                catch (Exception e)
                {
                    // Exceptions are logged and swallowed, so Init returns normally with a
                    // possibly partial map.
                    _debugWriter.WriteException("CardSeriesConfig.Init", e, "Init", 133);
                }
            }
        }

        private void Add(string cardSeries, CardSeriesInfo data)
        {
            if (_cardSeriesList.ContainsKey(cardSeries))
            {
                _cardSeriesList[cardSeries] = data;
            }
            else
            {
                _cardSeriesList.Add(cardSeries, data);
            }
        }

        private void Remove(string cardSeries)
        {
            _cardSeriesList.Remove(cardSeries);
        }

        /// <summary>
        /// Returns null for an unknown prefix instead of throwing, but a null key still makes
        /// Dictionary throw ArgumentNullException.
        /// </summary>
        public CardSeriesInfo Get(string cardSeries)
        {
            CardSeriesInfo cardSeriesInfo = null;
            _cardSeriesList.TryGetValue(cardSeries, out cardSeriesInfo);
            return cardSeriesInfo;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so Get sees any changes a caller makes to it.
        /// </summary>
        public Dictionary<string, CardSeriesInfo> GetCardSeriesInfoDictionary()
        {
            return _cardSeriesList;
        }
    }
}
