using System;

namespace TelteBex
{
    /// <summary>
    /// Compares money amounts held as doubles, treating values closer than a tenth of a cent as equal.
    /// </summary>
    public static class FloatComparison
    {
        private const double Tolerance = 0.001;

        public static bool Equals(double a, double b)
        {
            return Math.Abs(a - b) < Tolerance;
        }

        public static bool LessThan(double a, double b)
        {
            return a < b && !Equals(a, b);
        }

        public static bool GreaterThan(double a, double b)
        {
            return a > b && !Equals(a, b);
        }

        public static bool LessThanOrEquals(double a, double b)
        {
            return a < b || Equals(a, b);
        }
    }
}
