/*
 * Reads a LARS PdkRoot result and builds the DSens calibration DTO. It finds the one record of
 * type "LarsPolarizedDSensCalibrationRecord" and reads its finish time and the two
 * software-version parameters. It then walks the "sequence_calibration_parameters" items, turning
 * each one into a polarization with matching DMM and sensor measurement lists. Polarizations are
 * returned sorted by descending polarization value. Any exception while reading is logged and
 * rethrown. The overload that takes an initial value is not supported.
 */
using Castle.Core.Logging;
using NorreRo.Common.Application.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Mappings;
/// <summary>
/// Maps LARS backend result DSens calibration to DTO.
/// </summary>
public class PdkRootToDtoMapper : ITypeMapper<PdkRoot, DSensLarsDataDto>
{
    private readonly ILogger _logger;

    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="logger"></param>
    public PdkRootToDtoMapper(ILogger logger)
    {
        _logger = logger.ThrowIfNull(nameof(logger));
    }

    /// <inheritdoc/>
    public DSensLarsDataDto Map(PdkRoot source)
    {
        source.ThrowIfNull(nameof(source));

        List<DSensLarsPolarizationDto> polarizations = [];

        // Every Single call below throws when nothing matches or more than one item matches; the
        // catch block logs those failures like any other.
        try
        {
            // There can be multiple LarsPolarizedDSensCalibrationRecord-s if we have
            // updated calibration. But there can not be several appearences of
            // same "record.type" in NS "LarsPolarizedDSensCalibrationRecord".
            var polarizationRecord = source
                .Resources
                .Records
                .Single(r => r.Type == "LarsPolarizedDSensCalibrationRecord");

            // Read once before the loop, so every measurement of every polarization gets the same
            // Created value.
            DateTimeOffset testFinishDateTime = polarizationRecord.GetFinishDateTime();
            string dsensSwVersion = polarizationRecord.GetParameterValue("dsens_sw");
            string titratorSwVersion = polarizationRecord.GetParameterValue("titrator_sw");

            // The name match ignores case; null Items means no polarizations, giving an empty list
            // in the result.
            foreach (var item in polarizationRecord
                .Parameters
                .Collection
                .Single(p => p.Name.Equals("sequence_calibration_parameters", StringComparison.OrdinalIgnoreCase))
                .Items ?? [])
            {
                var innerParams = item.Record.Parameters.Collection;
                var polarizationValue = innerParams.ToDecimal("polarization_value");

                // Each measured item becomes one tuple that holds both readings, so the DMM and
                // sensor values taken from it share an index.
                var list = innerParams.Single(p => p.Name.Equals("measured_values", StringComparison.OrdinalIgnoreCase))
                            .Items?.Select(i =>
                                (
                                    Index: i.Record.Parameters.Collection.ToLong("index"),
                                    DMMValue: i.Record.Parameters.Collection.ToDecimal("dmm_value"),
                                    SensorValue: i.Record.Parameters.Collection.ToDecimal("sensor_i_value")
                                ));

                // A null measured_values Items skips this polarization entirely; a non-null but
                // empty Items still adds it with two empty lists.
                if (list is not null)
                {
                    var dmmMeasurements = new List<DSensLarsMeasurementDto>();
                    var sensorMeasurements = new List<DSensLarsMeasurementDto>();

                    // The LARS response is sliced into dmms and sensors.
                    // We do not have Created DateTimeOffset for indivudal measurement, so keep it simple

                    foreach (var (Index, DMMValue, SensorValue) in list)
                    {
                        // The index is shifted to start at one: index 0 becomes repetition 1,
                        // index 4 becomes 5. The sensor entry below uses the same shifted index.
                        var dmmMeasurement = new DSensLarsMeasurementDto(Index + 1, DMMValue, testFinishDateTime);
                        dmmMeasurements.Add(dmmMeasurement);

                        var sensorMeasurement = new DSensLarsMeasurementDto(Index + 1, SensorValue, testFinishDateTime);
                        sensorMeasurements.Add(sensorMeasurement);
                    }

                    polarizations.Add(new DSensLarsPolarizationDto(polarizationValue, dmmMeasurements, sensorMeasurements));
                }
            }

            // OrderByDescending is stable: values 10, 50, 30 come out as 50, 30, 10, and equal
            // values keep their record order.
            return new DSensLarsDataDto(
                                    new DSensComponentInfoDto(dsensSwVersion, titratorSwVersion),
                                    polarizations.OrderByDescending(p => p.PolarizationValue).ToList());
        }
        catch (Exception ex)
        {
            _logger.Error($"Error occurred while reading dSens calibration result: {ex.Message}", ex);
            // Rethrowing with a bare throw keeps the original stack trace for callers.
            throw;
        }
    }

    /// <inheritdoc/>
    public DSensLarsDataDto Map(PdkRoot source, DSensLarsDataDto initial)
    {
        // Only the single-argument Map is implemented; merging into an existing DTO is refused.
        throw new NotSupportedException();
    }
}
