namespace NorreRo.Core.Reporting
{
    using System;
    using System.Linq;

    using CommonServiceLocator;

    using NorreRo.Core.Common;

    using PRIRONOR.Certificates.Common.ArmService;

    /// <summary>
    ///     Calibrator Reporting handler
    /// </summary>
    public static class ReportingHandler
    {
        #region Static Fields

        /// <summary>
        /// The service location locator
        /// </summary>
        private static readonly global::PRIRONOR.Certificates.Common.ArmService.IArmService ArmService =
            ServiceLocator.Current.GetInstance<global::PRIRONOR.Certificates.Common.ArmService.IArmService>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Find and collects and generates and store report elements in database
        /// </summary>
        /// <typeparam name="T">Type of the reportable item [<see cref="Attribute"></see>]</typeparam>
        /// <typeparam name="TK">Type of the ReportingItemDefinition</typeparam>
        /// <param name="toBeInvestigated">Objects to be investigated</param>
        /// <param name="certificateId">certificate ID</param>
        public static void CollectAndStoreReportElements<T, TK>(object toBeInvestigated, string certificateId)
            where T : Attribute, IReportable where TK : ReportingItemDefinition
        {
            // Nothing is sent to the service when no tagged property is found. An empty array
            // therefore never reaches SaveReportElements.
            var properties = DataCollector.FindAllElementsWithAttribute<T, TK>(toBeInvestigated).ToList();

            if (!properties.Any())
            {
                return;
            }

            // The certificate id is written into each element's FileName, and all elements go to
            // the service in one call. The service instance is resolved once, in the static
            // initializer, so the service locator must be configured before this class is first
            // touched. If it is not, the first use fails with a TypeInitializationException.
            ArmService.SaveReportElements(
                properties.Select(x => x.ToReportElementDto(certificateId)).ToArray());
        }

        #endregion
    }
}
