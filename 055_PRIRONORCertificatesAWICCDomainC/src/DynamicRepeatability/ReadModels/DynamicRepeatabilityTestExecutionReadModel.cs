/*
 * Record that gathers the indication read models of a test run together with three optional belt
 * speed readings, each a RangedNumeric.
 */
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public record DynamicRepeatabilityTestExecutionReadModel
    {
        /// <summary>
        /// This can be null as well as empty, so readers must check for both.
        /// </summary>
        public IReadOnlyCollection<DynamicRepeatabilityTestIndicationReadModel>? Indications { get; set; }

        public RangedNumeric? MeasuredBeltSpeed { get; set; }

        public RangedNumeric? InfeedMeasuredBeltSpeed { get; set; }

        public RangedNumeric? OutfeedMeasuredBeltSpeed { get; set; }
    }
}
