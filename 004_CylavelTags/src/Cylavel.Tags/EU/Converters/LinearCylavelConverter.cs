/*
 * Converts linearly between native and engineering units: ToEu computes v * Scale + Offset, and
 * ToNative inverts it. With scale 0.001, 2500 becomes 2.5 and converts back to 2500.
 */
namespace Cylavel.Tags.EU.Converters
{
    public class LinearCylavelConverter : Cylavel.Common.DisposableBase, IEuConverter
    {
        public LinearCylavelConverter(double scale) : this(scale, 0) {}

        public LinearCylavelConverter(double scale, double offset) {
            this.Scale = scale;
            this.Offset = offset;
        }

        public double Scale { get; private set; }
        public double Offset { get; private set; }

        public double ToNative(double v) {
            return (v - this.Offset) / this.Scale;
        }

        public double ToEu(double v) {
            return (v * this.Scale) + this.Offset;
        }


    }
}
