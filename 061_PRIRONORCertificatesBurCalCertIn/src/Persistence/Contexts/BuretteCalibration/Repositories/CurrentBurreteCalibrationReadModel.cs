/*
 * Holds a burette calibration type, a calibration category named WeightAt and a replicate count as
 * one immutable record with value equality.
 */
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Repositories
{
    using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

    public sealed record CurrentBurreteCalibrationReadModel(
        BuretteCalibrationType BuretteType,
        BuretteCalibrationCategory WeightAt,
        int NumberOfReplicates
    );

}
