using System;

namespace DaltaDex
{
    /// <summary>
    /// Added for eFreq
    /// targeted for CompanyDefined# DMX properties
    /// mandated as string b/c of DMX SOAP errors
    /// Locale, however, defaults to Locales.InvarientLocale if ignored
    /// </summary>
    [Serializable]
    public class LocaleDate
    {
        /// <summary>
        /// The date is held as text and must be read together with Locale to be interpreted.
        /// </summary>
        public string DateValue;
        public string Locale;

    } // public class LocaleDate
} // namespace DaltaDex
