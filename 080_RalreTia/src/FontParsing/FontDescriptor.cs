/*
 * Splits a font name such as Arial Bold Italic into a family name and a FontStyle by stripping
 * trailing style words one after another.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace FontParsing
{
    internal class FontDescriptor
    {
        private static Array StyleValues { get; set; }
        private FontStyle _style;
        private string _familyName;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FontStyle GetStyle() { return _style; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetStyle(FontStyle style) { _style = style; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFamilyName() { return _familyName; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFamilyName(string familyName) { _familyName = familyName; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FontDescriptor(string fontName)
        {
            SetFamilyName(fontName);
            // Each successful strip shortens the name, so the loop ends once no style word is left
            // at its end.
            do
            {
            }
            while (TryStripStyleSuffix());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryStripStyleSuffix()
        {
            // Checks suffixes in FontStyle declaration order and strips at most one per call.
            // Arial Bold Italic loses Italic first, then Bold on the next call, which leaves Arial
            // with Bold and Italic set. Regular is 0, so stripping it changes only the name.
            foreach (object styleValue in StyleValues)
            {
                string suffix = styleValue.ToString();
                if (GetFamilyName().EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                {
                    SetStyle(GetStyle() | (FontStyle)styleValue);
                    SetFamilyName(GetFamilyName().Remove(GetFamilyName().Length - suffix.Length).Trim());
                    return true;
                }
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static FontDescriptor()
        {
            StyleValues = Enum.GetValues(typeof(FontStyle));
        }
    }
}
