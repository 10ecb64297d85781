/*
 * Holds the translations for one table name (a type's full name), keyed by original text. When
 * several files supply the same text, their priority decides which entry is kept. Language.Load
 * adds each parsed line through Add, and Translate looks entries up with Find. Save walks
 * TranslatedStrings and keeps only the entries whose Module matches.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Aloha.Translation
{
	internal class StringTable
	{
		#region Protected/Private Fields...

        private readonly string m_Name;

        private readonly Dictionary<string, TranslatedString> m_TranslatedStringMap = new Dictionary<string, TranslatedString>();

		#endregion

		#region Constructors...

		public StringTable(string name)
		{
            m_Name = name;
		}

		#endregion

		#region Public Methods...

        public void Add(Module module, string filename, string originalText, string translatedText, Priority priority)
		{
            // If there is an old message with a higher priority, don't add it...
            TranslatedString oldMessage;
            TranslatedStringMap.TryGetValue(originalText, out oldMessage);
            // An entry of equal or lower priority is replaced, so between equal priorities the
            // later file wins. Example: an EXE entry (0) is replaced by a later DLL entry (1), but
            // a DLLOverride entry (3) is kept when a DLL entry (1) arrives after it.
            if (oldMessage != null && oldMessage.Priority > priority) return;

            var translatedString = new TranslatedString(module, filename, originalText, translatedText, priority);

            // Add the string to the table with override.
            TranslatedStringMap[originalText] = translatedString;
        }

        /// <summary>
        /// Null means no entry, and Translate then moves on to the base types' tables.
        /// </summary>
        public TranslatedString Find(string originalText)
		{
            TranslatedString message;
            TranslatedStringMap.TryGetValue(originalText, out message);
            return message;
		}

		#endregion

		#region Properties...

        public string Name
		{
            get { return m_Name; }
		}

        private Dictionary<string, TranslatedString> TranslatedStringMap
		{
            get { return m_TranslatedStringMap; }
		}

        public ICollection<TranslatedString> TranslatedStrings
		{
            get { return m_TranslatedStringMap.Values; }
		}

		#endregion
    }
}
