namespace NorreRo.Core.Reporting.Definitions
{
    /// <summary>
    /// <see cref="ReportingDefinition"/> constant values placeholder for Area
    /// </summary>
    public static class AreaDefinitions
    {
        /// <summary>
        ///     System Condition\n
        /// </summary>
        public const string SystemConditionCode = "SystemCondition";

        /// <summary>
        ///     System Condition
        /// </summary>
        public const string SystemConditionName = "System Condition";

        /// <summary>
        ///     AdditionalTestingProcedures \n
        /// </summary>
        public const string AdditionalTestingProceduresCode = "AdditionalTestingProcedures";

        /// <summary>
        ///     Additional Testing Procedure
        /// </summary>
        public const string AdditionalTestingProceduresName = "Additional Testing Procedure";

        /// <summary>
        ///     CertificateTestConfiguration\n
        /// </summary>
        public const string CertificateTestConfigurationCode = "CertificateTestConfiguration";

        /// <summary>
        ///     Certificate Test Configuration
        /// </summary>
        public const string CertificateTestConfigurationName = "Certificate Test Configuration";

        /// <summary>
        ///     ServiceRecommendations \n
        /// </summary>
        public const string ServiceRecommendationsCode = "ServiceRecommendations";

        /// <summary>
        ///     Service Recommendations
        /// </summary>
        public const string ServiceRecommendationsName = "Service Recommendations";
    }
}
