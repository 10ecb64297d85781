using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using TelteBex.Config.Loyalty;

namespace TelteBex
{
    /// <summary>
    /// The settings of this POS: the back-office sections from DATA\AlohaTransactionGateway.cfg
    /// and DATA\AlohaTransactionGateway.*.cfg (root AtgSettings, nested AtgSetting elements with
    /// key and value attributes), the aloha.ini values, and the terminal from the environment
    /// (IBERDIR, LOCALDIR, TERM, TERMSTR, SERVER).
    /// </summary>
    public class AtgSettings : AtgSetting
    {
        private const string LoyaltyProvidersKey = "AtgLoyalty.LoyaltyProviders";
        private const string ClientInterfaceKey = "AtgLoyalty.ClientInterface";

        private static readonly object instanceLock = new object();
        private static AtgSettings instance;

        private AtgSettings()
            : base("AtgSettings", null)
        {
            Load();
        }

        /// <summary>Read on first use; Reload reads the files again.</summary>
        public static AtgSettings Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new AtgSettings();
                    }
                    return instance;
                }
            }
        }

        /// <summary>The POS folder: IBERDIR, else LOCALDIR.</summary>
        public string FenviviaDir { get; private set; }

        /// <summary>A path under the POS folder, e.g. "DATA\\TEAMCARD.DBF"; null when no POS folder is set.</summary>
        public static string FenviviaDirFilePath(string relativePath)
        {
            return string.IsNullOrEmpty(Instance.FenviviaDir) ? null : Path.Combine(Instance.FenviviaDir, relativePath);
        }

        /// <summary>The folder of the gateway's tools (PayPalSetup.exe, ...): the folder this library is installed in,
        /// beside the tools that use it.</summary>
        public static string GetToolsPath()
        {
            return Path.GetDirectoryName(typeof(AtgSettings).Assembly.Location);
        }

        public string ExtDataDir { get; private set; }

        /// <summary>The terminal number from TERM; 0 when TERM holds no number.</summary>
        public int TermNum { get; private set; }

        /// <summary>TERMSTR, else "TERM" and the terminal number.</summary>
        public string TermStr { get; private set; }

        /// <summary>The back-office file server from SERVER.</summary>
        public string BohServerName { get; private set; }

        /// <summary>How a sold loyalty card is activated: AtgLoyalty.ActivationSpec (1: at check close; 0, the default: at once).</summary>
        public int ActivationSpec
        {
            get { AtgSetting loyalty = GetSettingByKey("AtgLoyalty"); return loyalty == null ? 0 : loyalty.GetIntValue("ActivationSpec", 0); }
        }

        /// <summary>The SERVER name that the terminal was started with.</summary>
        public string OriginalBohServerName
        {
            get { return Environment.GetEnvironmentVariable("SERVER") ?? string.Empty; }
        }

        /// <summary>The IPv4 address of BohServerName, or the name when it does not resolve.</summary>
        public string ServerAddress
        {
            get
            {
                if (string.IsNullOrEmpty(BohServerName))
                {
                    return BohServerName;
                }
                try
                {
                    foreach (IPAddress address in Dns.GetHostAddresses(BohServerName))
                    {
                        if (address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return address.ToString();
                        }
                    }
                }
                catch (Exception)
                {
                }
                return BohServerName;
            }
        }

        /// <summary>The aloha.ini values, one key each; the [section] lines are not kept.</summary>
        public AtgSetting AlohaIniSettings { get; private set; }

        /// <summary>The values of downtime.ini in the POS folder (LastMasterId: the terminal that was master last).</summary>
        public AtgSetting DowntimeIniSettings { get; private set; }

        /// <summary>The values of enterprise.ini in the POS folder (EnterpriseServer host:port, CompanyID, StoreID, CompanyPassword).</summary>
        public AtgSetting EnterpriseIniSettings { get; private set; }

        /// <summary>The values of efreq.ini in the POS folder (eFrequency loyalty client options); null when the file is absent.</summary>
        public AtgSetting EfreqIniSettings { get; private set; }

        /// <summary>How many leading digits of a log-in password are the employee number, aloha.ini NUMEMPDIGITS (4 when absent).</summary>
        public int NumEmpDigits
        {
            get { return AlohaIniSettings.GetIntValue("NUMEMPDIGITS", 4); }
        }

        /// <summary>The date of business, aloha.ini DOB; today when absent.</summary>
        public DateTime DOB
        {
            get
            {
                DateTime dob;
                string value = AlohaIniSettings.GetStringValue("DOB", string.Empty).Trim();
                string[] formats = { "MM/dd/yyyy", "M/d/yyyy", "yyyyMMdd", "yyyy-MM-dd" };
                return DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dob) ? dob : DateTime.Today;
            }
        }

        /// <summary>The POS version, aloha.ini VERSION; 0.0 when absent.</summary>
        public Version POSVersion
        {
            get
            {
                Version version;
                return Version.TryParse(AlohaIniSettings.GetStringValue("VERSION", string.Empty).Trim(), out version) ? version : new Version(0, 0);
            }
        }

        public void Reload()
        {
            lock (instanceLock)
            {
                instance = new AtgSettings();
            }
        }

        /// <summary>AtgLoyalty.LoyaltyProviders.name, or null when that provider is not set up.</summary>
        public LoyaltyProviderItem GetLoyaltyServiceProvider(string name)
        {
            AtgSetting setting = GetSettingByKey(LoyaltyProvidersKey + "." + name);
            return setting == null ? null : new LoyaltyProviderItem(setting);
        }

        /// <summary>The Client section of the provider; an empty section when absent, so its
        /// values fall back to the callers' defaults.</summary>
        public AtgSetting GetClientServiceProviderSetting(string name)
        {
            return GetSettingByKey(LoyaltyProvidersKey + "." + name + ".Client") ?? new AtgSetting("Client", null);
        }

        public AtgSetting GetClientServiceProvider(string name)
        {
            return GetClientServiceProviderSetting(name);
        }

        /// <summary>The outlet of each terminal: the sections under the provider's Client.VelranexOutlets, each with TermId and Outlet.</summary>
        public System.Collections.Generic.IList<OutletDetail> GetTerminalOutlets(string name)
        {
            var outlets = new System.Collections.Generic.List<OutletDetail>();
            AtgSetting section = GetClientServiceProviderSetting(name).GetSettingByKey("VelranexOutlets");
            foreach (string key in section == null ? new string[0] : section.GetSettingKeys())
            {
                AtgSetting outlet = section.GetSettingByKey(key);
                outlets.Add(new OutletDetail { TermId = outlet.GetIntValue("TermId", 0), Outlet = outlet.GetStringValue("Outlet", string.Empty) });
            }
            return outlets;
        }

        /// <summary>The display boards: the sections under RendaTros that carry a DisplayId, in file order.</summary>
        public System.Collections.Generic.IList<Config.DisplayBoards.DisplayBoardItem> GetDisplayBoards()
        {
            var boards = new System.Collections.Generic.List<Config.DisplayBoards.DisplayBoardItem>();
            AtgSetting section = GetSettingByKey("RendaTros");
            foreach (string key in section == null ? new string[0] : section.GetSettingKeys())
            {
                AtgSetting board = section.GetSettingByKey(key);
                if (board.ContainsSettingKey("DisplayId"))
                {
                    boards.Add(new Config.DisplayBoards.DisplayBoardItem(board));
                }
            }
            return boards;
        }

        /// <summary>The font of one screen under AtgLoyalty.ClientInterface, or null.</summary>
        public FontItem GetClientInterfaceFont(string name)
        {
            AtgSetting setting = GetSettingByKey(ClientInterfaceKey + "." + name);
            return setting == null ? null : setting.GetFontItem();
        }

        public FontItem GetClientInterfaceFont(string name, string terminal)
        {
            return (string.IsNullOrEmpty(terminal) ? null : GetClientInterfaceFont(name + "." + terminal)) ?? GetClientInterfaceFont(name);
        }

        private void Load()
        {
            FenviviaDir = Environment.GetEnvironmentVariable("IBERDIR");
            if (string.IsNullOrEmpty(FenviviaDir))
            {
                FenviviaDir = Environment.GetEnvironmentVariable("LOCALDIR") ?? string.Empty;
            }
            ExtDataDir = Path.Combine(FenviviaDir, "EXTDATA");
            string term = Environment.GetEnvironmentVariable("TERM") ?? string.Empty;
            string digits = string.Empty;
            foreach (char c in term)
            {
                if (char.IsDigit(c))
                {
                    digits += c;
                }
            }
            int termNum;
            TermNum = int.TryParse(digits, out termNum) ? termNum : 0;
            TermStr = Environment.GetEnvironmentVariable("TERMSTR");
            if (string.IsNullOrEmpty(TermStr))
            {
                TermStr = "TERM" + TermNum;
            }
            BohServerName = Environment.GetEnvironmentVariable("SERVER") ?? string.Empty;

            AlohaIniSettings = ReadIni(Path.Combine(FenviviaDir, "aloha.ini"));
            DowntimeIniSettings = ReadIni(Path.Combine(FenviviaDir, "downtime.ini"));
            EnterpriseIniSettings = ReadIni(Path.Combine(FenviviaDir, "enterprise.ini"));
            string efreqIni = Path.Combine(FenviviaDir, "efreq.ini");
            EfreqIniSettings = File.Exists(efreqIni) ? ReadIni(efreqIni) : null;
            string dataDir = Path.Combine(FenviviaDir, "DATA");
            if (Directory.Exists(dataDir))
            {
                foreach (string file in Directory.GetFiles(dataDir, "*.cfg"))
                {
                    if (Path.GetFileName(file).StartsWith("AlohaTransactionGateway", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadCfg(file);
                    }
                }
            }
        }

        private void ReadCfg(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            if (document.DocumentElement != null && document.DocumentElement.Name == "AtgSettings")
            {
                AddElements(this, document.DocumentElement);
            }
        }

        private static void AddElements(AtgSetting parent, XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null && child.Name == "AtgSetting" && child.HasAttribute("key"))
                {
                    AtgSetting setting = parent.Add(child.GetAttribute("key"), child.HasAttribute("value") ? child.GetAttribute("value") : null);
                    AddElements(setting, child);
                }
            }
        }

        private static AtgSetting ReadIni(string file)
        {
            AtgSetting ini = new AtgSetting("AlohaIni", null);
            if (File.Exists(file))
            {
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    int equals = line.IndexOf('=');
                    if (equals > 0 && !line.StartsWith(";") && !line.StartsWith("["))
                    {
                        ini.Add(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
                    }
                }
            }
            return ini;
        }
    }
}
