namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// Display Modes
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal,
        /// <summary>
        /// High Resolution
        /// </summary>
        HighResolution,
        /// <summary>
        /// Changeover
        /// </summary>
        Changeover
    }

    /// <summary>
    /// Annexes
    /// </summary>
    public enum Annex
    {
        /// <summary>
        /// Minimum Weight
        /// </summary>
        MinimumWeight,
        /// <summary>
        /// Weights
        /// </summary>
        Weights,
        /// <summary>
        /// Tolerance Adjustment
        /// </summary>
        Tolerance,
        /// <summary>
        /// Moisture
        /// </summary>
        Moisture
    }
}
