/*
 * Record holding two optional strings: a standard tolerance and an indication collect method.
 */
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public record DynamicRepeatabilityTestMethodInfoReadModel
    {
        public string? StandardTolerance { get; set; }

        public string? IndicationCollectMethod { get; set; }
    }
}
