/*
 * Carries the module's full path, the table name (the type's full name) and the untranslated text.
 * Language passes these to TranslationNotFound handlers when a non-English, non-QA lookup finds
 * nothing.
 */
using System;

namespace Aloha.Translation
{
	public class TranslationNotFoundEventArgs : EventArgs
	{
        private readonly string m_Module;
        private readonly string m_StringTable;
        private readonly string m_Text;

		public TranslationNotFoundEventArgs(string module, string stringTable, string text)
		{
			m_Module = module;
			m_StringTable = stringTable;
            m_Text = text;
		}

        public string Module
        {
            get { return m_Module; }
        }

		public string StringTable
		{
			get { return m_StringTable; }
		}

        public string Text
        {
            get { return m_Text; }
        }
	}
}
