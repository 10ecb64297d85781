/*
 * Holds one named table of data translations, keyed by translation key. Language creates one table
 * per "TypeName.PropertyName" name and fills it from the user data file or from QA and edited
 * strings. It looks entries up with Find and writes TranslatedStrings back out when saving.
 */
using System.Collections.Generic;

namespace Aloha.Translation
{
	internal class DataStringTable
	{
		#region Protected/Private Fields...

        private readonly string m_Name;

        private readonly Dictionary<string, TranslatedDataString> m_TranslatedStringMap = new Dictionary<string, TranslatedDataString>();

		#endregion

		#region Constructors...

		public DataStringTable(string name)
		{
            m_Name = name;
		}

		#endregion

		#region Public Methods...

        /// <summary>
        /// A key that is already present is replaced, so the last line read or the last call wins.
        /// Unlike StringTable.Add, there is no priority check.
        /// </summary>
        public void Add(string translationKey, string translatedText)
		{
            var translatedString = new TranslatedDataString(translationKey, translatedText);

            // Add to the table.
            TranslatedStringMap[translationKey] = translatedString;
        }

        /// <summary>
        /// Returns null when the key is absent, and TranslateData then falls back to the QA or
        /// default text.
        /// </summary>
        public TranslatedDataString Find(string translationKey)
		{
            TranslatedDataString message;
            TranslatedStringMap.TryGetValue(translationKey, out message);
            return message;
		}

		#endregion

		#region Properties...

        public string Name
		{
            get { return m_Name; }
		}

        private Dictionary<string, TranslatedDataString> TranslatedStringMap
		{
            get { return m_TranslatedStringMap; }
		}

        public ICollection<TranslatedDataString> TranslatedStrings
		{
            get { return m_TranslatedStringMap.Values; }
		}

		#endregion
    }
}
