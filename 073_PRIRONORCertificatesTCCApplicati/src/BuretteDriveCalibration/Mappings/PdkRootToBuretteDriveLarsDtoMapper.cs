/*
 * Extracts burette drive calibration data from a PDK document into a LARS DTO. It finds the single
 * piston calibration record and reads its software identifiers and finish time. It then walks the
 * record's main result parameters to take the stroke length, the relative stroke and the test
 * points. Each test point becomes a measurement stamped with the record's finish time.
 */
using Castle.Core.Logging;
using NorreRo.Common.Application.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Mappings
{
    public class PdkRootToBuretteDriveLarsDtoMapper : ITypeMapper<PdkRoot, BuretteDriveLarsDto>
    {
        private readonly ILogger _logger;

        public PdkRootToBuretteDriveLarsDtoMapper(ILogger logger)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        public BuretteDriveLarsDto Map(PdkRoot source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // These null checks run outside the try block, so their exceptions are not logged.
            if (source.Resources == null)
            {
                throw new ArgumentException($"{nameof(source.Resources)} cannot be null");
            }

            if (source.Resources.Records == null)
            {
                throw new ArgumentException($"{nameof(source.Resources.Records)} cannot be null");
            }

            try
            {
                // Single throws when there is no record of this type or more than one; like every
                // failure inside the try, it is logged and rethrown.
                var record = source
                    .Resources
                    .Records
                    .Single(r => r.Type == "LarsDDrivePistonCalibrationRecord");

                DateTimeOffset finish = record.GetFinishDateTime();
                string bd = record.GetParameterValue("ddrive_sw");
                string titrator = record.GetParameterValue("titrator_sw");

                // Parameter names are matched ignoring case, but record types must match exactly;
                // each lookup along this path needs exactly one match.
                var results = record
                    .Parameters
                    .Collection
                    .Single(e => e.Name.Equals("sequence_main_result", StringComparison.OrdinalIgnoreCase))
                    .Items
                    .Single(i => i.Record.Type == "LarsDDrivePistonCalibrationParameters")
                    .Record
                    .Parameters
                    .Collection;

                var stroke = results
                    .Single(e => e.Name.Equals("stroke_length", StringComparison.OrdinalIgnoreCase))
                    .ToDecimal();

                var relative = results
                    .Single(e => e.Name.Equals("relative_stroke", StringComparison.OrdinalIgnoreCase))
                    .ToDecimal();

                // Each test point item is read through TestPointWrapper, and its Index is shifted
                // up by one, so Index 0 becomes measurement 1. Every measurement carries the same
                // finish time.
                var measurements = results
                    .Single(e => e.Name.Equals("test_point", StringComparison.OrdinalIgnoreCase))
                    .Items
                    .Select(e => new TestPointWrapper(e.Record.Parameters))
                    .Select(tp => new BuretteDriveLarsMeasurementDto(
                        tp.Index + 1,
                        tp.Measure,
                        tp.Target,
                        finish))
                    .ToReadOnlyCollection();

                return new BuretteDriveLarsDto(
                    new BuretteDriveComponentInfoDto(bd, titrator),
                    new BuretteDriveLarsMeasurementsDto(measurements),
                    new BuretteDriveLarsCalculationSettingsDto(stroke, relative));
            }
            catch (Exception e)
            {
                _logger.Error($"Error occurred while mapping Burette Drive Lars data. Error: {e.Message}", e);

                // The bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        public BuretteDriveLarsDto Map(PdkRoot source, BuretteDriveLarsDto initial)
        {
            throw new NotSupportedException();
        }
    }
}
