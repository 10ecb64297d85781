/*
 * Defines the ranking of translation sources and an immutable record of one translation, which
 * remembers the module and file it came from. StringTable compares Priority values to decide which
 * entry survives, and Language's save keeps only the entries of the module being written.
 */
using System.Reflection;

namespace Aloha.Translation
{
    /// <summary>
    /// Higher values win in StringTable.Add: override files beat plain files, and at each level DLL
    /// beats EXE.
    /// </summary>
    enum Priority
    {
        EXE = 0,
        DLL = 1,
        EXEOverride = 2,
        DLLOverride = 3,
    }

    internal class TranslatedString
	{
        private readonly Module m_Module;
        private readonly string m_Filename;

        private readonly string m_OriginalText;
        private readonly string m_TranslatedText;

        private readonly Priority m_Priority;

		public TranslatedString(Module module, string filename, string originalText, string translatedText, Priority priority)
		{
            m_Module = module;
            m_Filename = filename;
            m_OriginalText = originalText;
            m_TranslatedText = translatedText;
            m_Priority = priority;
		}

		public Module Module
		{
			get { return m_Module; }
		}

        public string Filename
        {
            get { return m_Filename; }
        }

		public string OriginalText
		{
			get { return m_OriginalText; }
		}

		public string TranslatedText
		{
			get { return m_TranslatedText; }
		}

        public Priority Priority
        {
            get { return m_Priority; }
        }
	}
}
