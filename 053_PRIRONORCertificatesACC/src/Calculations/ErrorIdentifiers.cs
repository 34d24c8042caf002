namespace PRIRONOR.Certificates.ACC.Calculations
{
    /// <summary>The error codes an UncertaintyCalculationException carries.</summary>
    public static class ErrorIdentifiers
    {
        /// <summary>No weight of the least accurate class selected covers the load.</summary>
        public const int MissingLeastAccurateWeightDetail = 1;
    }
}
