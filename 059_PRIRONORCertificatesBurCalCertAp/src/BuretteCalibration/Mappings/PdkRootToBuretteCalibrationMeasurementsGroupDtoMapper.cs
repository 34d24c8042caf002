/*
 * Builds a burette calibration measurements group DTO from a PdkRoot document by walking named
 * parameters: the single calibration record, its main-result parameter set, the target-volume
 * category, the reference-burette flag and the test-point weights. The result is marked completed
 * and not restartable, and no calculations are passed. Missing input raises an argument exception,
 * and any failure during the walk is logged and rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;

using Castle.Core.Logging;

using NorreRo.Common.Application.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Mappings;
public class
    PdkRootToBuretteCalibrationMeasurementsGroupDtoMapper : ITypeMapper<PdkRoot,
    BuretteCalibrationMeasurementsGroupDto> {
    private readonly ILogger _logger;

    public PdkRootToBuretteCalibrationMeasurementsGroupDtoMapper(ILogger logger) {
        _logger = logger.ThrowIfNull(nameof(logger));
    }

    public BuretteCalibrationMeasurementsGroupDto Map(PdkRoot source) {
        if (source == null) {
            throw new ArgumentNullException(nameof(source));
        }

        if (source.Resources == null) {
            throw new ArgumentException("Resources cannot be null");
        }

        if (source.Resources.Records == null) {
            throw new ArgumentException("Records cannot be null");
        }

        try {
            PdkRoot pdkRoot = source;
            // Single throws unless exactly one record has this type, so a document with zero or
            // two such records fails here and is logged below.
            Record record = pdkRoot.Resources.Records.Single(r => r.Type == "LarsBuretteCalibrationRecord");
            var parameters = record.Parameters.Collection;
            // Parameter names are matched case-insensitively, while record types are compared
            // exactly. The main result must hold exactly one item whose record is the parameters
            // type.
            Item item = parameters.Single(e => e.Name.Equals("sequence_main_result", StringComparison.OrdinalIgnoreCase))
                .Items.Single(i => i.Record.Type == "LarsBuretteCalibrationParameters");
            var resultParameters = item.Record.Parameters.Collection;
            // The relative target volume is read as a decimal and cast straight to the category
            // enum, so its numeric value must match an enum member's value.
            BuretteCalibrationCategory weightAt = (BuretteCalibrationCategory)resultParameters.Single(e =>
                    e.Name.Equals("rel_target_volume", StringComparison.OrdinalIgnoreCase))
                .ToDecimal();
            // The flag sits in a nested burette record and is converted with the invariant
            // culture, so parsing does not depend on the machine's locale.
            bool isReference = Convert.ToBoolean(parameters.Single(e => e.Name.Equals("burette", StringComparison.OrdinalIgnoreCase))
                .Record.Parameters.Collection.Single(item => item.Name.Equals("reference_burette", StringComparison.OrdinalIgnoreCase))
                .Value, CultureInfo.InvariantCulture);
            var measurements = resultParameters
                .Single(e => e.Name.Equals("test_point", StringComparison.OrdinalIgnoreCase))
                .Items.Select(e => {
                    ParametersContainer values = e.Record.Parameters;
                    int index = values.Collection.SingleOrDefault(x => x.Name.Equals("index", StringComparison.OrdinalIgnoreCase)).ToLong();
                    decimal value = values.Collection.SingleOrDefault(x => x.Name.Equals("weight", StringComparison.OrdinalIgnoreCase)).ToDecimal();
                    // The stored index is shifted by one, so a point stored with index 0 becomes
                    // measurement 1.
                    return new BuretteCalibrationMeasurementDto(
                    index + 1,
                    value);
                })
                .ToReadOnlyCollection();

            return new BuretteCalibrationMeasurementsGroupDto(
                LarsActionsState.Completed,
                weightAt,
                isReference ? BuretteCalibrationType.Reference : BuretteCalibrationType.Actual,
                false,
                measurements);
        } catch (Exception ex) {
            // The bare throw keeps the original exception and stack trace after logging, so
            // callers still see the underlying failure.
            _logger.Error($"Error occurred while mapping Burette Drive Lars data. Error: {ex.Message}", ex);
            throw;
        }
    }
}
