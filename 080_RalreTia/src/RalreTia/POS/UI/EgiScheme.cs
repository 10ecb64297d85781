/*
 * Holds the settings of one color scheme: colors, background texts, border width and button style
 * flags. EgiSchemeLoader fills them from EGI.CFG sections or leaves them at their defaults.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

namespace RalreTia.POS.UI
{
    public class EgiScheme
    {
        /// <summary>
        /// Set from the NAME key. SchemeName below is a separate property that the loader does not
        /// fill.
        /// </summary>
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Colors come from r,g,b text parsed by EgiSchemeLoader.ParseColor. A color whose key is
        /// absent stays Color.Empty, which is not equal to Color.Black.
        /// </summary>
        public Color ButtonColor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Kept as raw text from the BACKGROUND key, and the loader does not parse or check it.
        /// CheckBackground is handled the same way.
        /// </summary>
        public string Background { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color BackgroundColor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color MsgBoxColor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int BorderPixels { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string CheckBackground { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color CheckColor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color SelectedCheckColor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// EgiSchemeLoader has no key for this color or for Purple and Maroon, so the schemes it
        /// builds leave them at Color.Empty.
        /// </summary>
        public Color TrainingCheckColor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color Label { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color Red { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color Blue { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color White { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color Black { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color Green { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color Purple { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public Color Maroon { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// EgiSchemeLoader does not assign these three prefixes, FontName or SchemeName, so they
        /// stay null in the schemes it builds.
        /// </summary>
        public string MsgBmpPrefix { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string PrtBmpPrefix { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string ArrowBmpPrefix { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Holds a Font object, not a text name.
        /// </summary>
        public Font FontName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string SchemeName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Set from DGBUTTONSTYLE, and DefaultAndGlobalBevel is set from DGBEVEL. Values that fail
        /// to parse give 0 and false.
        /// </summary>
        public int DefaultAndGlobalButtonStyle { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public bool DefaultAndGlobalBevel { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
