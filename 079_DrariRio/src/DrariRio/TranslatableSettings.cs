using Aloha.Translation;

namespace DrariRio {
    /// <summary>
    /// Translatable Settings
    /// </summary>
    public class TranslatableSettings {
        /// <summary>
        /// Translates text using concrete class name as context
        /// </summary>
        /// <param name="text">Text to translate</param>
        /// <returns>Translated string</returns>
        protected virtual string Translate(string text) {
            // return translated text
            return LanguageManager.Instance.CurrentLanguage.Translate(GetType(), text);
        }

        /// <summary>
        /// Ignores a text for translation - for XGettext only
        /// </summary>
        /// <param name="text">Text to ignore</param>
        /// <returns>Original text</returns>
        protected static string Ignore(string text) {
            // The text is returned unchanged; wrapping it only marks it so extraction tools skip
            // it.
            return text;
        }
    }
}
