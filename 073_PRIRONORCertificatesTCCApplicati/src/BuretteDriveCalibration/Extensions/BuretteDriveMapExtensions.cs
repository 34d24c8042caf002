/*
 * Converts a LARS measurements DTO into a domain measurements candidate, creating one candidate
 * per item in the same order and copying each item's index, value, nominal value and creation
 * time.
 */
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Extensions
{
    public static class BuretteDriveMapExtensions
    {
        public static Domain.BuretteDriveCalibration.Candidates.BuretteDriveMeasurementsCandidate ToCandidate(
            this Dtos.BuretteDriveLarsMeasurementsDto dto)
        {
            // A null DTO is rejected before its Items are read.
            dto.ThrowIfNull(nameof(dto));

            return new Domain.BuretteDriveCalibration.Candidates.BuretteDriveMeasurementsCandidate(
                dto.Items
                    .Select(m => new Domain.BuretteDriveCalibration.Candidates.BuretteDriveMeasurementCandidate(
                        m.Index,
                        m.Value,
                        m.NominalValue,
                        m.Created))
                    .ToReadOnlyCollection());
        }
    }
}
