using NorreRo.FLV.Services;

// ReSharper disable once CheckNamespace
namespace NorreRo.FLV.Installers.Services.PointsProviders
{
    /// <summary>
    /// List of known deduplication rule dependencies. Use as <see cref="DependencyServiceDescriptorAttribute.Dependencies"/> references,
    /// when registering new deduplication rule. Primary use case as to ensure order of rules. Generally inner dependencies are preferred, to
    /// ensure proper generation order of points and that of deduplication.
    /// </summary>
    public static class DeduplicationRules
    {
        /// <summary>
        /// Deduplication rule, potentially creating a new point from provider with the same NET value that was created
        /// by at least one of the substitution points providers when using EO2 or EOI.
        /// </summary>
        public const string SubstitutionPointsDeduplicationRule = "Deduplication-SubstitutionPoints";

    }
}
