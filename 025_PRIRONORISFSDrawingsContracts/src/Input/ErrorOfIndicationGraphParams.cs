namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    /// Parameters that instruct how to build EoI graph
    /// </summary>
    public sealed class ErrorOfIndicationGraphParams
    {
        /// <summary>
        /// Let program to use off-set only after set 1 base on anticipated number of series
        /// </summary>
        /// <value>
        ///   <c>true</c> if use off-set only after set 1 base on anticipated number of series; otherwise, <c>false</c>.
        /// </value>
        public bool UseAxisXOffset { get; set; } = true;

        /// <summary>
        /// Draw tolerance
        /// </summary>
        /// <value>
        ///   <c>true</c> if [draw tolerance]; otherwise, <c>false</c>.
        /// </value>
        public bool DrawTolerance { get; set; }

        /// <summary>
        /// Determines if uncertainty is present on graph or not
        /// </summary>
        /// <value>
        ///   <c>true</c> if uncertainty should be drawn ; otherwise, <c>false</c>.
        /// </value>
        public bool ShowUncertainty { get; set; }

        /// <summary>
        /// Determines if current configuration uses multiple sources to build graph
        /// </summary>
        public bool IsMultiSource { get; set; }

        /// <summary>
        /// Determines if program uses only positive max points for scale to improve readability
        /// </summary>
        public bool PositiveMaxOnly { get; set; }
    }
}
