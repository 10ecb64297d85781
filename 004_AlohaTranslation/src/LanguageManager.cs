using System.Collections.Generic;
using System.Reflection;

namespace Aloha.Translation
{
	/// <summary>
	/// Keeps the languages loaded in this process and the one strings are translated into.
	/// </summary>
	public class LanguageManager
	{
		private static readonly LanguageManager s_Instance = new LanguageManager();

		private readonly Dictionary<string, Language> m_Languages = new Dictionary<string, Language>();

		public static LanguageManager Instance
		{
			get { return s_Instance; }
		}

		/// <summary>
		/// The module whose translation files ("App.fr.txt" beside App.exe) are loaded first; a
		/// plug-in hosted by a native program has no managed entry assembly, so this one is used.
		/// </summary>
		internal static Module EntryModule
		{
			get { return (Assembly.GetEntryAssembly() ?? typeof(LanguageManager).Assembly).ManifestModule; }
		}

		/// <summary>
		/// The folder holding the user data translations (DataTranslation.&lt;id&gt;.txt).
		/// </summary>
		public string DataFolder { get; set; }

		/// <summary>
		/// The language strings are translated into; the first language added becomes current.
		/// </summary>
		public Language CurrentLanguage { get; set; }

		/// <summary>
		/// Loads the language with this id (a culture name such as "fr" or "en-US"), or returns
		/// the one already loaded.
		/// </summary>
		public Language AddLanguage(string id)
		{
			Language language;
			lock (m_Languages)
			{
				if (!m_Languages.TryGetValue(id.ToLowerInvariant(), out language))
				{
					language = new Language(this, id);
					m_Languages.Add(id.ToLowerInvariant(), language);
				}
			}
			if (CurrentLanguage == null) CurrentLanguage = language;
			return language;
		}
	}
}
