/*
 * Pairs an adjustment weight type with an optional note, checking both once in the constructor
 * because the properties have no setters.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Device;

namespace PRIRONOR.Certificates.EP.Domain
{
    public class SensitivityAdjustmentModel
    {
        /// <summary>
        /// Type of the adjustment weight
        /// </summary>
        public AdjustmentWeightType Type { get; }

        /// <summary>
        /// Note on the adjustment weight
        /// </summary>
        public string Note { get; }

        public SensitivityAdjustmentModel(AdjustmentWeightType type, string note)
        {
            // NoAdjustment is refused as a type here.
            Type = type.RequireArgument(nameof(type), true)
                .NotIn(AdjustmentWeightType.NoAdjustment);

            // A null note skips validation and leaves Note null; any other note is capped at 30
            // characters.
            if (note != null)
                Note = note.RequireArgument(nameof(note), true).NotLongerThan(30);
        }
    }
}
