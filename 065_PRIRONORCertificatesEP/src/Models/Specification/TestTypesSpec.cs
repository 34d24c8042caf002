using System;

namespace PRIRONOR.Certificates.EP.Models.Specification
{
    /// <summary>
    /// Flags allow several test types at once, e.g. Repeatability | Linearity = 5.
    /// </summary>
    [Flags]
    public enum TestTypesSpec
    {
        /// <summary>
        /// None is zero, so it cannot be tested with HasFlag.
        /// </summary>
        None = 0,
        /// <summary>
        /// Repeatability tests
        /// </summary>
        Repeatability = 1 << 0,

        /// <summary>
        /// Eccentricity tests
        /// </summary>
        Eccentricity = 1 << 1,
        
        /// <summary>
        /// Linearity Tests
        /// </summary>
        Linearity = 1 << 2,

        /// <summary>
        /// Sensitivity tests
        /// </summary>
        Sensitivity = 1 << 3,
    }
}
