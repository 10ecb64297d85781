namespace Aloha.Translation
{
    /// <summary>
    /// Values are Windows primary language identifiers; the two-letter comments give the matching
    /// culture names.
    /// </summary>
    public enum LanguageType
    {
        Arabic = 0x0001, // = "ar"
        Czech = 0x0005, // = "cs"
        Danish = 0x0006, // = "da"
        German = 0x0007, // = "de"
        Greek = 0x0008, // = "el"
        English = 0x0009, // = "en"
        Spanish = 0x000A, // = "es"
        Finnish = 0x000B, // = "fi"
        French = 0x000C, // = "fr"
        Hebrew = 0x000D, // = "he"
        Italian = 0x0010, // = "it"
        Japanese = 0x0011, // = "ja"
        Korean = 0x0012, // = "ko"
        Dutch = 0x0013, // = "nl"
        Norwegian = 0x0014, // = "no"
        Polish = 0x0015, // = "pl"
        Portuguese = 0x0016, // = "pt"
        Russian = 0x0019, // = "ru"
        Swedish = 0x001D, // = "sv"
        Thai = 0x001E, // = "th"
        Turkish = 0x001F, // = "tr"
        Indonesian = 0x0021, // = "id"
        Ukrainian = 0x0022, // = "uk"
        Vietnamese = 0x002A, // = "vi"
        Hindi = 0x0039, // = "hi"
        Punjabi = 0x0046, // = "pa"
        Sanskrit = 0x004f, // = "sa"
        /// <summary>
        /// The only value with a sublanguage part, so no two-letter code is listed for it.
        /// </summary>
        ChinesePRC = 0x0804,
    }
}
