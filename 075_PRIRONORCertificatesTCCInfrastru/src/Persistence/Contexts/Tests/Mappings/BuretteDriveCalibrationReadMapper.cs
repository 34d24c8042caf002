/*
 * Rebuilds burette drive calibration aggregates from a stored certificate data model. Read walks
 * every burette drive device and its tests, keeps only finished ones, and passes each test to
 * MapCalibration with its device's component id and the certificate's single micrometer.
 * MapCalibration builds the test id and creates the aggregate with the shared rounding service. It
 * then feeds the aggregate the stored measurements and setup through the static Map helpers and
 * logs any failure.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings
{
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Linq;
    using Castle.Core.Logging;
    using CSharpFunctionalExtensions;
    using global::PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;
    using global::PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
    using global::PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
    using global::PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
    using global::PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Extensions;
    using NorreRo.Common.Domain.Extensions;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
    using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
    using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
    using global::PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives;

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    public partial class BuretteDriveCalibrationReadMapper
        : DataModelReader<CertificateDataModel, ReadOnlyCollection<BuretteDriveCalibrationAggregate>>
    {
        /// <summary>
        /// Given to every aggregate created here, so all read calibrations round with the same
        /// service.
        /// </summary>
        private readonly IBuretteDriveRoundingService _roundingService;
        private readonly ILogger _logger;

        public BuretteDriveCalibrationReadMapper(
            IBuretteDriveRoundingService roundingService,
            ILogger logger)
        {
            _roundingService = roundingService.ThrowIfNull(nameof(roundingService));
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// Results keep device order, then test order within a device. Tests in any state other
        /// than Final are dropped, so two devices with tests [Final, other] and [Final] give two
        /// aggregates, and a certificate with no final tests gives an empty collection.
        /// </summary>
        public override ReadOnlyCollection<BuretteDriveCalibrationAggregate> Read(CertificateDataModel source)
        {
            return
                source.Devices.BuretteDrives.SelectMany(device => device.Tests.Select(
                        test => (device.ComponentId, test)))
                    .Where(deviceTest => deviceTest.test.State == TestStateDataModel.Final)
                    .Select(deviceTest => MapCalibration(deviceTest.ComponentId, deviceTest.test,
                        source.Equipment.Micrometer)).ToReadOnlyCollection();
        }

        /// <summary>
        /// Keeps only span of error, repeatability and resolution from the micrometer candidate,
        /// which is all the calibration settings need.
        /// </summary>
        /// <summary>
        /// A finished calibration is created for its test again and given its stored readings and
        /// setup, which calculates its results as when it was measured.
        /// </summary>
        private BuretteDriveCalibrationAggregate MapCalibration(global::System.Guid componentId,
            BuretteDriveCalibrationDataModel test, MicrometerDataModel micrometer)
        {
            // The id combines the component id with the stage and run options converted back from
            // their data model forms, and it also names the calibration in the error log.
            var testId = new DeviceTestId(ComponentId.Create(componentId).Value, test.Stage.FromDataModel(),
                test.RunOptions.FromDataModel());
            var setup = test.TestSetup;
            // Check runs SetCalibrationData only when Create succeeded and turns the result into
            // that call's failure if setting the data fails, so one Result covers both steps.
            var read = BuretteDriveCalibrationAggregate
                .Create(new CreateBuretteDriveCalibrationCandidate(testId), _roundingService)
                .Check(calibration => calibration.SetCalibrationData(new BuretteDriveCalibrationDataCandidate(
                    new BuretteDriveMeasurementsCandidate(test.Measurements.Select(Map).ToReadOnlyCollection()),
                    new BuretteDriveTestSetupCandidate(setup.StrokeLength, setup.RelativeStroke, setup.MaxRandomError,
                        setup.MaxSystematicError, Map(micrometer)))));
            if (read.IsFailure)
            {
                _logger.Error($"The burette drive calibration {testId} of the stored certificate could not be read.");
            }

            // In CSharpFunctionalExtensions, reading Value of a failed Result throws, so after the
            // error is logged the failure surfaces as an exception from Read.
            return read.Value;
        }

        private static MicrometerSettingsCandidate Map(MicrometerDataModel micrometer)
        {
            micrometer.ThrowIfNull(nameof(micrometer));

            MicrometerCandidate items = micrometer.ToCandidate();
            return new MicrometerSettingsCandidate(items.SpanOfError, items.Repeatability, items.Resolution);
        }

        private static BuretteDriveMeasurementCandidate Map(BuretteDriveMeasurementDataModel dataModel)
        {
            dataModel.ThrowIfNull(nameof(dataModel));

            // The measurement takes the OriginalValue of the stored value object, and keeps the
            // index, nominal value and creation time as stored.
            return new BuretteDriveMeasurementCandidate(
                dataModel.Index,
                dataModel.Value.OriginalValue,
                dataModel.NominalValue,
                dataModel.Created);
        }
    }
}
