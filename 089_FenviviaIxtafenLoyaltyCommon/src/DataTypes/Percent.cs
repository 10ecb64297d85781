/*
 * Wraps one mutable double value given at construction.
 */
namespace Fenvivia.Ixtafen.Loyalty.Common.DataTypes {
    public class Percent {
        public double Value { get; set; }

        public Percent(double value) {
            Value = value;
        }
    }
}
