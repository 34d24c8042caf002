/*
 * Mutable class with a whole-number count of repeated weighings and a decimal tolerance.
 */
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public class DynamicRepeatabilitySpecDataReadModel
    {
        public int NumberOrRepeatedWeighings { get; set; }

        public decimal Tolerance { get; set; }
    }
}
