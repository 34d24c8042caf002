/*
 * Execution data of a dynamic repeatability test: the recorded indications and the measured belt
 * speed overall, at infeed and at outfeed, each held as a ranged numeric value.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability
{
    public class DynamicRepeatabilityTestExecutionDataModel
    {
#pragma warning disable CA2227 // Collection properties should be read only
        /// <summary>
        /// CA2227 is suppressed so the collection keeps a public setter and can be assigned as a
        /// whole.
        /// </summary>
        public IReadOnlyCollection<DynamicRepeatabilityTestIndicationDataModel> Indications { get; set; }
#pragma warning restore CA2227 // Collection properties should be read only

        public RangedNumericDataModel MeasuredBeltSpeed { get; set; }

        public RangedNumericDataModel InfeedMeasuredBeltSpeed { get; set; }

        public RangedNumericDataModel OutfeedMeasuredBeltSpeed { get; set; }
    }
}
