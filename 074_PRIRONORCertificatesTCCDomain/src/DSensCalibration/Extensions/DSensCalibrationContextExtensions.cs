using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Extensions
{
    /// <summary>
    /// Extension methods para DSensCalibrationContext.
    /// </summary>
    public static class DSensCalibrationContextExtensions
    {
        /// <summary>
        /// Crea un DSensRoundingConfig a partir del DSensCalibrationContext actual.
        /// </summary>
        /// <param name="context">El contexto de calibración DSens.</param>
        /// <returns>Nueva instancia de DSensRoundingConfig configurada.</returns>
        public static DSensRoundingConfig ToRoundingConfig(this DSensCalibrationContext context)
        {
            // The null check comes first so that a null context is rejected before any of its
            // properties are read.
            context.ThrowIfNull(nameof(context));
            // Only the polarization value and the unit of measure reach the rounding config, so no
            // other context data changes how the reported values are rounded.
            return new DSensRoundingConfig(context.PolarizationValue, context.UnitOfMeasure);
        }
    }
}
