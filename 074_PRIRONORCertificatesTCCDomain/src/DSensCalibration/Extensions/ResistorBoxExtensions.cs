using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Extensions
{
    /// <summary>
    /// Extensiones para mapear ResistorBoxEntity a ResistorBoxCalculationsCandidate.
    /// </summary>
    public static class ResistorBoxExtensions
    {
        /// <summary>
        /// Mapea un ResistorBoxEntity a un ResistorBoxCalculationsCandidate.
        /// </summary>
        /// <param name="resistorBox">La entidad de la caja de resistencias.</param>
        /// <returns>Un ResistorBoxCalculationsCandidate con los datos mapeados.</returns>
        public static ResistorBoxCalculationsCandidate ToCandidate(this ResistorBoxEntity resistorBox)
        {
            // A null entity is not checked and fails when its properties are read. Only the
            // uncertainty and the temperature coefficient are carried over, in that positional
            // order.
            return new ResistorBoxCalculationsCandidate(
                resistorBox.Uncertainty,
                resistorBox.TemperatureCoefficient);
        }
    }
}
