namespace Fenvivia.Ixtafen.Loyalty.Server
{

    /// <summary>
    /// ISO 4217 Alpha 3-Numeric Currenty Codes (http://en.wikipedia.org/wiki/ISO_4217).
    /// 
    /// Retrieved from http://www.currency-iso.org/en/tables/table-a1.html on January 23, 2012
    /// </summary>
    public static class CurrencyCodes
    {
        /// <summary>
        /// Anguilla : East Caribbean Dollar
        /// </summary>
        public const int ANGUILLA_EAST_CARIBBEAN_DOLLAR = 951;

        /// <summary>
        /// Antigua and Barbuda : East Caribbean Dollar
        /// </summary>
        public const int ANTIGUA_AND_BARBUDA_EAST_CARIBBEAN_DOLLAR = 951;

        /// <summary>
        /// Argentina : Argentine Peso
        /// </summary>
        public const int ARGENTINA_ARGENTINE_PESO = 32;

        /// <summary>
        /// Aruba : Aruban Guilder
        /// </summary>
        public const int ARUBA_ARUBAN_GUILDER = 533;

        /// <summary>
        /// Australia : Australian Dollar
        /// </summary>
        public const int AUSTRALIA_AUSTRALIAN_DOLLAR = 36;

        /// <summary>
        /// Bahamas : Bahamian Dollar
        /// </summary>
        public const int BAHAMAS_BAHAMIAN_DOLLAR = 44;

        /// <summary>
        /// Barbados : Barbados Dollar
        /// </summary>
        public const int BARBADOS_BARBADOS_DOLLAR = 52;

        /// <summary>
        /// Belize : Belize Dollar
        /// </summary>
        public const int BELIZE_BELIZE_DOLLAR = 84;

        /// <summary>
        /// Brazil : Brazilian Real
        /// </summary>
        public const int BRAZIL_BRAZILIAN_REAL = 986;

        /// <summary>
        /// Canada : Canadian Dollar
        /// </summary>
        public const int CANADA_CANADIAN_DOLLAR = 124;

        /// <summary>
        /// Cayman Islands : Cayman Islands Dollar
        /// </summary>
        public const int CAYMAN_ISLANDS_CAYMAN_ISLANDS_DOLLAR = 136;

        /// <summary>
        /// Chile : Chilean Peso
        /// </summary>
        public const int CHILE_CHILEAN_PESO = 152;

        /// <summary>
        /// Chile : Unidades de fomento
        /// </summary>
        public const int CHILE_UNIDADES_DE_FOMENTO = 990;

        /// <summary>
        /// Columbia : Columbian Peso
        /// </summary>
        public const int COLUMBIA_COLUMBIAN_PESO = 170;

        /// <summary>
        /// Costa Rica : Costa Rican Colon
        /// </summary>
        public const int COSTA_RICA_COSTA_RICAN_COLON = 188;

        /// <summary>
        /// Dominican Republic : Dominican Peso
        /// </summary>
        public const int DOMINICAN_REPUBLIC_DOMINICAN_PESO = 214;

        /// <summary>
        /// Ecuador : Sucre
        /// </summary>
        public const int ECUADOR_SUCRE = 218;

        /// <summary>
        /// Ecuador : Unidad de Valor Constante (UVC)
        /// </summary>
        public const int ECUADOR_UNIDAD_DE_VALOR_CONTANTE = 983;

        /// <summary>
        /// Euro
        /// </summary>
        public const int EURO = 978;

        /// <summary>
        /// France : French Franc
        /// </summary>
        public const int FRANCE_FRENCH_FRANC = 250;

        /// <summary>
        /// Germany : Deutsche Mark
        /// </summary>
        public const int GERMANY_DEUTSCHE_MARK = 280;

        /// <summary>
        /// Guatemala : Quetzal
        /// </summary>
        public const int GUATEMALA_QUETZAL = 320;

        /// <summary>
        /// Honduras : Lempira
        /// </summary>
        public const int HONDURAS_LEMPIRA = 340;

        /// <summary>
        /// Hong Kong : Hong Kong Dollar
        /// </summary>
        public const int HONG_KONG_HONG_KONG_DOLLAR = 344;

        /// <summary>
        /// Ireland : Irish Pound
        /// </summary>
        public const int IRELAND_IRISH_POUND = 372;

        /// <summary>
        /// Italy : Italian Lira
        /// </summary>
        public const int ITALY_ITALIAN_LIRA = 380;

        /// <summary>
        /// Jamaica : Jamaican Dollar
        /// </summary>
        public const int JAMAICA_JAMAICAN_DOLLAR = 388;

        /// <summary>
        /// Malaysia : Malaysian Ringgit
        /// </summary>
        public const int MALAYSIA_MALAYSIAN_RINGGIT = 458;

        /// <summary>
        /// Mexico : Mexican Peso
        /// </summary>
        public const int MEXICO_MEXICAN_PESO = 484;

        /// <summary>
        /// Mexico : Mexican Unidad de Inversion (UDI)
        /// </summary>
        public const int MEXICO_MEXICAN_UNIDAD_DE_INVERSION = 979;

        /// <summary>
        /// Netherlands : Netherlands Guilder
        /// </summary>
        public const int NETHERLANDS_NETHERLANDS_GUILDER = 528;

        /// <summary>
        /// New Zealand : New Zealand Dollar
        /// </summary>
        public const int NEW_ZEALAND_NEW_ZEALAND_DOLLAR = 554;

        /// <summary>
        /// Nicaragua : Cordoba Oro
        /// </summary>
        public const int NICARAGUA_CORDOBA_ORO = 558;

        /// <summary>
        /// Panama : Balboa
        /// </summary>
        public const int PANAMA_BALBOA = 590;

        /// <summary>
        /// Panama : US Dollar
        /// </summary>
        public const int PANAMA_US_DOLLAR = 840;

        /// <summary>
        /// Paraguay : Guarani
        /// </summary>
        public const int PARAGUAY_GUARANI = 600;

        /// <summary>
        /// Peru : Nuevo Sol
        /// </summary>
        public const int PERU_NUEVO_SOL = 604;

        /// <summary>
        /// Portugal : Portuguese Escudo
        /// </summary>
        public const int PORTUGAL_PORTUGUESE_ESCUDO = 620;

        /// <summary>
        /// South Africa : Rand
        /// </summary>
        public const int SOUTH_AFRICA_RAND = 710;

        /// <summary>
        /// Spain : Spanish Peseta
        /// </summary>
        public const int SPAIN_SPANISH_PESETA = 724;

        /// <summary>
        /// Trinidad and Tobago : Trinidad and Tobago Dollar
        /// </summary>
        public const int TRINIDAD_AND_TOBAGO_TRINIDAD_AND_TOBAGO_DOLLAR = 780;

        /// <summary>
        /// Turkey : Turkish Lira
        /// </summary>
        public const int TURKEY_TURKISH_LIRA = 792;

        /// <summary>
        /// United Kingdom : Pound Sterling
        /// </summary>
        public const int UNITED_KINGDOM_POUND_STERLING = 826;

        /// <summary>
        /// United States : US Dollar
        /// </summary>
        public const int UNITED_STATES_US_DOLLAR = 840;

        /// <summary>
        /// Uruguay : Pesos Uruguayo
        /// </summary>
        public const int URUGUAY_PESOS_URUGUAYO = 858;

        /// <summary>
        /// Venezuela : Bolivar
        /// </summary>
        public const int VENEZUELA_BOLIVAR = 862;
        // New codes
        /// <summary>
        /// DENMARK : Danish Krone
        /// </summary>
        public const int DENMARK_DANISH_KRONE = 208;



        /// <summary>
        /// Entries from here on have no summaries. Each value is the ISO 4217 three-digit numeric
        /// code held as an int. Because these are const fields, callers copy the value in at their
        /// own compile time, so changing a value here needs every consuming assembly rebuilt.
        /// </summary>
        public const int AFGHANISTAN_AFGHANI = 971;
        /// <summary>
        /// Leading zeros are lost in an int, so 12 is written "012" in the standard. Format with
        /// "D3" (12.ToString("D3") gives "012") when a three-character code is needed.
        /// </summary>
        public const int ALGERIA_ALGERIAN_DINAR = 12;
        public const int ARMENIA_ARMENIAN_DRAM = 51;
        public const int AZERBAIJAN_AZERBAIJANIAN_MANAT = 944;
        public const int BAHRAIN_BAHRAINI_DINAR = 48;
        /// <summary>
        /// Several names share one numeric value, for example 840 for both US dollar entries above
        /// and 951 for the East Caribbean dollar. A switch cannot list two constants with the same
        /// value, and a number cannot be mapped back to a single name.
        /// </summary>
        public const int THAILAND_BAHT = 764;
        public const int BELARUS_BELARUSSIAN_RUBLE = 974;
        public const int BERMUDA_BERMUDIAN_DOLLAR = 60;
        public const int VENEZULA_BOLIVAR_FUERTE = 937;
        public const int BOLIVIA_BOLIVIANO = 68;
        /// <summary>
        /// Codes in the 955-964 range, such as this one, the metals and the IMF unit, are not the
        /// tender of any one country. A till amount in one of them has no ordinary currency behind
        /// it.
        /// </summary>
        public const int BOND_MARKETS_UNITS_EUROPEAN_COMPOSITE_UNIT_EURCO = 955;
        public const int BRUNEI_DARUSSALAM_BRUNEI_DOLLAR = 96;
        public const int BULGARIA_BULGARIAN_LEV = 975;
        public const int BURUNDI_BURUNDI_FRANC = 108;
        public const int COTE_DIVOIRE_CFA_FRANC_BCEAO = 952;
        public const int EQUATORIAL_GUINEA_CFA_FRANC_BEAC = 950;
        public const int FRENCH_POLYNESIA_CFP_FRANC = 953;
        public const int CAPE_VERDE_CAPE_VERDE_ESCUDO = 132;
        public const int GHANA_CEDI = 936;
        public const int COMOROS_COMORO_FRANC = 174;
        public const int CONGO_DEMOCRATIC_REPUBLIC_OF_CONGOLESE_FRANC = 976;
        public const int BOSNIA_AND_HERZEGOVINA_CONVERTIBLE_MARKS = 977;
        public const int CROATIA_CROATIAN_KUNA = 191;
        /// <summary>
        /// Cuba has two codes, 192 here and 931 for the convertible peso. Amounts in the two are
        /// different currencies and must not be merged by country.
        /// </summary>
        public const int CUBA_CUBAN_PESO = 192;
        public const int CZECH_REPUBLIC_CZECH_KORUNA = 203;
        public const int GAMBIA_DALASI = 270;
        public const int MACEDONIA_DENAR = 807;
        public const int DJIBOUTI_DJIBOUTI_FRANC = 262;
        public const int SAO_TOME_AND_PRINCIPE_DOBRA = 678;
        public const int VIET_NAM_DONG = 704;
        public const int EGYPT_EGYPTIAN_POUND = 818;
        public const int EL_SALVADOR_EL_SALVADOR_COLON = 222;
        public const int ETHIOPIA_ETHIOPIAN_BIRR = 230;
        /// <summary>
        /// Accounting units such as 956, 957 and 958 are listed as values only. Nothing in this
        /// class ties them to a country.
        /// </summary>
        public const int EUROPEAN_MONETARY_UNIT_EMU_6 = 956;
        public const int EUROPEAN_UNIT_OF_ACCOUNT_17_EUA_17 = 958;
        public const int EUROPEAN_UNIT_OF_ACCOUNT_9_EUA_9 = 957;
        public const int FALKLAND_ISLANDS_FALKLAND_ISLANDS_POUND = 238;
        public const int FIJI_FIJI_DOLLAR = 242;
        public const int HUNGARY_FORINT = 348;
        public const int GIBRALTAR_GIBRALTAR_POUND = 292;
        /// <summary>
        /// The precious metal codes 959 (gold), 961 (silver), 962 (platinum) and 964 (palladium)
        /// name commodities, not national currencies.
        /// </summary>
        public const int GOLD = 959;
        public const int HAITI_GOURDE = 332;
        public const int GUINEA_GUINEA_FRANC = 324;
        public const int GUINEA_BISSAU_GUINEA_BISSAU_PESO = 624;
        public const int GUYANA_GUYANA_DOLLAR = 328;
        public const int UKRAINE_HRYVNIA = 980;
        public const int ICELAND_ICELAND_KRONA = 352;
        public const int INDIA_INDIAN_RUPEE = 356;
        public const int IRAN_ISLAMIC_REPUBLIC_OF_IRANIAN_RIAL = 364;
        public const int IRAQ_IRAQI_DINAR = 368;
        public const int JORDAN_JORDANIAN_DINAR = 400;
        public const int KENYA_KENYAN_SHILLING = 404;
        public const int PAPUA_NEW_GUINEA_KINA = 598;
        public const int LAO_PEOPLES_DEMOCRATIC_REPUBLIC_KIP = 418;
        public const int ESTONIA_KROON = 233;
        public const int KUWAIT_KUWAITI_DINAR = 414;
        public const int MALAWI_KWACHA = 454;
        public const int ANGOLA_KWANZA = 973;
        public const int MYANMAR_KYAT = 104;
        public const int GEORGIA_LARI = 981;
        public const int LATVIA_LATVIAN_LATS = 428;
        public const int LEBANON_LEBANESE_POUND = 422;
        /// <summary>
        /// The value 8 appears in three-digit form as "008".
        /// </summary>
        public const int ALBAINIA_LEK = 8;
        public const int SIERRA_LEONE_LEONE = 694;
        public const int LIBERIA_LIBERIAN_DOLLAR = 430;
        public const int LIBYAN_ARAB_JAMAHIRIYA_LIBYAN_DINAR = 434;
        public const int SWAZILAND_LILANGENI = 748;
        public const int LITHUANIA_LITHUANIAN_LITAS = 440;
        public const int LESTHO_LOTI = 426;
        public const int MADAGASCAR_MALAGASY_ARIARY = 969;
        public const int TURKMENISTAN_MANAT = 934;
        public const int MAURITIUS_MAURITIUS_RUPEE = 480;
        public const int MOZAMBIQUE_METICAL = 943;
        public const int MOLDOVA_REPUBLIC_OF_MOLDOVAN_LEU = 498;
        public const int MOROCCO_MOROCCAN_DIRHAM = 504;
        /// <summary>
        /// This Bolivian fund code, 984, is separate from the boliviano, 68. A check's currency
        /// must match the exact code, not the country.
        /// </summary>
        public const int BOLIVIA_MVDOL = 984;
        public const int NIGERIA_NAIRA = 566;
        public const int ERITREA_NAKFA = 232;
        public const int NAMIBIA_NAMIBIA_DOLLAR = 516;
        public const int NEPAL_NEPALESE_RUPEE = 524;
        public const int NETHERLANDS_ANTILLES_ANTILLIAN_GUILDER = 532;
        public const int ISRAEL_NEW_ISRAELI_SHEQEL = 376;
        public const int ROMANIA_NEW_LEU = 946;
        public const int TAIWAN_PROVINCE_OF_CHINA_NEW_TAIWAN_DOLLAR = 901;
        public const int BHUTAN_NGULTRUM = 64;
        public const int KOREA_DPR_NORTH_KOREAN_WON = 408;
        public const int NORWAY_NORWEGIAN_KRONE = 578;
        public const int MAURITANIA_OUGUIYA = 478;
        public const int TONGA_PAANGA = 776;
        public const int PAKISTAN_PAKISTAN_RUPEE = 586;
        public const int PALLADIUM = 964;
        public const int MACAO_PATACA = 446;
        public const int CUBA_PESO_CONVERTIBLE = 931;
        public const int PHILIPPINES_PHILIPPINE_PESO = 608;
        public const int PLATINUM = 962;
        public const int BOTSWANA_PULA = 72;
        public const int QATAR_QATARI_RIAL = 634;
        public const int OMAN_RIAL_OMANI = 512;
        public const int CAMBODIA_RIEL = 116;
        public const int MALDIVES_RUFIYAA = 462;
        public const int INDONESIA_RUPIAH = 360;
        public const int RUSSIAN_FEDERATION_RUSSIAN_RUBLE = 643;
        public const int RWANDA_RWANDA_FRANC = 646;
        /// <summary>
        /// 960 is the IMF unit, not the money of any country.
        /// </summary>
        public const int INTERNATIONAL_MONETARY_FUND_SDR = 960;
        public const int SAINT_HELENA_SAINT_HELENA_POUND = 654;
        public const int SAUDI_ARABIA_SAUDI_RIYAL = 682;
        public const int SERBIA_SERBIAN_DINAR = 941;
        public const int SEYCHELLES_SEYCHELLES_RUPEE = 690;
        public const int SILVER = 961;
        public const int SINGAPORE_SINGAPORE_DOLLAR = 702;
        public const int SOLOMON_ISLANDS_SOLOMON_ISLANDS_DOLLAR = 90;
        public const int KYRGYZSTAN_SOM = 417;
        public const int SOMALIA_SOMALI_SHILLING = 706;
        public const int TAJIKISTAN_SOMONI = 972;
        public const int SRI_LANKA_SRI_LANKA_RUPEE = 144;
        public const int SUDAN_SUDANESE_POUND = 938;
        public const int SURINAME_SURINAM_DOLLAR = 968;
        public const int SWEDEN_SWEDISH_KRONA = 752;
        public const int SWITZERLAND_SWISS_FRANC = 756;
        public const int SYRIAN_ARAB_REPUBLIC_SYRIAN_POUND = 760;
        public const int BANGLADESH_TAKA = 50;
        public const int SAMOA_TALA = 882;
        public const int TANZANIA_UNITED_REPUBLIC_OF_TANZANIAN_SHILLING = 834;
        public const int KAZAKHSTAN_TENGE = 398;
        public const int MONGOLIA_TUGRIK = 496;
        public const int TUNISIA_TUNISIAN_DINAR = 788;
        public const int UNITED_ARAB_EMIRATES_UAE_DIRHAM = 784;
        /// <summary>
        /// The next-day and same-day US dollar codes, 997 and 998, differ from the plain US dollar
        /// code, 840. Comparing only against 840 does not match them.
        /// </summary>
        public const int UNITED_STATED_US_DOLLAR_NEXT_DAY = 997;
        public const int UNITED_STATED_US_DOLLAR_SAME_DAY = 998;
        public const int UGANDA_UGANDA_SHILLING = 800;
        /// <summary>
        /// Colombia, Uruguay and Switzerland also carry index or complementary units (970, 940, 947
        /// and 948) alongside their main currencies.
        /// </summary>
        public const int COLOMBIA_UNIDAD_DE_VALOR_REAL = 970;
        public const int URUGUAY_URUGUAY_PESO_EN_UNIDADES_INDEXADAS = 940;
        public const int UZBEKISTAN_UZBEKISTAN_SUM = 860;
        public const int VANUATU_VATU = 548;
        public const int SWITZERLAND_WIR_EURO = 947;
        public const int SWITZERLAND_WIR_FRANC = 948;
        public const int KOREA_REPUBLIC_OF_WON = 410;
        public const int YEMEN_YEMENI_RIAL = 886;
        public const int JAPAN_YEN = 392;
        public const int CHINA_YUAN_RENMINBI = 156;
        public const int ZAMBIA_ZAMBIAN_KWACHA = 894;
        public const int ZIMBABWE_ZIMBABWE_DOLLAR = 932;
        public const int POLAND_ZLOTY = 985;

    }
}
