/*
 * Record pairing an optional indication value with a non-nullable decimal increment.
 */
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public record DynamicRepeatabilityTestIndicationValueReadModel
    {
        public decimal? Indication { get; set; }

        public decimal IncrementValue { get; set; }
    }
}
