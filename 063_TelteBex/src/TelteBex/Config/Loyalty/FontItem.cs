/*
 * Holds one font's name, face, size, style and file as the strings passed to the constructor,
 * which are set there and cannot be changed from outside the class.
 */
namespace TelteBex.Config.Loyalty
{
    /// <summary>A font from the client interface settings; the values stay as written there.</summary>
    public class FontItem
    {
        /// <summary>
        /// No argument is checked or parsed, so a null or empty one is stored as given.
        /// </summary>
        public FontItem(string name, string fontName, string fontSize, string fontStyle, string fontFile)
        {
            Name = name;
            FontName = fontName;
            FontSize = fontSize;
            FontStyle = fontStyle;
            FontFile = fontFile;
        }

        public string Name { get; private set; }
        public string FontName { get; private set; }
        public string FontSize { get; private set; }
        public string FontStyle { get; private set; }
        public string FontFile { get; private set; }
    }
}
