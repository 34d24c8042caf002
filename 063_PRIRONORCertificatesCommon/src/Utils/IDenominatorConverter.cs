namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Reads the scale factor implied by the prefix of a unit string, for example 1000 for "kg".
    /// </summary>
    public interface IDenominatorConverter {
        /// <summary>
        /// Returns denominator value, from unit of measure string that contains denominator.
        /// </summary>
        /// <param name="unitOfMeasure">String with unit of measure.</param>
        double GetDenominatorValue(string unitOfMeasure);
    }
}
