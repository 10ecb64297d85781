namespace RalreTia
{
    using System.Drawing;

    /// <summary>
    /// Each method converts to hue, saturation and brightness, changes one part, then converts back
    /// with ToColor.
    /// </summary>
    public static class HSBColorExtension
    {
        /// <summary>
        /// Sets the color's brightness value in the HSB (or HSL, or HSV) color scheme to a static value
        /// </summary>
        /// <param name="c">The color to change the brightness to</param>
        /// <param name="brightness">The new brightness value, range: 0&lt;b&lt;1</param>
        /// <returns>The original color with the required changes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color SetBrightness(System.Drawing.Color c, double brightness)
        {
            // ToHSB gives hue as a fraction from 0 to 1, so the value set here uses that scale,
            // not degrees.
            HsbColor temp = ToHSB(c);
            temp.Brightness = brightness;
            return temp.ToColor();
        }

        /// <summary>
        /// Modifies the brightness of a color by a factor.
        /// </summary>
        /// <param name="c">The color to modify</param>
        /// <param name="brightness">The factor to multiply by, range 0&lt;b&lt;1:darken, 1&lt;b:lighten.</param>
        /// <returns>The original color with the required changes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color ModifyBrightness(System.Drawing.Color c, double brightness)
        {
            HsbColor temp = ToHSB(c);
            // The brightness is scaled here and not clamped. For example, 0.5 times a factor of
            // 1.4 gives 0.7.
            temp.Brightness *= brightness;
            return temp.ToColor();
        }

        /// <summary>
        /// Sets the color's saturation value in the HSB (or HSL, or HSV) color scheme
        /// </summary>
        /// <param name="c">The color to change the Saturation to</param>
        /// <param name="Saturation">The new saturation value, range: 0&lt;b&lt;1</param>
        /// <returns>The original color with the required changes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color SetSaturation(System.Drawing.Color c, double Saturation)
        {
            HsbColor temp = ToHSB(c);
            temp.Saturation = Saturation;
            return temp.ToColor();
        }

        /// <summary>
        /// Modifies the Saturation of a color by a factor.
        /// </summary>
        /// <param name="c">The color to modify</param>
        /// <param name="Saturation">The factor to multiply by, range 0&lt;b&lt;1: washed out,1&lt;b: vivid.</param>
        /// <returns>The original color with the required changes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color ModifySaturation(System.Drawing.Color c, double Saturation)
        {
            HsbColor temp = ToHSB(c);
            // The saturation is scaled with no bound here. For example, 0.8 times 0.5 gives 0.4.
            temp.Saturation *= Saturation;
            return temp.ToColor();
        }

        /// <summary>
        /// Sets the color's hue value in the HSB (or HSL, or HSV) color scheme
        /// </summary>
        /// <param name="c">The color to change the hue to</param>
        /// <param name="Hue">The new hue value, range: 0&lt;b&lt;1</param>
        /// <returns>The original color with the required changes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color SetHue(System.Drawing.Color c, double Hue)
        {
            HsbColor temp = ToHSB(c);
            // The hue is a fraction of the colour wheel here. For example, 0.5 stands for 180
            // degrees.
            temp.Hue = Hue;
            return temp.ToColor();
        }

        /// <summary>
        /// Modifies the Hue of a color by a factor.
        /// </summary>
        /// <param name="c">The color to modify</param>
        /// <param name="Hue">The factor to multiply the hue by.</param>
        /// <returns>The original color with the required changes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color ModifyHue(System.Drawing.Color c, double Hue)
        {
            HsbColor temp = ToHSB(c);
            // Because the hue is stored as a fraction, a factor of 2 on 0.25 (90 degrees) gives
            // 0.5 (180 degrees). Hue 0 (red) stays 0 for any factor.
            temp.Hue *= Hue;
            return temp.ToColor();
        }

        /// <summary>
        /// Converts a color of the System.Drawing.Color family to an HSBColor
        /// </summary>
        /// <param name="c">The color to convert to HSB</param>
        /// <returns>An HSBColor representation of the color</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static HsbColor ToHSB(this System.Drawing.Color c)
        {
            // Color.GetHue returns degrees from 0 to 360. Dividing by 360 puts the hue on the same
            // 0 to 1 scale as saturation and brightness, so 180 degrees becomes 0.5. Alpha is not
            // kept in the result.
            HsbColor hsb = new HsbColor  {
            Hue = c.GetHue()/360d,
            Brightness = c.GetBrightness(),
            Saturation = c.GetSaturation()
        };
        return hsb;
        }
    }
}
