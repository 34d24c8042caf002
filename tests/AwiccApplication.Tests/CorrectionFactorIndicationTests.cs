using System;
using System.Linq;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.AddOrUpdateCorrectionFactorIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetDefaultCorrectionFactorIndication;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// A reading added on the correction factor screen in As Found, as the screen sends it: the screen's default
    /// row with the weight typed. The device (600 g) takes a matrix of factors; package A-1 (420 g net) was
    /// calibrated at 419.3 g and its As Found repeatability test read 418, 421 and 424 g.
    /// </summary>
    public class CorrectionFactorIndicationTests
    {
        private readonly CorrectionFactor _factor = CorrectionFactor.Create(new CorrectionFactorCandidate { LaneNumber = 1, ConveyorNumber = 1 }, "Matrix", "AsFound").Value;

        private sealed class Stored : IInterceptor
        {
            private readonly CorrectionFactor _factor;
            public Stored(CorrectionFactor factor) => _factor = factor;
            private static Task<Result<T, IValidationState>> Ok<T>(T value) => Task.FromResult(Result.Success<T, IValidationState>(value));

            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(ICorrectionFactorRepository.GetAsync) => Ok(_factor),
                nameof(ICorrectionFactorRepository.AddOrUpdateElementAsync) => Ok(Unit.Value),
                nameof(ICertificateReadModelRepository.GetCurrentStage) => Ok("AsFound"),
                nameof(IDeviceSettingsService.GetDeviceSettings) => Task.FromResult(new DeviceSettingsReadModel { MaxCapacity = 600m, CorrectionFactorType = "Matrix" }),
                nameof(IDynamicTestLoadReadModelRepository.GetDynamicTestLoadDefinitionReadModelAsync) => Task.FromResult(new DynamicTestLoadDefinitionReadModel
                {
                    Articles = new[] { new ArticleReadModel { TestLoadId = "A-1", Name = "A-1", NominalNetWeight = 420m, NominalGrossWeight = 445m } }
                }),
                nameof(IDynamicRepeatabilityTestReadModelRepository.GetReadModel) => Ok(new DynamicRepeatabilityReadModel
                {
                    Execution = new DynamicRepeatabilityTestExecutionReadModel
                    {
                        Indications = new[] { 418m, 421m, 424m }.Select((v, i) => new DynamicRepeatabilityTestIndicationReadModel { Value = v, Position = i + 1 }).ToList()
                    }
                }),
                nameof(ITestLoadCalibrationReadModelRepository.GetResultsAsync) => Task.FromResult(Maybe.From(new TestLoadCalibrationResultsReadModel { ReferenceNetWeight = 419.3m })),
                _ => null
            };
        }

        /// <summary> As Stored, with packages A-0 (380 g), A-1 (420 g) and A-2 (460 g); A-1 has no As Found repeatability test. </summary>
        private sealed class WithUntestedPackage : IInterceptor
        {
            private readonly Stored _stored;
            public WithUntestedPackage(CorrectionFactor factor) => _stored = new Stored(factor);

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IDynamicTestLoadReadModelRepository.GetDynamicTestLoadDefinitionReadModelAsync))
                    invocation.ReturnValue = Task.FromResult(new DynamicTestLoadDefinitionReadModel
                    {
                        Articles = new[] { 380m, 420m, 460m }.Select((w, i) => new ArticleReadModel { TestLoadId = $"A-{i}", Name = $"A-{i}", NominalNetWeight = w, NominalGrossWeight = w + 25m }).ToArray()
                    });
                else if (invocation.Method.Name == nameof(IDynamicRepeatabilityTestReadModelRepository.GetReadModel) && (string)invocation.Arguments[2] == "A-1")
                    invocation.ReturnValue = Task.FromResult(ValidationStateBuilder.Zero<DynamicRepeatabilityReadModel>());
                else
                    _stored.Intercept(invocation);
            }
        }

        private IMediator Mediator() => Mediator(new Stored(_factor));

        private static IMediator Mediator(IInterceptor stored)
        {
            return ApplicationHost.Container(new[]
            {
                ApplicationHost.Answered<ICorrectionFactorRepository>(stored),
                ApplicationHost.Answered<ICertificateReadModelRepository>(stored),
                ApplicationHost.Answered<IDeviceSettingsService>(stored),
                ApplicationHost.Answered<IDynamicTestLoadReadModelRepository>(stored),
                ApplicationHost.Answered<IDynamicRepeatabilityTestReadModelRepository>(stored),
                ApplicationHost.Answered<ITestLoadCalibrationReadModelRepository>(stored),
                ApplicationHost.Answered<ICorrectionFactorReadModelRepository>(stored)
            }, new PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller(), new DomainInstaller()).Resolve<IMediator>();
        }

        private static async Task<Result<Guid, IValidationState>> AddReading(IMediator mediator, decimal weight)
        {
            var row = (await mediator.Send(new GetDefaultCorrectionFactorIndicationQuery())).Value;
            row.Weight = new Lockable<Numeric?>(Numeric.Create(weight));
            row.CertificateStage = "AsFound";
            return await mediator.Send(new AddOrUpdateCorrectionFactorIndicationCommand(1, 1, row));
        }

        [Fact]
        public async Task A_reading_at_a_tested_packages_weight_takes_its_calibrated_weight_over_the_mean_reading_as_its_recommended_and_As_Found_factor()
        {
            var added = await AddReading(Mediator(), 420m);

            Assert.True(added.IsSuccess);
            var reading = Assert.Single(_factor.CorrectionFactorIndications);
            var byHand = Math.Round(419.3m / ((418m + 421m + 424m) / 3), 7);
            Assert.Equal((added.Value, byHand, byHand), (reading.Id, reading.RecommendedCorrectionFactor.Value.RoundedValue, reading.AsFound.Value.RoundedValue));
        }

        [Fact]
        public async Task A_reading_above_the_devices_capacity_is_answered_as_a_weight_failure_and_not_added()
        {
            var added = await AddReading(Mediator(), 785m);

            Assert.True(added.IsFailure);
            Assert.Contains(added.Error.ToErrors(), e => e.PropertyName == "Weight");
            Assert.Empty(_factor.CorrectionFactorIndications);
        }

        [Fact]
        public async Task A_reading_at_an_untested_packages_weight_is_recommended_from_the_tested_readings_around_it()
        {
            var mediator = Mediator(new WithUntestedPackage(_factor));
            Assert.True((await AddReading(mediator, 380m)).IsSuccess);
            Assert.True((await AddReading(mediator, 460m)).IsSuccess);

            Assert.True((await AddReading(mediator, 420m)).IsSuccess);
            Assert.Equal(_factor.CorrectionFactorIndications.First().RecommendedCorrectionFactor.Value.RoundedValue,
                _factor.CorrectionFactorIndications.Single(i => i.Weight.Value.RoundedValue == 420m).RecommendedCorrectionFactor.Value.RoundedValue);
        }
    }
}
