/*
 * Holds the readings collected during a dynamic reproducibility test.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility
{
    public sealed class DynamicReproducibilityTestExecutionDataModel
    {
#pragma warning disable CA2227 // Collection properties should be read only
        /// <summary>
        /// CA2227 is suppressed so the public setter stays and the collection can be assigned as a
        /// whole.
        /// </summary>
        public IReadOnlyCollection<DynamicReproducibilityTestIndicationDataModel> Indications { get; set; }
#pragma warning restore CA2227 // Collection properties should be read only
    }
}
