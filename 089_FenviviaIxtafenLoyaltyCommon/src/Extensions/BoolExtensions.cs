namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class BoolExtensions
    {
        /// <summary>
        /// Converts true and false to Y or N
        /// </summary>
        public static string ToYN(this bool source)
        {
            // Yields uppercase "Y" or "N" only, never an empty string.
            return source ? "Y" : "N";
        }

        /// <summary>
        /// Converts true and false to 1 or 0
        /// </summary>
        public static int ToInt(this bool source)
        {
            return source ? 1 : 0;
        }

        /// <summary>
        /// Converts true and false to -1 or 0
        /// </summary>
        public static int ToIntNeg(this bool source)
        {
            // Minus one for true follows the convention where all bits set means true.
            return source ? -1 : 0;
        }
    }
}
