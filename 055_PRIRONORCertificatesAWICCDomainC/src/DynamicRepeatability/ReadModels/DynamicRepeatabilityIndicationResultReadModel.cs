/*
 * Record pairing an optional result text with a decimal error for one indication.
 */
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public record DynamicRepeatabilityIndicationResultReadModel
    {
        public string? Result { get; set; }

        public decimal Error { get; set; }
    }
}
