/*
 * An immutable pair of a data translation key and its translated text. It is stored in a
 * DataStringTable and written back by SaveUserData as a key="text" line.
 */
namespace Aloha.Translation
{
    // The property of a config object that we translate.
    internal class TranslatedDataString
    {
        private readonly string m_TranslationKey;

        private readonly string m_TranslatedText;

        public TranslatedDataString(string translationKey, string translatedText)
        {
            m_TranslationKey = translationKey;
            m_TranslatedText = translatedText;
        }

        public string TranslationKey
        {
            get { return m_TranslationKey; }
        }

        public string TranslatedText
        {
            get { return m_TranslatedText; }
        }
    }
}
