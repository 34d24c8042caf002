/*
 * Rebuilds domain calibration aggregates for every DSens device from a stored certificate data
 * model. Read flattens each device's tests and tags each test with the ComponentId of its device.
 * It keeps only completed tests and passes each one to MapCalibration. MapCalibration uses the
 * certificate-wide digital multimeter and resistor box for every test, creates the aggregate, then
 * feeds it the stored polarization measurements and the test setup. A failed result at any step
 * throws, so one bad test aborts the whole read.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings
{
    public class DSensCalibrationCalibrationReadMapper : DataModelReader<CertificateDataModel, ReadOnlyCollection<DSensCalibrationAggregate>>
    {
        /// <summary>
        /// The constructor stores both collaborators without checking them; MapCalibration checks
        /// them for null on every call before it passes them to each new aggregate.
        /// </summary>
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IDSensRoundingService _dSensRoundingService;

        public DSensCalibrationCalibrationReadMapper(
            ISpecificationFactory specificationFactory,
            IDSensRoundingService dSensRoundingService)
        {
            _specificationFactory = specificationFactory;
            _dSensRoundingService = dSensRoundingService;
        }

        public override ReadOnlyCollection<DSensCalibrationAggregate> Read(CertificateDataModel source)
        {
            // The anonymous pair keeps the device id together with its test after SelectMany. For
            // example, two devices with three tests each, two of them completed, give two
            // aggregates, and tests in any other state are dropped.
            return source.Devices.DSenses.SelectMany(device =>
                device.Tests.Select(test => new
                {
                    ComponentId = device.ComponentId,
                    Calibration = test

                })).Where(deviceTest => deviceTest.Calibration.State == TestStateDataModel.Completed)
                   .Select(deviceTest => MapCalibration(deviceTest.ComponentId, deviceTest.Calibration,
                                source.Equipment.DigitalMultimeter, source.Equipment.ResistorBox, _specificationFactory, _dSensRoundingService))
                   .ToReadOnlyCollection();
        }

        /// <summary>
        /// It is static, so every dependency comes in as a parameter instead of being read from the
        /// instance fields.
        /// </summary>
        private static DSensCalibrationAggregate MapCalibration(Guid componentId, DSensCalibrationDataModel dataModel, DigitalMultimeterDataModel digitalMultimeter,
            ResistorBoxDataModel resistorBox, ISpecificationFactory specificationFactory, IDSensRoundingService dSensRoundingService)
        {
            // These guards fail fast before any domain object is built, so a null input never
            // reaches the aggregate factory.
            dataModel.ThrowIfNull(nameof(dataModel));
            digitalMultimeter.ThrowIfNull(nameof(digitalMultimeter));
            specificationFactory.ThrowIfNull(nameof(specificationFactory));
            dSensRoundingService.ThrowIfNull(nameof(dSensRoundingService));

            // ComponentId.Create(...).Value and the final .Value both throw if their Result is a
            // failure. Check runs SetCalibrationData only on a successful Create and turns its
            // failure into the chain's failure, so rejected calibration data also throws instead
            // of yielding a partly filled aggregate.
            return DSensCalibrationAggregate.Create(
                new CreateDSensCalibrationCandidate(
                    new DeviceTestId(ComponentId.Create(componentId).Value,
                        dataModel.Stage.FromDataModel(),
                        dataModel.RunOptions.FromDataModel())),
                    specificationFactory,
                    dSensRoundingService)
                .Check(dsensCalibration =>
                    dsensCalibration.SetCalibrationData(
                        new DSensCalibrationCandidate(
                            new DSensMeasurementsCandidate(
                                dataModel.Polarizations.Select(MapPolarization).ToReadOnlyCollection()),
                            new DSensTestSetupCandidate(
                                digitalMultimeter.ToCalculationsCandidate(),
                                resistorBox.ToCalculationsCandidate())))).Value;
        }

        /// <summary>
        /// Keeps the order of both measurement lists and takes each stored value's OriginalValue
        /// for the candidate.
        /// </summary>
        private static DSensPolarizationCandidate MapPolarization(DSensPolarizationDataModel dataModel)
        {
            // The guard stops a null polarization before its lists are enumerated.
            dataModel.ThrowIfNull(nameof(dataModel));

            return new DSensPolarizationCandidate(new PolarizationValueCandidate(dataModel.PolarizationValue),
                dataModel.DMMMeasurements.Select(dm =>
                    new DSensMeasurementCandidate(dm.Index, dm.Value.OriginalValue, dm.Created)).ToReadOnlyCollection(),
                dataModel.SensorMeasurements.Select(dm =>
                    new DSensMeasurementCandidate(dm.Index, dm.Value.OriginalValue, dm.Created)).ToReadOnlyCollection());
        }
    }
}
