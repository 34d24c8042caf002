/*
 * Turns LARS DSens data DTOs into domain candidate objects. The public ToCandidate maps each
 * polarization, and each polarization maps its DMM and sensor measurement lists through the
 * private overloads. A missing collection at any level becomes an empty read-only collection, but
 * a null element inside a collection reaches the element guards instead.
 */
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using System.Collections.ObjectModel;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Extensions;
/// <summary>
/// DSens LARS map extensions.
/// </summary>
public static class DSensLarsMapExtensions
{
    /// <summary>
    /// Extension method translating DSens LARS data DTO
    /// to <see cref="DSensMeasurementsCandidate"/>.
    /// </summary>
    /// <param name="dto">DTO.</param>
    public static DSensMeasurementsCandidate ToCandidate(this DSensLarsDataDto dto)
    {
        // A null dto and a null Polarizations list both give a candidate with an empty
        // polarization collection rather than an exception.
        return new(
                (dto?.Polarizations?.Select(p => p.ToCandidate()) ?? []).ToReadOnlyCollection());
    }

    private static DSensPolarizationCandidate ToCandidate(this DSensLarsPolarizationDto dto)
    {
        // The list-level null-coalescing does not cover individual items, so each element is
        // guarded here.
        dto.ThrowIfNull(nameof(dto));

        PolarizationValueCandidate valueCandidate = new(dto.PolarizationValue);

        // DMM and sensor lists are mapped separately, each falling back to an empty collection
        // when absent.
        ReadOnlyCollection<DSensMeasurementCandidate> dmmMeasurements =
                (dto.DmmMeasurements
                    ?.Select(m => m.ToCandidate()) ?? [])
                    .ToReadOnlyCollection();

        ReadOnlyCollection<DSensMeasurementCandidate> sensorMeasurements =
                (dto.SensorMeasurements
                    ?.Select(m => m.ToCandidate()) ?? [])
                    .ToReadOnlyCollection();

        return new(
            valueCandidate,
            dmmMeasurements,
            sensorMeasurements);
    }

    /// <summary>
    /// Extension method translating dto to <see cref="DSensMeasurementCandidate"/>.
    /// </summary>
    /// <param name="dto">Collected data measurement DTO.</param>
    private static DSensMeasurementCandidate ToCandidate(this DSensLarsMeasurementDto dto)
    {
        // Same element-level guard as for polarizations, since a measurement list may itself
        // contain nulls.
        dto.ThrowIfNull(nameof(dto));

        return new(
            dto.RepetitionIndex,
            dto.Value,
            dto.Created);
    }
}
