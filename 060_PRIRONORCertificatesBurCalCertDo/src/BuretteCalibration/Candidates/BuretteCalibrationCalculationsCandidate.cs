/*
 * Groups the inputs for calculations across several measurement groups: uncertainty values per
 * volume, certified volumes, the device volume and a read-only collection of groups.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;

public record BuretteCalibrationCalculationsCandidate(
    UncertaintyValuePerVolume UncertaintyValuePerVolume,
    CertifiedVolumes CertifiedVolumes,
    BuretteVolume DeviceVolume,
    IReadOnlyCollection<BuretteMeasurementsGroup> MeasurementsGroups);
