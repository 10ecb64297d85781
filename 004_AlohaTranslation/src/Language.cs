using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;

namespace Aloha.Translation
{
    public delegate void TranslationNotFoundEventHandler(object sender, TranslationNotFoundEventArgs e);

	/// <summary>
	/// Translation tables for one language id, loaded lazily per module from text files beside the
	/// module.
	/// </summary>
	public class Language
	{
		#region Events...

        /// <summary>
        /// Raised only for non-English, non-QA languages when no table holds the text.
        /// </summary>
        public TranslationNotFoundEventHandler TranslationNotFound;

		#endregion

		#region Protected/Private Fields...

		private readonly LanguageManager m_LanguageManager;

		private readonly Dictionary<string, StringTable> m_StringTables = new Dictionary<string, StringTable>();

        private readonly Dictionary<string, Module> m_Modules = new Dictionary<string, Module>();

        private readonly Dictionary<string, DataStringTable> m_DataStringTables = new Dictionary<string, DataStringTable>();

		#endregion
		
		#region Constructors...

		/// <summary>
		/// Loads the entry module's files immediately, so its strings are present before any
		/// Translate call.
		/// </summary>
		internal Language(LanguageManager languageManager, string id)
		{
            HasOverrideFile = false;

			m_LanguageManager = languageManager;

            Id = id;
            // Both "en" and "en-US" count as English, with case ignored; other English variants do
            // not.
            IsEnglish = string.Compare(id, "en", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(id, "en-US", StringComparison.OrdinalIgnoreCase) == 0;
			IsQA = string.Compare(id, "qa", StringComparison.OrdinalIgnoreCase) == 0;

            // Calculate the filename.
            string modulePath = EntryModule.FullyQualifiedName;
            // Drops the last four characters, assuming a ".exe" or ".dll" extension, so "App.exe"
            // with id "fr" gives "App.fr.txt".
            string basename = modulePath.Substring(0, modulePath.Length - 4);
            DefaultFilename = String.Format("{0}.{1}.txt", basename, Id);

            // Figure out the CodePage.
            CultureInfo = (!IsQA) ? CultureInfo.GetCultureInfo(id) : CultureInfo.GetCultureInfo("en");
            // Cultures with no ANSI code page yield a value that Encoding.GetEncoding may reject.
            CodePage = CultureInfo.TextInfo.ANSICodePage;

            // Then the encoding.
            Encoding = Encoding.GetEncoding(CodePage);

            // Load the entry module.
            Load(EntryModule);
        }

		#endregion

		#region Public Methods...

		public override string ToString()
		{
			return Id;
		}

        /// <summary>
        /// A null source returns the text unchanged.
        /// </summary>
        public string Translate(object source, string text)
        {
            return (source != null) ? Translate(source.GetType(), text) : text;
        }

        /// <summary>
        /// Looks up the type's table, then each base type's table, then falls back to QA marking or
        /// the original text.
        /// </summary>
        public string Translate(Type type, string text)
		{
            if (type == null || text == null) return text;

            // If is english, just return the text.
            if (IsEnglish && !HasOverrideFile) return text;

            // Get the fully qualified name of the module.
            Module module = type.Module;

            // If this module has not yet been loaded, load it.
            if (!Modules.ContainsKey(module.FullyQualifiedName)) Load(module);

            // Using the string table for this type... (or the types it inherits from!)
            string stringTableName = type.FullName;
            StringTable stringTable;
            StringTables.TryGetValue(stringTableName, out stringTable);
            if (stringTable != null)
            {
                TranslatedString translatedString;
                translatedString = stringTable.Find(text);
                if (translatedString != null) return translatedString.TranslatedText;
            }

            // If we didn't find the string in the exe or dll for the specified type, check for base types...
            for (Type baseType = type.BaseType; baseType != null && baseType != typeof(Object) && !baseType.Namespace.StartsWith("System."); baseType = baseType.BaseType)
            {
                // Using the string table for this type...
                string baseStringTableName = baseType.FullName;
                StringTable baseStringTable = null;
                StringTables.TryGetValue(baseStringTableName, out baseStringTable);
                if (baseStringTable != null)
            {
                    TranslatedString translatedString;
                    translatedString = baseStringTable.Find(text);
                    if (translatedString != null) return translatedString.TranslatedText;
                }
            }

            // QA output is stored under the derived type's table so the same text is marked once
            // and then found directly.
            if (IsQA)
            {
                string qa = TranslateQA(text);

                // Add the new translation.
                AddTranslatedString(module, "QA", stringTableName, text, qa, Priority.EXE);

                return qa;
            }

            // Otherwise, we don't have a translation.
            if (!IsEnglish)
            {
                // A missed lookup is reported once, because the text is then stored as its own
                // translation and later calls find it.
                OnTranslationNotFound(module.FullyQualifiedName, stringTableName, text);

                AddTranslatedString(module, "Not found", stringTableName, text, text, Priority.EXE);
            }

            // Return the original text.
            return text;
        }

		#endregion

		#region Properties...

		private LanguageManager LanguageManager
		{
            get { return m_LanguageManager; }
		}

        public string Id { get; private set; }

        // Accessors.
        public CultureInfo CultureInfo { get; private set; }
        public int CodePage { get; private set; }
        public Encoding Encoding { get; private set; }

        // Translation Maps.
		private Dictionary<string, StringTable> StringTables
		{
            get { return m_StringTables; }
		}
        private Dictionary<string, Module> Modules
        {
            get { return m_Modules; }
        }

        // Is it English.
        public bool IsEnglish { get; private set; }

        // Is there an override translation file.  (Ex: language.messages.txt)
        public bool HasOverrideFile { get; private set; }

        // Is QA Translation.
        public bool IsQA { get; private set; }

        // Loading translations...
        private static Module EntryModule
        {
            get { return Aloha.Translation.LanguageManager.EntryModule; }
        }
        private string DefaultFilename { get; set; }

        // Data strings...
        private Dictionary<string, DataStringTable> DataStringTables
        {
            get { return m_DataStringTables; }
        }

        // Is UserData loaded.
        private bool IsUserDataLoaded { get; set; }

        // Accessors..
        public string UserDataFilename
        {
            get { return Path.Combine(LanguageManager.DataFolder, String.Format("DataTranslation.{0}.txt", Id)); }
        }

		#endregion
		
		#region Protected/Private Methods...

        #region Translation

        /// <summary>
        /// The override file is checked even for English, which is what enables translation for
        /// English in Translate.
        /// </summary>
        private void Load(Module module)
        {
            // Get the name of the module.
            string name = module.FullyQualifiedName;
            string extension = name.Substring(name.Length - 4);
            string basename = name.Substring(0, name.Length - 4);

            // Get the name of the translation file.
            string filename = GetCorrectTranslationFileName(basename, Id);

            // Get the name of the override file.
            string overrideFilename = String.Format("{0}.{1}.Override.txt", basename, Id);
            HasOverrideFile |= File.Exists(overrideFilename);

            // Decide which priority each file has...
            if (String.Compare(extension, ".dll", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Load(module, filename, Priority.DLL);
                Load(module, overrideFilename, Priority.DLLOverride);
            }
            else if (String.Compare(extension, ".exe", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Load(module, filename, Priority.EXE);
                Load(module, overrideFilename, Priority.EXEOverride);
            }

            // Add it to the loaded modules.
            Modules.Add(module.FullyQualifiedName, module);
        }

        /// <summary>
        /// Ids with "-" or "_" also try the other separator, so "zh-CN" can match "zh_CN"; the
        /// dashed file is preferred when both exist.
        /// </summary>
        private static string GetCorrectTranslationFileName(string baseName, string id)
        {
            var defaultFilename = String.Format("{0}.{1}.txt", baseName, id);

            // Check for languages that contain a dash (-).
            string alternateId, alternateFilename;
            if (id.Contains('-'.ToString(CultureInfo.InvariantCulture)))
            {
                // Prefer the default filename first if it exists.
                if (File.Exists(defaultFilename)) return defaultFilename;

                alternateId = id.Replace('-', '_');
                alternateFilename = String.Format("{0}.{1}.txt", baseName, alternateId);
                if (File.Exists(alternateFilename)) return alternateFilename;
            }
            // Check for languages that contain an underscore (_).
            else if (id.Contains('_'.ToString(CultureInfo.InvariantCulture)))
            {
                // Prefer the default filename first if it exists.
                if (File.Exists(defaultFilename)) return defaultFilename;

                alternateId = id.Replace('_', '-');
                alternateFilename = String.Format("{0}.{1}.txt", baseName, alternateId);
                if (File.Exists(alternateFilename)) return alternateFilename;
            }

            // Return the default.
            return defaultFilename;
        }

        /// <summary>
        /// QA loads no files; all its strings are produced by TranslateQA.
        /// </summary>
        private void Load(Module module, string filename, Priority priority)
        {
            if (IsQA) return;

            // Any failure, including a missing file, is swallowed unless critical, leaving the
            // entries read so far.
            try
            {
                string stringTableName = null;

                // Open File.
                StreamReader reader = new StreamReader(filename, true);
                string line = reader.ReadLine();
                while (line != null)
                {
                    line = line.Trim();
                    // Lines of two characters or fewer are skipped, so "" and [] never parse.
                    if (line.Length > 2)
                    {
                        // Check for a new section...
                        if (line[0] == '[' && line[line.Length - 1] == ']')
                        {
                            // Isolate the table name.
                            stringTableName = line.Substring(1, line.Length - 2).Trim();
                        }

                        // Is it a valid enclosing string?
                        if (line[0] == '"' && line[line.Length - 1] == '"')
                        {
                            string originalText = null;
                            string translatedText = null;

                            bool original = true; // This indicates if we are reading the original text.
                            bool quote = false; // Have we found a quote? (Prev char is not '\')
                            int quoteTextStart = 0; // Start of the quoted text.
                            // Scan starts after the opening quote; the first unescaped quote ends
                            // the original, then the next quote pair bounds the translation.
                            for (int i = 1; i < line.Length; i++)
                    {
                                char c = line[i];

                                // If we are on the first piece. (If we are not on the first piece, that means we have just met an equals sign outside of a quote.)
                                if (original && c == '"' && line[i-1] != '\\')
                    {
                                    // End of original text.
                                    int end = i;
                                    originalText = line.Substring(1, end - 1);
                                    originalText = originalText.Replace("\\\"", "\"");

                                    // We are now on the translated text.
                                    original = false;

                                    // Next time we find a quote, we are on the first quote.
                                    quote = false;

                        }
                                else if (!original && !quote && c == '"')
                        {
                                    // New quote.
                                    quote = true;

                                    // Next char after the quote.
                                    quoteTextStart = i + 1;
                                }
                                else if (quote && c == '"' && line[i-1] != '\\')
                                {
                                    // End of quoted text.
                                    int end = i;
                                    translatedText = line.Substring(quoteTextStart, end - quoteTextStart);
                                    translatedText = translatedText.Replace("\\\"", "\"");

                                    // No More to read.
                                    break;
                                }
                            }

                            if (originalText != null && translatedText != null)
                            {
                                // Both sides are HTML-decoded after unescaping quotes, so entities
                                // like &amp; are allowed in files.
                                originalText = HttpUtility.HtmlDecode(originalText);
                                translatedText = HttpUtility.HtmlDecode(translatedText);

                                // Add translated string.
                                AddTranslatedString(module, filename, stringTableName, originalText, translatedText, priority);
                            }
                        }
                    }

                    // Next line...
                    line = reader.ReadLine();
                }
                reader.Close();
            }
            catch (Exception e)
            {
                Platform.ExceptionHandler.RethrowIfCritical(e);
            }
        }

        /// <summary>
        /// Creates the table on first use; StringTable.Add decides whether an existing entry is
        /// replaced.
        /// </summary>
        private void AddTranslatedString(Module module, string filename, string stringTableName, string originalText, string translatedText, Priority priority)
        {
            // Get/Create the StringTable name.
            StringTable stringTable;
            StringTables.TryGetValue(stringTableName, out stringTable);
            if (stringTable == null)
            {
                stringTable = new StringTable(stringTableName);
                StringTables[stringTableName] = stringTable;
            }

            // Add the message to the string table...
            stringTable.Add(module, filename, originalText, translatedText, priority);
        }

        /// <summary>
        /// Writes to the default file name plus ".SAVE", leaving the loaded file untouched.
        /// </summary>
        public void Save(Encoding encoding)
        {
            // Open the file.
            string filename = DefaultFilename + ".SAVE";
            try
            {

                StreamWriter writer = new StreamWriter(filename, false, encoding);
                foreach (Module module in Modules.Values) Save(module, writer);
                writer.Close();
            }
            catch (Exception e)
            {

                Platform.TraceLogger.Error("Failed saving to {0}: {1}", filename, e.Message);
                Platform.ExceptionHandler.RethrowIfCritical(e);
            }
        }

        /// <summary>
        /// Writes one section per table, listing only entries whose module matches; tables with
        /// none are omitted.
        /// </summary>
        private void Save(Module module, TextWriter writer)
        {
            writer.WriteLine(String.Empty); writer.WriteLine(String.Empty);
            writer.WriteLine(String.Format("; MODULE: {0}", module.Name)); writer.WriteLine(String.Empty);

            // Foreach string table...
            foreach (StringTable stringTable in StringTables.Values)
            {
                bool first = true;
                foreach (TranslatedString message in stringTable.TranslatedStrings)
                {
                    // Only save the strings from this module. (The translated strings can come from different modules.)
                    if (message.Module != module) continue;

                    // If the first, add the name of the table.
                    if (first)
                    {
                        // Output the name of the table.
                        writer.WriteLine(String.Empty);
                        writer.WriteLine(String.Format("[{0}]", stringTable.Name));
                        first = false;
                    }

                    // Write out the message.
                    writer.WriteLine(String.Format("\"{0}\"=\"{1}\"", (message.OriginalText ?? String.Empty).Replace("\"", "\\\""), (message.TranslatedText ?? String.Empty).Replace("\"", "\\\"")));
                }
            }
        }

        /// <summary>
        /// Appends X after each word ending in a letter before a space or colon, and at the end;
        /// "File: Open" becomes "FileX: OpenX".
        /// </summary>
        private static string TranslateQA(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;

            StringBuilder builder = new StringBuilder(text.Length * 2);

            char previous = (char)0;
            bool lastCharWasEndOfTranslatableCollection = false;

            foreach (char c in text)
            {
                // If we have found a line terminator reset.
                if (c == ' ' || c == ':')
                {
                    // If the previous char was a letter, then append a char before the current char.
                    if (char.IsLetter(previous))
                    {
                        builder.Append('X');
                        lastCharWasEndOfTranslatableCollection = true;
                    }
                }

                builder.Append(c);
                previous = c;
            }

            // If the last char was a letter, or if we didn't ever add a char to indicate the end
            // of a colleciton of translations, then add another char.
            if (char.IsLetter(previous) || !lastCharWasEndOfTranslatableCollection)
            {
                builder.Append('X');
            }

            return builder.ToString();
        }

        #endregion

        #region Data Translation

        /// <summary>
        /// Returns String.Empty, not the default, when the config object or property name is null.
        /// </summary>
        public string TranslateData(object configObject, string translationKey, string propertyName, string defaultText)
        {
            // Make sure we have a config object and a property.
            if (configObject == null || propertyName == null) return String.Empty;

            // If is english, just return the text.
            if (IsEnglish || translationKey == null) return defaultText;

            // Load user data.
            if (!IsUserDataLoaded) LoadUserData();

            // Create the name of the stringTable.
            Type type = configObject.GetType();
            // The table name uses the short type name, so types with the same name in different
            // namespaces share tables.
            string dataStringName = String.Format("{0}.{1}", type.Name, propertyName);

            // Find the string.
            DataStringTable dataStringTable;
            DataStringTables.TryGetValue(dataStringName, out dataStringTable);
            if (dataStringTable != null)
            {
                TranslatedDataString translatedDataString;
                translatedDataString = dataStringTable.Find(translationKey);
                if (translatedDataString != null) return translatedDataString.TranslatedText;
            }

            // QA marks are stored so repeated calls return the same value without re-marking.
            if (IsQA)
            {
                string qa = TranslateQA(defaultText);

                // Add the new translation.
                AddTranslatedDataString(dataStringName, translationKey, qa);

                return qa;
            }

            // Otherwise, we don't have a translation...
            return defaultText;
        }

        TranslatedDataString FindTranslatedDataString(object configObject, string translationKey, string propertyName)
        {
            // Load user data.
            if (!IsUserDataLoaded) LoadUserData();

            // Create the name of the stringTable.
            Type type = configObject.GetType();
            string dataStringName = String.Format("{0}.{1}", type.Name, propertyName);

            // Find the string.
            DataStringTable dataStringTable;
            DataStringTables.TryGetValue(dataStringName, out dataStringTable);
            if (dataStringTable != null)
            {
                TranslatedDataString translatedDataString;
                translatedDataString = dataStringTable.Find(translationKey);
                if (translatedDataString != null) return translatedDataString;
            }

            return null;
        }

        /// <summary>
        /// With overwrite false an existing entry is kept; the lookup loads user data first so file
        /// entries count.
        /// </summary>
        public void AddTranslatedDataString(object configObject, string translationKey, string propertyName, string translatedText, bool overwrite)
        {
            TranslatedDataString tds = FindTranslatedDataString(configObject, translationKey, propertyName);
            if (tds != null && !overwrite) return;

            // Create the name of the string table.
            Type type = configObject.GetType();
            string dataStringTableName = String.Format("{0}.{1}", type.Name, propertyName);

            AddTranslatedDataString(dataStringTableName, translationKey, translatedText);
        }


        void AddTranslatedDataString(string stringTableName, string translationKey, string translatedText)
        {
            // Get/Create the StringTable name.
            DataStringTable dataStringTable;
            DataStringTables.TryGetValue(stringTableName, out dataStringTable);
            if (dataStringTable == null)
            {
                dataStringTable = new DataStringTable(stringTableName);
                DataStringTables[stringTableName] = dataStringTable;
            }

            // Add the message to the string table...
            dataStringTable.Add(translationKey, translatedText);
        }

        /// <summary>
        /// Marked loaded even after a failed read, so a missing file is not retried.
        /// </summary>
        void LoadUserData()
        {
            if (IsUserDataLoaded) return;

            if (IsQA)
            {
                // We have nothing in the virtual translation file.
                IsUserDataLoaded = true;
                return;
            }

            try
            {
                string dataStringTableName = null;

                // Open File.
                StreamReader reader = new StreamReader(UserDataFilename, true);
                string line = reader.ReadLine();
                while (line != null)
                {
                    line = line.Trim();
                    if (line.Length > 2)
                    {
                        // Check for a new section...
                        if (line[0] == '[' && line[line.Length - 1] == ']')
                        {
                            // Isolate the table name.
                            dataStringTableName = line.Substring(1, line.Length - 2).Trim();
                        }

                        // Data strings have keys that are integers.
                        if (char.IsDigit(line[0]) && line[line.Length - 1] == '"')
                        {
                            string translationKey = null;
                            string translatedText = null;

                            bool original = true; // This indicates if we are reading the original text.
                            bool quote = false; // Have we found a quote? (Prev char is not '\')
                            int quoteTextStart = 0; // Start of the quoted text.
                            for (int i = 0; i < line.Length; i++)
                            {
                                char c = line[i];

                                // If we are on the first piece. (If we are not on the first piece, that means we have just met an equals sign outside of a quote.)
                                if (original && !char.IsDigit(c) && c != '.')
                                {
                                    // End of original digits.
                                    int end = i;
                                    translationKey = line.Substring(0, end);

                                    // We are now on the translated text.
                                    original = false;

                                    // Next time we find a quote, we are on the first quote.
                                    quote = false;
                                }
                                else if (!original && !quote && c == '"')
                                {
                                    // New quote.
                                    quote = true;

                                    // Next char after the quote.
                                    quoteTextStart = i + 1;
                                }
                                else if (quote && c == '"' && line[i - 1] != '\\')
                                {
                                    // End of quoted text.
                                    int end = i;
                                    translatedText = line.Substring(quoteTextStart, end - quoteTextStart);
                                    translatedText = translatedText.Replace("\\\"", "\"");

                                    // No More to read.
                                    break;
                                }
                            }

                            if (translationKey != null && translatedText != null)
                            {
                                // A key before any [section] gives a null table name and the
                                // dictionary throws, ending the load.
                                AddTranslatedDataString(dataStringTableName, translationKey, translatedText);
                            }
                        }
                    }

                    // Next line...
                    line = reader.ReadLine();
                }
                reader.Close();
            }
            catch (Exception e)
            {
                Platform.TraceLogger.Error("Failed to load {0}: {1}", UserDataFilename, e.Message);
                Platform.ExceptionHandler.RethrowIfCritical(e);
            }

            // We are done loading this file...
            IsUserDataLoaded = true;
        }
        
        /// <summary>
        /// Skips saving when the file exists but was never loaded, so an unread file is not
        /// overwritten by an empty table.
        /// </summary>
        public void SaveUserData(Encoding encoding)
        {
            // If it hasn't been loaded but exists, do nothing.
            if (!IsUserDataLoaded && File.Exists(UserDataFilename)) return;

            // Open the file.
            try
            {
                StreamWriter writer = new StreamWriter(UserDataFilename, false, encoding);
                SaveUserData(writer);
                writer.Close();
            }
            catch (Exception e)
            {
                Platform.TraceLogger.Error("Error saving to {0}: {1}", UserDataFilename, e.Message);
                Platform.ExceptionHandler.RethrowIfCritical(e);
            }
        }

        void SaveUserData(TextWriter writer)
        {
            writer.WriteLine(String.Empty); writer.WriteLine(String.Empty);
            writer.WriteLine(String.Format("; User Data Translation File")); writer.WriteLine(String.Empty);

            // Foreach string table...
            foreach (DataStringTable dataStringTable in DataStringTables.Values)
            {
                bool first = true;
                foreach (TranslatedDataString message in dataStringTable.TranslatedStrings)
                {
                    // If the first, add the name of the table.
                    if (first)
                    {
                        // Output the name of the table.
                        writer.WriteLine(String.Empty);
                        writer.WriteLine(String.Format("[{0}]", dataStringTable.Name));
                        first = false;
                    }

                    // Write out the message.
                    writer.WriteLine(String.Format("{0}=\"{1}\"", message.TranslationKey, (message.TranslatedText ?? String.Empty).Replace("\"", "\\\"")));
                }
            }
        }

        #endregion

        private void OnTranslationNotFound(string module, string stringTable, string text)
        {
            if (TranslationNotFound != null)
                TranslationNotFound(this, new TranslationNotFoundEventArgs(module, stringTable, text));
        }

		#endregion
	}
}
