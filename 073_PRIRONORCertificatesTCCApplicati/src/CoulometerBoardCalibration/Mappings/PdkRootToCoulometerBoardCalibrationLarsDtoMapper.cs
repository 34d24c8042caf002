/*
 * Turns a LARS `PdkRoot` result tree into a `CoulometerBoardCalibrationLarsDto`. `Map` finds the
 * single coulometer generator calibration record and reads its finish time. It reads board serial
 * and firmware from the `coul_board` parameter and the titrator software version from the
 * `titrator` parameter. It then turns each item of `sequence_main_result` into an electric current
 * set of indexed measurement values. Every lookup uses `Single`, so a missing or duplicated record
 * or parameter throws. Failures inside the mapping are logged and rethrown. Only the one-argument
 * `Map` is supported.
 */
using System;
using System.Linq;
using Castle.Core.Logging;
using NorreRo.Common.Application.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Mappings;

public class PdkRootToCoulometerBoardCalibrationLarsDtoMapper :
    ITypeMapper<PdkRoot, CoulometerBoardCalibrationLarsDto>
{
    private readonly ILogger _logger;

    public PdkRootToCoulometerBoardCalibrationLarsDtoMapper(ILogger logger)
    {
        _logger = logger.ThrowIfNull(nameof(logger));
    }

    public CoulometerBoardCalibrationLarsDto Map(PdkRoot source)
    {
        // These argument checks sit outside the try block, so their exceptions are thrown without
        // being logged.
        if (source == null) throw new ArgumentNullException(nameof(source));

        if (source.Resources == null) throw new ArgumentException("Resources cannot be null");

        if (source.Resources.Records == null) throw new ArgumentException("Records cannot be null");

        try
        {
            // The record type must match exactly, case-sensitively. No match or more than one
            // match throws.
            var calibrationRecord = source.Resources.Records.Single(r =>
                r.Type == "LarsCoulGeneratorCalibrationRecord");

            // This one finish time becomes the `Created` stamp of every measurement value in every
            // set.
            var finishDateTime = calibrationRecord.GetFinishDateTime();

            // Top-level parameter names are matched ignoring case, while the nested lookups below
            // use case-sensitive ordinal comparison.
            var mainResult = calibrationRecord.Parameters.Collection.Single(e =>
                e.Name.Equals("sequence_main_result", StringComparison.OrdinalIgnoreCase));

            var coulBoardParameter = calibrationRecord.Parameters.Collection.Single(e =>
                e.Name.Equals("coul_board", StringComparison.OrdinalIgnoreCase));

            var serialNumber = GetSerialNumber(coulBoardParameter);
            var firmwareVersion = GetSoftwareVersion(coulBoardParameter);
            var titratorSoftwareVersion = GetTitratorSoftwareVersion(calibrationRecord);

            // Each item of the main result becomes one electric current set, holding its own
            // `measured_values` list.
            var electricCurrentSets = mainResult.Items.Select(currentSet =>
            {
                var values = currentSet.Record.Parameters.Collection.Single(param =>
                    param.Name.Equals("measured_values", StringComparison.Ordinal));

                // An unknown current mode throws `NotSupportedException`, which the catch below
                // logs and rethrows.
                var electricCurrentSet = GetElectricCurrentSetValue(currentSet);

                var measurementValues = values.Items.Select(item =>
                {
                    // Source indices start at zero and are shifted by one, so a source index of 0
                    // becomes 1.
                    var index = item.Record.Parameters.Collection.Single(param =>
                            param.Name.Equals("index", StringComparison.Ordinal))
                        .ToLong() + 1;

                    // Only the exact string "1" marks a measurement valid. Values such as "0",
                    // "true" or " 1" count as invalid.
                    var isValid = item.Record.Parameters.Collection.Single(param =>
                        param.Name.Equals("test", StringComparison.Ordinal)).Value == "1";

                    var value = item.Record.Parameters.Collection.Single(param =>
                        param.Name.Equals("measured_generator_current", StringComparison.Ordinal)).ToDecimal();

                    // An invalid measurement is kept with its index and timestamp but with a null
                    // value, so the sequence of indices stays complete.
                    return new CoulometerBoardCalibrationMeasurementValueDto(
                        index,
                        isValid ? value : null,
                        finishDateTime);
                }).ToArray();

                return new CoulometerBoardCalibrationElectricCurrentSetDto(
                    electricCurrentSet,
                    measurementValues);
            }).ToArray();

            return new CoulometerBoardCalibrationLarsDto(
                new CoulometerBoardComponentInfo(serialNumber, firmwareVersion, titratorSoftwareVersion),
                electricCurrentSets);
        }
        catch (Exception e)
        {
            // Logs the message together with the exception, and `throw;` rethrows it with its
            // original stack trace.
            _logger.Error($"Error occurred while mapping Coulometer Board Lars data. Error: {e.Message}", e);

            throw;
        }
    }

    /// <summary>
    /// Mapping onto an existing DTO instance is not offered; callers must use the one-argument
    /// overload.
    /// </summary>
    public CoulometerBoardCalibrationLarsDto Map(PdkRoot source, CoulometerBoardCalibrationLarsDto initial)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Reads `board_snr` from the nested record of the `coul_board` parameter. The `!` only
    /// silences the nullability warning, so a null value is returned as null.
    /// </summary>
    private static string GetSerialNumber(Parameter coulometerBoardInfo)
    {
        coulometerBoardInfo.ThrowIfNull(nameof(coulometerBoardInfo));

        return coulometerBoardInfo.Record.Parameters.Collection
            .Single(param => param.Name.Equals("board_snr", StringComparison.Ordinal))
            .Value!;
    }

    private static string GetSoftwareVersion(Parameter coulometerBoardInfo)
    {
        coulometerBoardInfo.ThrowIfNull(nameof(coulometerBoardInfo));

        return coulometerBoardInfo.Record.Parameters.Collection
            .Single(param => param.Name.Equals("sw_version", StringComparison.Ordinal))
            .Value!;
    }

    /// <summary>
    /// The `titrator` parameter is matched ignoring case, but its nested `sw_version` is matched
    /// case-sensitively.
    /// </summary>
    private static string GetTitratorSoftwareVersion(Record calibrationRecord)
    {
        calibrationRecord.ThrowIfNull(nameof(calibrationRecord));

        return calibrationRecord.Parameters.Collection
            .Single(e => e.Name.Equals("titrator", StringComparison.OrdinalIgnoreCase))
            .Record.Parameters.Collection
            .Single(param => param.Name.Equals("sw_version", StringComparison.Ordinal))
            .Value!;
    }

    /// <summary>
    /// The mode codes are not in current order: "8" maps to I50 while "1" maps to I100, and "2" to
    /// "4" map to I200 to I400.
    /// </summary>
    private static ElectricCurrentSet GetElectricCurrentSetValue(Item currentSetItem)
    {
        var generatorCurrentModeParameter = currentSetItem.Record.Parameters.Collection.Single(param =>
            param.Name.Equals("generator_current_mode", StringComparison.Ordinal));

        return generatorCurrentModeParameter.Value! switch
        {
            "0" => ElectricCurrentSet.I0,
            "8" => ElectricCurrentSet.I50,
            "1" => ElectricCurrentSet.I100,
            "2" => ElectricCurrentSet.I200,
            "3" => ElectricCurrentSet.I300,
            "4" => ElectricCurrentSet.I400,
            _ => throw new NotSupportedException($"Current mode: {generatorCurrentModeParameter.Value} not supported")
        };
    }
}
