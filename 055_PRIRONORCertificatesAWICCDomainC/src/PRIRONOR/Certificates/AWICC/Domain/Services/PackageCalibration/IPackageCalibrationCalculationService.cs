/*
 * Declares one calculation that turns a reference-mass uncertainty, tare and nominal values, two
 * standard weights and two test loads into a package calibration result read model.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.ReferenceMass.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration
{
    public interface IPackageCalibrationCalculationService
    {
        PackageCalibrationResultReadModel GetPackageCalibrationResults(
            UncertaintyReferenceMass uncertainty,

            decimal tareWeight,
            decimal nominalValue,

            decimal standardWeight1,
            decimal standardWeight2,

            decimal testLoad1,
            decimal testLoad2);
    }
}
