using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using AtgConnect.Serialization;
using AtgConnect;
using IxtaRo.OfflineManagement;
using Aloha;

namespace LoyaltyCheckCache
{
    /// <summary>
    /// Answers online-status queries for checks and their loyalty cards: a manual override wins,
    /// otherwise the value comes from cached check data, and any lookup failure answers true
    /// (online).
    /// </summary>
    internal class OfflineCheckFlagsManager : IOfflineCheckFlagsManager
    {
        /// <summary>
        /// Holds a list of fully-populated check data objects obtained by querying the database
        /// for specific checks. This offsets possible performance penalties for checking online
        /// flags on individual check objects.
        /// </summary>
        private readonly Dictionary<uint, CheckDto> cachedCheckData;

        /// <summary>
        /// Holds overwritten online status of checks. If an overwrite value exists for a certain
        /// check, that value will be used instead of values located in check objects.
        /// </summary>
        private readonly Dictionary<uint, bool> checkOnlineOverwriteFlags;

        /// <summary>
        /// Holds overwritten card online status. If an overwrite value exists for a certain
        /// check ID / card number combination, that value will be used instead of values
        /// located in check objects.
        /// The key to use is a combination of the checkID and the card number.
        /// </summary>
        private readonly Dictionary<string, bool> cardAssignedOnlineOverwriteFlags;

        /// <summary>
        /// Connection to database for data retrieval.
        /// </summary>
        private readonly AlohaData dataConnection;

        /// <summary>
        /// Logger for this class.
        /// </summary>
        private readonly ILogWriter log;

        /// <summary>
        /// Initializes a new instance of OfflineCheckFlagsManager class.
        /// </summary>
        public OfflineCheckFlagsManager(ILogWriter logger, AlohaData dataConnection)
        {
            cachedCheckData = new Dictionary<uint, CheckDto>();
            checkOnlineOverwriteFlags = new Dictionary<uint, bool>();
            cardAssignedOnlineOverwriteFlags = new Dictionary<string, bool>();

            this.dataConnection = dataConnection;

            log = logger;
        }

        /// <summary>
        /// Caches the checks data.
        /// </summary>
        /// <param name="checkData">The check data.</param>
        /// <returns>Returns an IDisposable. Dispose should be called on the returned object to remove.</returns>
        public IDisposable CacheCheckData(CheckDto checkData)
        {
            // Replaces any earlier entry for the same check; disposing the returned scope removes
            // the entry whatever instance put it there.
            cachedCheckData[checkData.Id] = checkData;
            return new CheckCacheScope(this, checkData.Id);
        }

        /// <summary>
        /// Caches the check data.
        /// </summary>
        /// <param name="checkID">The check ID.</param>
        /// <returns>Returns an IDisposable. Dispose should be called on the returned object to remove.</returns>
        public IDisposable CacheCheckData(uint checkID)
        {
            // When feature toggle 40 is off, nothing is loaded, so lookups during this scope fall
            // back to the default of true.
            LoadCheck(checkID);
            return new CheckCacheScope(this, checkID);
        }

        /// <summary>
        /// Gets the check online flag.
        /// </summary>
        /// <param name="checkID">The check.</param>
        /// <returns>True if the check was placed while online, false if it was placed in an offline state.</returns>
        public bool GetCheckOnlineFlag(uint checkID)
        {
            log.WriteFunctionStart("GetCheckOnlineFlag", new object[] {checkID});

            bool? checkOnlineFlag = GetCheckOnlineOverwriteFlag(checkID);
            // An override set for this check takes precedence over the check data, even over cards
            // recorded as offline.
            return log.WriteFunctionReturning("GetCheckOnlineFlag", checkOnlineFlag != null ? checkOnlineFlag.Value : GetCheckOnlineFlagFromDatabase(checkID));
        }

        /// <summary>
        /// Gets the check online flag.
        /// </summary>
        /// <param name="checkID">The check.</param>
        /// <param name="cardNumber">The card number.</param>
        /// <returns>
        /// True if the given check was placed while online, false if it was placed while offline.
        /// </returns>
        public bool GetCardAssignedOnlineFlag(uint checkID, string cardNumber)
        {
            log.WriteFunctionStart("GetCardAssignedOnlineFlag", new object[] {checkID, cardNumber});

            bool? cardOnlineFlag = GetCardAssignedOnlineOverwriteFlag(checkID, cardNumber);
            return log.WriteFunctionReturning("GetCardAssignedOnlineFlag", cardOnlineFlag != null ? cardOnlineFlag.Value : GetCardAssignedOnlineFlagFromDatabase(checkID, cardNumber));
        }

        /// <summary>
        /// Stores an override that lasts until PurgeOverwriteFlags is called for the check; a later
        /// call replaces the earlier value.
        /// </summary>
        public void SetCheckOnlineFlag(uint checkID, bool online)
        {
            log.WriteFunctionStart("SetCheckOnlineFlag", new object[] { checkID, online });
            checkOnlineOverwriteFlags[checkID] = online;
        }

        public void SetCardAssignedOnlineFlag(uint checkID, string cardNumber, bool online)
        {
            log.WriteFunctionStart("SetCardAssignedOnlineFlag", new object[] { checkID, cardNumber, online });
            cardAssignedOnlineOverwriteFlags[ConstructCardAssignedOnlineOverwriteFlagKey(checkID, cardNumber)] = online;
            // A card marked offline also forces the whole check offline, but marking a card online
            // leaves the check override unchanged.
            if (!online)
                SetCheckOnlineFlag(checkID, online);
        }

        public void PurgeOverwriteFlags(uint checkID)
        {
            if (checkOnlineOverwriteFlags.ContainsKey(checkID))
            {
                checkOnlineOverwriteFlags.Remove(checkID);
            }

            // The prefix is the check ID followed by a dash, e.g. "12-", so card keys for check 12
            // match but those for check 123 ("123-...") do not.
            string keyPrefix = ConstructCardAssignedOnlineOverwriteFlagKey(checkID, string.Empty);
            // The matching keys are copied with ToList first because removing entries while
            // enumerating the dictionary would throw.
            foreach (string key in cardAssignedOnlineOverwriteFlags.Keys.Where(x => x.StartsWith(keyPrefix)).ToList())
            {
                cardAssignedOnlineOverwriteFlags.Remove(key);
            }
        }

        /// <summary>
        /// Loads the check.
        /// </summary>
        /// <param name="checkID">The check ID.</param>
        private void LoadCheck(uint checkID)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(40))
            {
                log.WriteFunctionStart("LoadCheck", new object[] { checkID });

                try
                {
                    // The path string asks for the check along with its loyalty members and their
                    // card info, which the flag lookups read.
                    byte[] cdata = dataConnection.GetObjectById("Check[.loyalty_members[.card_info]]", (int)checkID);
                    log.Write("Received {0} bytes of data", new object[] { cdata.Length });

                    CheckDto loadedCheck = CheckDto.Deserialize(cdata);

                    cachedCheckData[checkID] = loadedCheck;
                    log.Write("Stored check object for id {0}", new object[] { checkID });
                }
                catch (Exception ex)
                {
                    // A failed load still leaves an entry, with a null value, so the callers'
                    // ContainsKey test passes and they do not retry; reading it then throws and
                    // they answer true.
                    cachedCheckData[checkID] = null;
                    log.WriteException("LoadCheck", ex, "LoadCheck");
                }

                log.WriteFunctionEnd("LoadCheck");
            }
        }

        /// <summary>
        /// Gets the card assigned online flag from the cached check data.
        /// </summary>
        /// <param name="checkID">The check ID.</param>
        /// <param name="cardNumber">The card number.</param>
        /// <returns></returns>
        private bool GetCardAssignedOnlineFlagFromDatabase(uint checkID, string cardNumber)
        {
            try
            {
                // Without a cached entry, the check is cached only for this one call and removed
                // again when the using block ends.
                if (!cachedCheckData.ContainsKey(checkID))
                {
                    log.Write(LogSeverityLevel.Warning, "GetCheckOnlineFlagFromDtoure({0}) called while check was not in cache, possible performance problem.", new object[] { checkID });
                    using (IDisposable autoRemove = CacheCheckData(checkID))
                    {
                        if (!cachedCheckData.ContainsKey(checkID))
                            return true; // Default is true/yes
                        return GetCardAssignedOnlineFlagFromDatabase(checkID, cardNumber);
                    }
                }
                else
                {
                    CheckDto checkData = cachedCheckData[checkID];
                    // Only the first member whose card number matches is used; a card that is not
                    // on the check falls through to the default of true.
                    LoyaltyMemberDto loyaltyMemberDto = checkData.LoyaltyMembers.FirstOrDefault(x => x.CardInfo.CardNumber == cardNumber);
                    if (loyaltyMemberDto != null)
                    {
                        if (loyaltyMemberDto.IsAssignedOnline != null)
                            return loyaltyMemberDto.IsAssignedOnline.Value;
                        // A member without the flag is treated as assigned online.
                        return true; //no flag means legacy scenario
                    }
                }
            }
            catch(Exception ex)
            {
                log.WriteException("GetCheckOnlineFlag", ex, "GetCardAssignedOnlineFlagFromDtoure");
            }
            // Any failure, including a null cached entry or missing card info, is reported as
            // online.
            return true; // Default is true/yes
        }

        /// <summary>
        /// Gets the online flag state from dto.
        /// </summary>
        private bool GetCheckOnlineFlagFromDatabase(uint checkID)
        {
            try
            {
                if (!cachedCheckData.ContainsKey(checkID))
                {
                    log.Write(LogSeverityLevel.Warning, "GetCheckOnlineFlagFromDtoure({0}) called while check was not in cache, possible performance problem.", new object[] { checkID });
                    using (IDisposable autoRemove = CacheCheckData(checkID))
                    {
                        if (!cachedCheckData.ContainsKey(checkID))
                            return true; // Default is true/yes
                        return GetCheckOnlineFlagFromDatabase(checkID);
                    }
                }
                else
                {
                    CheckDto checkData = cachedCheckData[checkID];
                    // The check counts as offline only when some member has IsOnline set to false;
                    // a check with no loyalty members is online.
                    return checkData.LoyaltyMembers.All(loyaltyMemberDto => loyaltyMemberDto.IsOnline == null || loyaltyMemberDto.IsOnline.Value);
                }
            }
            catch (Exception ex)
            {
                log.WriteException("GetCheckOnlineFlag", ex, "GetCheckOnlineFlagFromDtoure");
            }
            return true; // Default is true/yes
        }

        private bool? GetCheckOnlineOverwriteFlag(uint checkID)
        {
            return checkOnlineOverwriteFlags.ContainsKey(checkID) ? checkOnlineOverwriteFlags[checkID] : (bool?)null;
        }

        private string ConstructCardAssignedOnlineOverwriteFlagKey(uint checkID, string cardNumber)
        {
            // The dash separator is what lets PurgeOverwriteFlags find all cards of a check by
            // prefix.
            return string.Format("{0}-{1}", checkID, cardNumber);
        }

        private bool? GetCardAssignedOnlineOverwriteFlag(uint checkID, string cardNumber)
        {
            string flagKey = ConstructCardAssignedOnlineOverwriteFlagKey(checkID, cardNumber);
            return cardAssignedOnlineOverwriteFlags.ContainsKey(flagKey) ? cardAssignedOnlineOverwriteFlags[flagKey] : (bool?)null;
        }
       

        /// <summary>
        /// Removes the check from the cache.
        /// </summary>
        /// <param name="checkID">The check ID.</param>
        private void PurgeCheckData(uint checkID)
        {
            log.WriteFunctionStart("PurgeCheckData", new object[] { checkID });
            if (cachedCheckData.ContainsKey(checkID))
            {
                cachedCheckData.Remove(checkID);
            }
        }

        /// <summary>
        /// Handed back by CacheCheckData so that a using block removes the cached check on exit.
        /// </summary>
        private class CheckCacheScope : IDisposable
        {
            private uint _checkId;
            private OfflineCheckFlagsManager _offlineCheckCache;

            public CheckCacheScope(OfflineCheckFlagsManager offlineCheckCache, uint checkId)
            {
                _checkId = checkId;
                _offlineCheckCache = offlineCheckCache;
            }

            public void Dispose()
            {
                _offlineCheckCache.PurgeCheckData(_checkId);
            }
        }

    }

}
