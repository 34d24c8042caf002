using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Extensions
{
    /// <summary>
    /// Extensiones para mapear DigitalMultimeterEntity a DigitalMultimeterCalculationsCandidate.
    /// </summary>
    public static class DigitalMultimeterExtensions
    {
        /// <summary>
        /// Mapea un DigitalMultimeterEntity a un DigitalMultimeterCalculationsCandidate.
        /// </summary>
        /// <param name="digitalMultimeter">La entidad del multímetro digital.</param>
        /// <returns>Un DigitalMultimeterCalculationsCandidate con los datos mapeados.</returns>
        public static DigitalMultimeterCalculationsCandidate ToCandidate(this DigitalMultimeterEntity digitalMultimeter)
        {
            // There is no null check here, so a null entity throws a NullReferenceException when
            // its first property is read. The arguments are positional: range percent, reading
            // percent, then range. Keep this order in step with the candidate constructor.
            return new DigitalMultimeterCalculationsCandidate(
                digitalMultimeter.RangePercent,
                digitalMultimeter.ReadingPercent,
                digitalMultimeter.Range);
        }
    }
}
