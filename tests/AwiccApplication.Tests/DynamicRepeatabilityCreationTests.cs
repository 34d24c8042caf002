using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Domain.Services;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The dynamic repeatability screen creates its test through the create command: a 100 g article
    /// with a custom tolerance of 0.5 and three weighings from its spec data, on a checkweigher
    /// weighing to 0.1 g up to 1000 g, whose MID tare is 100 g.
    /// </summary>
    public class DynamicRepeatabilityCreationTests
    {
        /// <summary> The certificate's device, its article's setup and spec data, its MID options and its stored tests. </summary>
        private sealed class Certificate : IInterceptor
        {
            public readonly List<DynamicRepeatabilityTest> Stored = new();
            public MIDOptions Mid;

            private static Task<Result<T, IValidationState>> Ok<T>(T value) => Task.FromResult(Result.Success<T, IValidationState>(value));

            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(ICertificateReadModelRepository.GetDeviceSettingsReadModel) => Ok(new DeviceSettingsReadModel
                {
                    MassUnitOfMeasure = "Gram", AutomaticDeviceType = "Checkweigher", NumberOfLanes = 1,
                    Conveyors = new[] { new ConveyorDefaultsReadModel { Number = 1, Ranges = new[] { new RangeDefaultsReadModel { Number = 1, Capacity = 1000m, DValue = 0.1m, EValue = 0.1m, DecimalPlaces = 1 } } } }
                }),
                nameof(IDynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData) => Task.FromResult(new DynamicTestInitialSetupDataReadModel
                {
                    NominalNetWeight = 100m, NominalGrossWeight = 120m, ReferenceNetWeight = 100m, ReferenceGrossWeight = 120m,
                    AutomaticWeighingType = "Checkweigher", AwiccStandardTolerance = "CustomTolerance", IsManualEntry = true
                }),
                nameof(IAwiccSpecDataService.GetDynamicRepeatibilityAsync) => Task.FromResult(new DynamicRepeatabilitySpecDataReadModel { NumberOrRepeatedWeighings = 3, Tolerance = 0.5m }),
                nameof(IMIDOptionsRepository.GetAsync) when invocation.Arguments.Length == 1 => Ok(Mid),
                nameof(IDynamicRepeatabilityTestRepository.GetAsync) => Ok(Stored.FirstOrDefault(t => t.Id.Equals(invocation.Arguments[0]))),
                nameof(IDynamicRepeatabilityTestRepository.IsTestedOnOtherConveyors) => Ok(false),
                nameof(IDynamicRepeatabilityTestRepository.AddOrUpdateElementAsync) => Add((DynamicRepeatabilityTest)invocation.Arguments[0]),
                _ => null
            };

            private Task<Result<Unit, IValidationState>> Add(DynamicRepeatabilityTest test)
            {
                Stored.Add(test);
                return Ok(Unit.Value);
            }
        }

        private static IMediator MediatorOver(Certificate certificate)
        {
            return ApplicationHost.Container(new[]
            {
                ApplicationHost.Answered<ICertificateReadModelRepository>(certificate),
                ApplicationHost.Answered<IDynamicTestInitialSetupDataReadModelRepository>(certificate),
                ApplicationHost.Answered<IAwiccSpecDataService>(certificate),
                ApplicationHost.Answered<IMIDOptionsRepository>(certificate),
                ApplicationHost.Answered<IDynamicRepeatabilityTestRepository>(certificate),
                Component.For<IDependencyProvider>().AsFactory()
            }, new PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller(), new DomainInstaller()).Resolve<IMediator>();
        }

        private static CreateDynamicRepeatabilityTestCommand Create(string stage = "AsFound") =>
            new(new CertificateTestIdDto { Stage = stage, ArticleId = "A1", LaneNumber = 1, ConveyorNumber = 1 });

        [Fact]
        public void The_test_is_created_once_with_the_spec_datas_weighings_and_a_fifth_of_the_mid_tare_as_its_mid_limit()
        {
            var certificate = new Certificate
            {
                Mid = MIDOptions.Create(new MIDOptionsCandidate { Conformity = new MIDConformityCandidate { TareValue = 100m } }, 1000m, "Gram").Value
            };
            var mediator = MediatorOver(certificate);

            Assert.True(mediator.Send(Create()).GetAwaiter().GetResult().IsSuccess);
            Assert.True(mediator.Send(Create()).GetAwaiter().GetResult().IsSuccess);

            var test = Assert.Single(certificate.Stored);
            Assert.Equal((0.5m, 20m, 3), (test.Setup.MPESystematicError, test.Setup.MIDMPE, test.Execution.Indications.Count));
        }

        [Fact]
        public void The_as_left_test_keeps_the_as_found_tests_limits_and_weighings_under_a_custom_tolerance()
        {
            var certificate = new Certificate
            {
                Mid = MIDOptions.Create(new MIDOptionsCandidate { Conformity = new MIDConformityCandidate { TareValue = 100m } }, 1000m, "Gram").Value
            };
            var mediator = MediatorOver(certificate);
            Assert.True(mediator.Send(Create()).GetAwaiter().GetResult().IsSuccess);
            certificate.Mid = null;

            Assert.True(mediator.Send(Create("AsLeft")).GetAwaiter().GetResult().IsSuccess);

            var asLeft = certificate.Stored.Single(t => t.Id.Stage.Name == "AsLeft");
            Assert.Equal((0.5m, 20m, 3), (asLeft.Setup.MPESystematicError, asLeft.Setup.MIDMPE, asLeft.Execution.Indications.Count));
        }
    }
}
