using System;

namespace Cylavel.Tags.EU
{
    /// <summary>
    /// Defines a pair of value transformations between two sets of units, typically
    /// user-friendly engineering units and hardware matched units.
    ///</summary>
    public interface IEuConverter : IDisposable
    {
        /// <summary>
        /// Converts a value from engineering units to native units.
        /// </summary>
        /// <param name="v">The value to be converted.</param>
        double ToNative(double v);

        /// <summary>
        /// Converts a value from native units to engineering units.
        /// </summary>
        /// <param name="v">The value to be converted.</param>
        double ToEu(double v);
    }
}
