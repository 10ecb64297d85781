using System.Collections.Generic;

namespace Melbevia.Platform.Localization
{
    /// <summary>Display texts by text id.</summary>
    public interface ITextManager
    {
        /// <summary>The text for textId, or defaultText when there is none.</summary>
        string GetText(string textId, string defaultText);
    }

    public class TextManager : ITextManager
    {
        private readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>();

        public string GetText(string textId, string defaultText)
        {
            string text;
            return textId != null && m_Texts.TryGetValue(textId, out text) ? text : defaultText;
        }
    }
}
