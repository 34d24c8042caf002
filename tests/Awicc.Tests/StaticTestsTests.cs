using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Awicc.Tests
{
    /// <summary> The static tests' screens over the certificate stored as in the storage tests. </summary>
    public sealed partial class CertificateStorageTests
    {
        private async Task<IMediator> NewCertificateWithMethods()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            Assert.True((await mediator.Send(new InitializeMethodSelectionCommand())).IsSuccess);
            return mediator;
        }

        [Fact]
        public async Task A_static_error_of_indication_test_takes_its_loads_from_the_shipped_series_and_its_uncertainties_at_calibration_are_stored()
        {
            var mediator = await NewCertificateWithMethods();

            var created = await mediator.Send(new CreateSEOITestCommand(new StaticTestProgressStateDto("AsFound", 1, 1)));

            Assert.True(created.IsSuccess, Errors(created));
            var test = (await _container.Resolve<ISEOITestRepository>().GetAsync(StaticTestId.Create(CertificateStage.AsFound, 1, 1).Value, CancellationToken.None)).Value;
            // Five points spread over the 600 g conveyor (0, 150, 300, 450, 600 g), each the nearest series load.
            Assert.Equal(new[] { 0m, 150m, 300m, 450m, 600m }, test.Setup.TestLoadList.OrderBy(l => l.Position).Select(l => l.Value.RoundedValue));

            // The final screen's uncertainties, once the eccentricity and repeatability tests of the lane are done too
            // (the dynamic test load screen, earlier in the workflow, has defined no package).
            var state = new StaticTestProgressStateDto("AsFound", 1, 1);
            AwiccOk(await mediator.Send(new CreateDynamicTestLoadCommand()));
            AwiccOk(await mediator.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 2m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));
            foreach (var indication in test.Execution.Indications)
                AwiccOk(await mediator.Send(new ConfirmSEOIIndicationCommand(state, indication.Id.Id,
                    test.Setup.TestLoadList.Single(l => l.Position == indication.Position).Value.RoundedValue + 0.1m)));
            AwiccOk(await mediator.Send(new PerformStaticRepeatabilityCommand(state, 1)));
            var repeatability = (await _container.Resolve<IStaticRepeatabilityRepository>()
                .GetAsync(StaticRepeatabilityTestId.Create(CertificateStage.AsFound, 1, 1, 1).Value, CancellationToken.None)).Value;
            foreach (var (indication, i) in repeatability.Execution.Indications.Select((x, i) => (x, i)))
                AwiccOk(await mediator.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(state, 1, indication.Id.Id,
                    repeatability.Setup.TestLoad.Value.RoundedValue + (i % 2) * 0.2m)));
            AwiccOk(await mediator.Send(new PerformStaticEccentricityCommand(state)));
            var eccentricity = (await mediator.Send(new GetStaticEccentricityTestQuery(state))).Value;
            foreach (var indication in eccentricity.Execution.Indications)
                AwiccOk(await mediator.Send(new ConfirmStaticEccentricityIndicationCommand(state, indication.Id, eccentricity.Setup.TestLoad.TestLoad.RoundedValue)));

            AwiccOk(await mediator.Send(new CalculateUncertaintiesCommand()));

            var stored = (await _container.Resolve<IUncertaintyRepository>().GetAsMaybeAsync(CancellationToken.None)).Value.Value.AtCalibration[CertificateStage.AsFound];
            Assert.Equal(5, stored.Count);
            Assert.All(stored, u => Assert.True(u.ExpandedUncertainty.Value > 0m));
        }

        private static void AwiccOk<T>(CSharpFunctionalExtensions.Result<T, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> result) =>
            Assert.True(result.IsSuccess, Errors(result));

        [Fact]
        public async Task A_static_eccentricity_test_not_yet_performed_is_answered_as_not_found()
        {
            var mediator = await NewCertificateWithMethods();

            var read = await mediator.Send(new GetStaticEccentricityTestQuery(new StaticTestProgressStateDto("AsFound", 1, 1)));

            Assert.True(read.IsFailure);
        }
    }
}
