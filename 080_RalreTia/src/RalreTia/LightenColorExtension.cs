namespace RalreTia
{
    using System.Drawing;

    /// <summary>
    /// Extension to lighten a color.
    /// </summary>
    public static class LightenColorExtension
    {
        /// <summary>
        /// <para>Lightens a Color.</para>
        /// <para>Setting the light factor to 2 or above returns white whereas setting it to 1 returns the original color.</para>
        /// <para>Creates new Color based on current one to make it lighter.</para>
        /// </summary>
        /// <param name="originalColor">Color to use as base</param>
        /// <param name="lightFactor">How much it should be lightened.
        ///     <para>Positive numbers between 0 to 1 darken it by that factor, where 0 is black.</para>
        ///     <para>Positive numbers between 1 to 2 will lighten it by that factor.</para>
        /// </param>
        /// <returns>New Color instance that is lighter based on the color.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color Lighten(this System.Drawing.Color originalColor, float lightFactor)
        {
            // This check comes first, so factors within 0.01 of 1 return the colour unchanged
            // before the darken branch can catch values just below 1, such as 0.995.
            if (NearlyEqual(lightFactor))
            {
                return originalColor;
            }

            // Any factor of 2 or more gives pure white, whatever the input colour.
            if (TooTall(lightFactor))
            {
                return Color.White;
            }

            // Factors below 0.99 reach this branch, including zero (black) and negatives.
            if (TooSmall(lightFactor))
            {
                return DarkenColor(originalColor, lightFactor);
            }

            // Only factors from 1.01 up to just under 2 reach this call.
            return LightenColor(originalColor, lightFactor);
        }

        /// <summary>
        /// Checks if it is nearly equal to default color multiplier.
        /// Error is very low, and is set to 0.01.
        /// </summary>
        /// <param name="lightFactor">The light factor (darken/brighten).</param>
        /// <returns>Return if lightening/darkening is close to default.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool NearlyEqual(float lightFactor)
        {
            // The tolerance is 0.01 on each side of 1, with both bounds excluded.
            float error = lightFactor - 1;
            return error < 0.01f && error > -0.01f;
        }

        /// <summary>
        /// Checks if it is too tall, making it too bright/light.
        /// </summary>
        /// <param name="lightFactor">The light factor (darken/brighten).</param>
        /// <returns>True if too light/bright.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool TooTall(float lightFactor)
        {
            return lightFactor >= 2;
        }

        /// <summary>
        /// Checks if the factor is too small and cannot be used for lightening color.
        /// </summary>
        /// <param name="lightFactor">The light factor (darken/brighten).</param>
        /// <returns>True if too small.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool TooSmall(float lightFactor)
        {
            return lightFactor < 1f;
        }

        /// <summary>
        /// Darkens a color based on light factor.
        /// </summary>
        /// <param name="originalColor">The original color to work with.</param>
        /// <param name="lightFactor">The light factor (darken/brighten).</param>
        /// <returns>New, darkened Color.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Drawing.Color DarkenColor(Color originalColor, float lightFactor)
        {
            // Each channel is scaled toward zero, and the cast truncates. For example, R = 200
            // with a factor of 0.5 gives 100, and R = 3 with 0.5 gives 1.
            byte r = (byte)(originalColor.R * lightFactor);
            byte g = (byte)(originalColor.G * lightFactor);
            byte b = (byte)(originalColor.B * lightFactor);

            // FromArgb with three channels gives an opaque colour, so the original alpha is not
            // kept.
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Lightens a color based on light factor.
        /// </summary>
        /// <param name="originalColor">The original color to work with.</param>
        /// <param name="lightFactor">The light factor (darken/brighten).</param>
        /// <returns>New, lighter Color.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Drawing.Color LightenColor(Color originalColor, float lightFactor)
        {
            // The factor is always above 1 here. Subtracting 1 turns it into the fraction of the
            // distance to white, so 1.5 becomes 0.5.
            float factor = lightFactor;
            if (factor > 1)
            {
                factor--;
            }

            // Each channel moves the same fraction of its own distance to 255.
            byte r = MergeColorPart(originalColor.R, factor);
            byte g = MergeColorPart(originalColor.G, factor);
            byte b = MergeColorPart(originalColor.B, factor);

            // As with darkening, the result is opaque and the original alpha is dropped.
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Merges each color part (for RGB) of color into lighter color.
        /// </summary>
        /// <param name="colorPart">The color part to work with.</param>
        /// <param name="lightFactor">The light factor (darken/brighten).</param>
        /// <returns>New RGB color part which is lighter than the original.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte MergeColorPart(byte colorPart, float lightFactor)
        {
            // For example, a part of 100 with a factor of 0.5 gives diffToMax 155 and diffToAdd
            // 77, which results in 177.
            int diffToMax = 255 - colorPart;
            // The cast truncates toward zero, so small factors on parts near 255 may add nothing.
            int diffToAdd = (int)(diffToMax * lightFactor);

            colorPart += (byte)diffToAdd;
            if (colorPart >= 255)
            {
                return 255;
            }

            return colorPart;
        }
    }
}
