using System;
using System.Collections.ObjectModel;
using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Extensions;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Mappings
{
    /// <summary>
    /// Rebuilds the coulometer board's finished calibrations from a certificate, as the burette drive and dSens
    /// readers do theirs: each is created for its test again and given its stored readings and the certificate's
    /// digital multimeter, which calculates its results as when it was measured.
    /// </summary>
    public class CoulometerBoardCalibrationReadMapper : DataModelReader<CertificateDataModel, ReadOnlyCollection<CoulometerBoardCalibrationAggregate>>
    {
        private readonly ICoulometerBoardCalibrationMeasurementsCalculationService _calculationService;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IRoundingService _roundingService;

        public CoulometerBoardCalibrationReadMapper(ICoulometerBoardCalibrationMeasurementsCalculationService calculationService,
            ISpecificationFactory specificationFactory, IRoundingService roundingService)
        {
            _calculationService = calculationService.ThrowIfNull(nameof(calculationService));
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _roundingService = roundingService.ThrowIfNull(nameof(roundingService));
        }

        public override ReadOnlyCollection<CoulometerBoardCalibrationAggregate> Read(CertificateDataModel source)
        {
            var board = source.Devices.CoulometerBoard;
            return (board?.Tests ?? Enumerable.Empty<CoulometerBoardCalibrationDataModel>())
                .Where(test => test.State == TestStateDataModel.Final)
                .Select(test => MapCalibration(board.ComponentId, test, source.Equipment.DigitalMultimeter.ToCandidate()))
                .ToReadOnlyCollection();
        }

        private CoulometerBoardCalibrationAggregate MapCalibration(Guid componentId, CoulometerBoardCalibrationDataModel test,
            PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates.DigitalMultimeterCandidate digitalMultimeter) =>
            CoulometerBoardCalibrationAggregate.Create(
                    new DeviceTestId(ComponentId.Create(componentId).Value, test.Stage.FromDataModel(), test.RunOptions.FromDataModel()),
                    _calculationService, _specificationFactory, _roundingService)
                .Check(calibration => DigitalMultimeterEntity.Create(digitalMultimeter)
                    .Bind(dmm => calibration.SetCalibrationData(new CoulometerBoardCalibrationDataCandidate(
                        test.EletricCurrentSets.Select(set => new CoulometerBoardCalibrationElectricCurrentSetCandidate(
                            (ElectricCurrentSet)set.ElectricCurrent,
                            set.Measurements.Select(m => new CoulometerBoardCalibrationMeasurementCandidate(m.Index, m.Value?.OriginalValue, m.Created))
                                .ToReadOnlyCollection())).ToReadOnlyCollection()), dmm)))
                .Value;
    }
}
