/*
 * Finds the report elements of an object whose members carry attribute T, turns each into a DTO
 * tagged with the certificate id, and saves them through an ARM service. The service is resolved
 * from the service locator in a static initializer, so the locator must be configured before the
 * class is first used.
 */
using System.Linq;
using PRIRONOR.Certificates.Common.ArmService;
using System;
using System.Windows.Threading;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models.Reporting;
using IReportable = NorreRo.Core.Reporting.IReportable;
using ReportingItemDefinition = NorreRo.Core.Reporting.ReportingItemDefinition;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using CommonServiceLocator;

namespace NorreRo.Core.Common
{
    public static class ReportingHandler
    {
       
        #region Private Readonly Fields

        /// <summary>
        /// The associated Arm Service handler to store the report element information 
        /// of the IRA certificate
        /// </summary>
        private static readonly IArmService ArmService = ServiceLocator.Current.GetInstance<IArmService>();

        #endregion


        #region Public And Internal Methods

        public static void CollectAndStoreReportElements<T, TK>(object toBeInvestigated, string certificateId)
            where T : Attribute, IReportable
            where TK : ReportingItemDefinition
        {
            // ToList runs the search once, so the Any check and the Select below do not enumerate
            // it twice.
            var reportElements = DataCollector.FindAllElementsWithAttribute<T, TK>(toBeInvestigated).ToList();

            // With no elements found, the ARM service is never called.
            if (!reportElements.Any())
            {
                return;
            }

            ArmService.SaveReportElements(reportElements.Select(x => x.ToReportElementDto(certificateId)).ToArray());
        }
        
        #endregion
    }
}
