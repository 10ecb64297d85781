/*
 * Reads loyalty settings for one provider from the application settings tree: colours, texts,
 * barcode lengths, screen flags and a list of comp items. InitSections walks the section chain
 * once and caches each level in static fields, and the public properties call it before reading.
 * Each value is fetched through helpers that log any exception and fall back to an empty string,
 * false or 0. A missing level makes every level below it null, so values under it come back as
 * those fallbacks.
 */
using System;
using System.Collections.Generic;

using TelteBex;
using AppLogging;
using System.Drawing;

namespace RalriNix
{
    /// <summary>
    /// Static access to the loyalty provider settings tree AtgLoyalty &gt; LoyaltyProviders &gt;
    /// Dalrorex &gt; Client &gt; Comps. Every value is read from the settings on each access.
    /// </summary>
    public class DalrorexConfig
    {
        /// <summary>
        /// One comp entry built by GetItemList from a numbered child section of Comps.
        /// </summary>
        public class ItemDetail
        {
            public int Id;
            public string Name;
            public string ThirdPartyDataType;
            public bool MustRedeemInFull;
            public int PointsPerDollar;

            public ItemDetail()
            {
                Id = 0;
                Name = string.Empty;
                ThirdPartyDataType = string.Empty;
                MustRedeemInFull = false;
                // Constructor defaults only; GetItemList overwrites all five fields, and
                // PointsPerDollar there falls back to 0 when the setting is absent.
                PointsPerDollar = 1;
            }
        }

        /// <summary>
        /// Set only once the Comps section is found; until then every property access repeats the
        /// whole section lookup.
        /// </summary>
        private static bool _init = false;

        private static AtgSetting _loyaltySection;
        private static AtgSetting _loyaltyProviderssSection;
        private static AtgSetting _DalrorexSection;
        private static AtgSetting _DalrorexClientSection;
        private static AtgSetting _CompsSection;

        private DalrorexConfig()
        {
        }

        /// <summary>
        /// Each section property calls InitSections first so the cached static field is filled
        /// before it is returned.
        /// </summary>
        public static AtgSetting LoyaltySection
        {
            get
            {
                InitSections();
                return _loyaltySection ;
            }
        }

        public static AtgSetting LoyaltyProviders
        {
            get
            {
                InitSections();
                return _loyaltyProviderssSection ;
            }
        }

        public static AtgSetting Provider
        {
            get
            {
                InitSections();
                return _DalrorexSection;
            }
        }

        public static AtgSetting Client
        {
            get
            {
                InitSections();
                return _DalrorexClientSection; 
            }
        }

        /// <summary>
        /// Reading errors are logged inside GetIntValue, and the property then returns 0.
        /// </summary>
        public static int OpenItemId
        {
            get 
            {
                return GetIntValue( Client, "OpenItemId" );
            }
        }

        public static string OpenItemText
        {
            get
            {
                return GetStringValue( Client, "OpenItemText" );
            }
        }

        public static Color BackColor
        {
            get
            {
                AtgSetting client = Client;
                // Checks for null here because it calls the section directly instead of going
                // through a helper's try/catch; the same fallback colour is used when the section
                // or the key is missing.
                return client == null ? Color.FromArgb( 255, 74, 0, 0 ) : client.GetColorValue( "VelranexBackColor", Color.FromArgb( 255, 74, 0, 0 ) );
            }
        }

        public static Color TextColor
        {
            get
            {
                AtgSetting client = Client;
                return client == null ? Color.White : client.GetColorValue( "VelranexTextColor", Color.White );
            }
        }

        public static string LogoFile
        {
            get
            {
                string retVal = GetStringValue( Client, "VelranexLogoFile" );
                // An empty value is logged on every access but is still returned to the caller.
                if ( string.IsNullOrEmpty( retVal ) )
                {
                    PosLogger.GetLogWriter().Write( LogSeverityLevel.Error, "VelranexLogoFile Text not set in Client Config" );
                }
                return retVal;
            }
        }

        public static bool UseWaitScreen
        {
            get
            {
                return GetBoolValue( Client, "UseWaitScreen" );
            }
        }

        public static int WaitScreenTimeout
        {
            get
            {
                return GetIntValue( Client, "WaitScreenTimeout" );
            }
        }

        public static string WaitScreenText
        {
            get
            {
                return GetStringValue( Client, "WaitScreenText" );
            }
        }
        public static int BarCodeAccountLength
        {
            get
            {
                // The value is read as text so that a missing setting can be logged and defaulted.
                string AccountLength = GetStringValue(Client, "BarCodeAccountLength");
                if (string.IsNullOrEmpty(AccountLength))
                {
                    PosLogger.GetLogWriter().Write(LogSeverityLevel.Error, "BarCodeAccountLength Text not set in Client Config, using default = 9");
                    AccountLength = "9";
                }

                int acctLength = 9;
                // A non-numeric value such as "9a" silently gives 9; "12" gives 12.
                if (!int.TryParse(AccountLength, out acctLength))
                {
                    acctLength = 9;
                }
                return acctLength;
            }
        }

        public static int BarTransactionLength
        {
            get
            {
                // Same handling as BarCodeAccountLength: empty or unparsable text gives 9.
                string TransLength = GetStringValue(Client, "BarTransactionLength");
                if (string.IsNullOrEmpty(TransLength))
                {
                    PosLogger.GetLogWriter().Write(LogSeverityLevel.Error, "BarTransactionLength Text not set in Client Config, using default = 9");
                    TransLength = "9";
                }

                int transLength = 9;
                if (!int.TryParse(TransLength, out transLength))
                {
                    transLength = 9;
                }
                return transLength;
            }
        }
        
        public static bool ShowMemberSearchScreen
        {
            get
            {
                return GetBoolValue( Client, "ShowMemberSearchScreen" );
            }
        }

        public static bool ShowManualEntryScreen
        {
            get
            {
                return GetBoolValue( Client, "ShowManualEntryScreen" );
            }
        }

        public static IList<ItemDetail> Comps
        {
            get
            {
                InitSections();
                // Returns null when the Comps section is missing, has no keys, or reading fails.
                return GetItemList( "Comps", _CompsSection );
            }
        }
        
        /// <summary>
        /// A null parent yields null without logging, so one missing level passes null to every
        /// lookup beneath it; a lookup that throws is logged and also yields null.
        /// </summary>
        private static AtgSetting GetSectionByKey(AtgSetting parentSetting, string key)
        {

            if (parentSetting != null)
            {
                try
                {
                    return parentSetting.GetSettingByKey(key);
                }
                catch (Exception e)
                {
                    string Site = string.Format("DalrorexConfig.GetSettingByKey({0})", key);
                    PosLogger.LogException(Site, e);
                }
            }
            return null;
        }

        /// <summary>
        /// A missing key gives string.Empty through the default argument; any exception thrown
        /// while reading is logged and also gives string.Empty.
        /// </summary>
        private static string GetStringValue( AtgSetting parentSetting, string key )
        {
            try
            {
                return parentSetting.GetStringValue( key, string.Empty );
            }
            catch ( Exception e )
            {
                string Site = string.Format( "DalrorexConfig.GetStringValue({0})", key );
                PosLogger.LogException( Site, e );
            }
            return string.Empty;
        }

        /// <summary>
        /// A missing key gives false; any exception thrown while reading is logged and also gives
        /// false.
        /// </summary>
        private static bool GetBoolValue(AtgSetting parentSetting, string key)
        {
            try
            {
                return parentSetting.GetBoolValue(key, false);
            }
            catch (Exception e)
            {
                string Site = string.Format("AtgICareConfig.GetBoolValue({0})", key);
                PosLogger.LogException(Site, e);
            }
            return false;
        }

        /// <summary>
        /// A missing key gives 0; any exception thrown while reading is logged and also gives 0.
        /// </summary>
        private static int GetIntValue(AtgSetting parentSetting, string key)
        {
            try
            {
                return parentSetting.GetIntValue(key, 0);
            }
            catch (Exception e)
            {
                string Site = string.Format("AtgICareConfig.GetIntValue({0})", key);
                PosLogger.LogException(Site, e);
            }
            return 0;
        }

        /// <summary>
        /// Treats each child key of the section as a numeric item ID. Empty or non-numeric keys are
        /// logged and skipped, and every other key's subsection is read into an ItemDetail.
        /// </summary>
        private static IList<ItemDetail> GetItemList( string sectionName, AtgSetting parentSetting )
        {
            try
            {
                if ( parentSetting != null )
                {
                    IEnumerable<string> keys = parentSetting.GetSettingKeys();

                    if ( !Utils.IsNullOrEmpty( keys ) )
                    {
                        // Counts every key, skipped ones included, and is used only to identify
                        // the entry in log messages.
                        int index = 0;
                        List<ItemDetail> retVal = new List<ItemDetail>();
                        foreach ( string settingKeyString in keys )
                        {
                            if ( string.IsNullOrEmpty( settingKeyString ) )
                            {
                                PosLogger.GetLogWriter().Write( LogSeverityLevel.Error,
                                    "\"{0}\" Section Item {1} is missing key ID (key=\"\")",
                                    sectionName,
                                    index );
                            }
                            else
                            {
                                ItemDetail detail = new ItemDetail();
                                bool convertFail = false;
                                try
                                {
                                    // Serves here only as a check that the key is numeric; Id is
                                    // assigned again from CompId below.
                                    detail.Id = Convert.ToInt32( settingKeyString );
                                }
                                catch ( Exception )
                                {
                                    convertFail = true;
                                    PosLogger.GetLogWriter().Write(
                                        LogSeverityLevel.Warning,
                                        "DalrorexConfig.GetItemList(...) : Exception occured while trying to convert \"{0}\" Section Item {1} key string to Item ID",
                                        sectionName,
                                        index );
                                }
                                if ( !convertFail )
                                {
                                    AtgSetting itemSection = GetSectionByKey( parentSetting, settingKeyString );

                                    int itemValIdIfExists = 0;
                                    // The parsed key is the fallback for CompId, e.g. key "15"
                                    // without a CompId gives Id 15, and with CompId 20 gives 20.
                                    int.TryParse( itemSection.Key, out itemValIdIfExists );

                                    detail.Id = itemSection.GetIntValue( "CompId", itemValIdIfExists );
                                    // An Id of 0 is logged, but the item is still added to the
                                    // list.
                                    if ( detail.Id == 0 )
                                    {
                                        PosLogger.GetLogWriter().Write( LogSeverityLevel.Warning, "Could not get CompId for key {0}", itemSection.Key );
                                    }

                                    detail.Name = GetStringValue( itemSection, "Name" );
                                    detail.ThirdPartyDataType = GetStringValue( itemSection, "ThirdPartyDataType" );
                                    detail.MustRedeemInFull = GetBoolValue( itemSection, "MustRedeemInFull" );
                                    detail.PointsPerDollar = GetIntValue( itemSection, "PointsPerDollar" );

                                    retVal.Add( detail );
                                }
                            }

                            index++;
                        }

                        return retVal;
                    }
                }
            }
            catch ( Exception e )
            {
                PosLogger.LogException( "DalrorexConfig.GetItemList(...)", e );
            }
            // Reached when the section is null, has no keys, or an exception was caught.
            return null;
        }

        /// <summary>
        /// Logs a warning naming the section and returns true when it is null; a non-null section
        /// returns false without logging.
        /// </summary>
        private static bool ConfigMissing( AtgSetting setting, string sectionName )
        {
            if ( setting == null )
            {
                PosLogger.GetLogWriter().Write(
                    2,
                    LogSeverityLevel.Warning,
                    "Could not read section \"{0}\" from AtgTransactionGateWay.cfg",
                    sectionName );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up AtgLoyalty, then LoyaltyProviders, Dalrorex, Client and Comps, each inside the
        /// one before it.
        /// </summary>
        private static void InitSections()
        {
            if ( !_init )
            {
                try
                {
                    // Only the root lookup needs its own try/catch; GetSectionByKey already
                    // catches and logs for the deeper levels.
                    _loyaltySection = AtgSettings.Instance.GetSettingByKey("AtgLoyalty");
                }
                catch ( Exception e )
                {
                    PosLogger.LogException("DalrorexConfig.InitSections()", e);
                }

                _loyaltyProviderssSection = GetSectionByKey(_loyaltySection, "LoyaltyProviders");
                _DalrorexSection = GetSectionByKey(_loyaltyProviderssSection, "Dalrorex");
                _DalrorexClientSection = GetSectionByKey(_DalrorexSection, "Client");

                _CompsSection = GetSectionByKey( _DalrorexClientSection, "Comps" );

                // Marks the cache complete only when the deepest section was found, so an
                // incomplete configuration is looked up and logged again on each later access.
                _init = _CompsSection != null;

                //if any are null, log
                if ( !ConfigMissing( _loyaltySection, "AtgLoyalty" )
                    && !ConfigMissing( _loyaltyProviderssSection, "LoyaltyProviders" )
                    && !ConfigMissing( _DalrorexSection, "Dalrorex" )
                    && !ConfigMissing( _DalrorexClientSection, "Client" ) )
                {
                    ConfigMissing( _CompsSection, "Comps" );
                }
            }
        }
    }
}
