namespace PRIRONOR.Certificates.EP.Models.Specification
{
    /// <summary>
    /// Members have implicit values 0 to 3, unlike the flag values in TestTypesSpec.
    /// </summary>
    public enum TestTypeSpec
    {
        /// <summary>
        /// Repeatability tests
        /// </summary>
        Repeatability,

        /// <summary>
        /// Eccentricity tests
        /// </summary>
        Eccentricity,

        /// <summary>
        /// Linearity Tests
        /// </summary>
        Linearity,


        /// <summary>
        /// Sensitivity tests
        /// </summary>
        Sensitivity
    }
}
