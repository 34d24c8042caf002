using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings
{
    /// <summary>
    /// Writes a burette drive calibration into the stored test of its drive (the test progress
    /// stores one per stage and run option): its setup, readings, results and calculations.
    /// </summary>
    public class BuretteDriveCalibrationWriteMapper : IAsyncTypeMapper<BuretteDriveCalibrationAggregate, CertificateDataModel>
    {
        private readonly ILogger _logger;

        public BuretteDriveCalibrationWriteMapper(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Task<CertificateDataModel> MapAsync(BuretteDriveCalibrationAggregate source, CancellationToken cancellationToken)
        {
            return MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        public Task<CertificateDataModel> MapAsync(BuretteDriveCalibrationAggregate source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            ApplyFrom(source, initial);

            return Task.FromResult(initial);
        }

        private void ApplyFrom(BuretteDriveCalibrationAggregate source, CertificateDataModel dataModel)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (dataModel == null)
            {
                throw new ArgumentNullException(nameof(dataModel));
            }

            var calibration = dataModel.Devices.BuretteDrives
                .SingleOrDefault(drive => drive.ComponentId == source.Id.ComponentId.Value)
                ?.Tests.TryFindCalibration(source.Id.Stage, source.Id.RunOptions);
            if (calibration == null)
            {
                _logger.Error($"Could not find {nameof(BuretteDriveCalibrationDataModel)} with parameters: " +
                              $"ComponentId:{source.Id.ComponentId.Value}," +
                              $"Stage:{source.Id.Stage}," +
                              $"RunOptions:{source.Id.RunOptions}");
                return;
            }

            calibration.TestResult = source.TestResult.ToDataModel();
            calibration.Measurements = source.Measurements.Items
                .Select(m => new BuretteDriveMeasurementDataModel
                {
                    Index = m.Index,
                    NominalValue = m.NominalValue ?? 0m,
                    Value = m.NumericValue?.ToDataModel(),
                    Created = m.Created
                })
                .ToList()
                .AsReadOnly();

            if (source.TestSetup != null)
            {
                calibration.TestSetup = new BuretteDriveTestSetupDataModel
                {
                    StrokeLength = source.TestSetup.StrokeLength,
                    RelativeStroke = source.TestSetup.RelativeStroke,
                    NominalValue = source.TestSetup.NominalValue,
                    MaxRandomError = source.TestSetup.MaxRandomError,
                    MaxSystematicError = source.TestSetup.MaxSystematicError
                };
            }

            if (source.Calculations != null)
            {
                calibration.Calculations = new BuretteDriveCalculationsDataModel
                {
                    Stroke10 = ToDataModel(source.Calculations.Stroke10),
                    Stroke50 = ToDataModel(source.Calculations.Stroke50),
                    Stroke100 = ToDataModel(source.Calculations.Stroke100)
                };
            }
        }

        private static BuretteDriveTestResultDataModel ToDataModel(BuretteDriveStrokeCalculations stroke) =>
            stroke == null
                ? null
                : new BuretteDriveTestResultDataModel
                {
                    Mean = stroke.Mean.ToDataModel(),
                    SystematicError = stroke.SystematicError.ToDataModel(),
                    RandomError = stroke.RandomError.ToDataModel(),
                    Uncertainty = stroke.Uncertainty.ToDataModel(),
                    RandomErrorTestResult = stroke.RandomErrorResult.ToDataModel(),
                    SystematicErrorTestResult = stroke.SystematicErrorResult.ToDataModel()
                };
    }
}
