using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetIndicationValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetNextIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.RestartTest;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;
using PreTestArticleHandler = PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers.ArticleIdOrNameUpdatedHandler;
using UncertaintyArticleHandler = PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Events.Handlers.ArticleIdOrNameUpdatedHandler;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The static test commands when the store holds no test for the lane, conveyor and range asked, the package
    /// calibration restart when it holds no calibration for the article, and the article rename when the store
    /// holds a pre-test and uncertainties.
    /// </summary>
    public class CommandNullTestTests
    {
        private static readonly ProxyGenerator Proxies = new ProxyGenerator();
        private static readonly StaticTestProgressStateDto Lane = new StaticTestProgressStateDto("AsFound", 1, 1);

        /// <summary> Reads succeed with Held (null: nothing stored, as the store answers), writes succeed and are kept in Saved. </summary>
        private sealed class Store : IInterceptor
        {
            public object Held;
            public object Saved;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name.StartsWith("AddOrUpdate"))
                    Saved = invocation.Arguments[0];
                var type = invocation.Method.ReturnType.GetGenericArguments()[0].GetGenericArguments()[0];
                invocation.ReturnValue = typeof(Store).GetMethod(nameof(Ok), BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(type).Invoke(null, new[] { type.IsValueType ? Activator.CreateInstance(type) : Held });
            }

            private static Task<Result<T, IValidationState>> Ok<T>(T value) => Task.FromResult(Result.Success<T, IValidationState>(value));
        }

        private static T Proxy<T>(IInterceptor store = null) where T : class =>
            store == null ? Proxies.CreateInterfaceProxyWithoutTarget<T>() : Proxies.CreateInterfaceProxyWithoutTarget<T>(store);

        /// <summary> As the store reads it back: the constructor that materialization uses. </summary>
        private static T Stored<T>(params object[] values) =>
            (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, values, null);

        [Fact]
        public async Task An_article_renamed_while_a_pre_test_and_uncertainties_are_stored_stores_both_with_the_new_article()
        {
            var preTests = new Store { Held = Stored<NAWIControlInstrumentPreTest>(Stored<NAWIControlInstrumentPreTestSetup>(null, "Box", "A-1"), null, null) };
            var uncertainties = new Store { Held = Uncertainty.Create() };
            var renamed = new ArticleIdOrNameUpdatedEvent("A-1", "A-2", "Big box");

            await new PreTestArticleHandler(Proxy<INAWIControlInstrumentPreTestRepository>(preTests), Proxy<INAWIAuditService>()).Handle(renamed, CancellationToken.None);
            await new UncertaintyArticleHandler(Proxy<IUncertaintyRepository>(uncertainties)).Handle(renamed, CancellationToken.None);

            var setup = Assert.IsType<NAWIControlInstrumentPreTest>(preTests.Saved).Setup;
            Assert.Equal(("A-2", "Big box"), (setup.ArticleId, setup.ArticleName));
            Assert.Same(uncertainties.Held, uncertainties.Saved);
        }

        [Fact]
        public async Task Setting_an_indication_value_or_moving_to_the_next_range_of_a_static_test_not_stored_is_refused()
        {
            var eccentricity = await new SetStaticEccentricityIndicationValueCommandHandler(Proxy<IStaticEccentricityRepository>(new Store()), Proxy<IAWIIndicationService>())
                .Handle(new SetStaticEccentricityIndicationValueCommand(Lane, Guid.NewGuid(), 10m), CancellationToken.None);
            var repeatability = await new SetStaticRepeatabilityTestIndicationValueCommandHandler(Proxy<IStaticRepeatabilityRepository>(new Store()),
                Proxy<IAWIIndicationService>(), Proxy<IStaticRepeatabilityCalculationsService>())
                .Handle(new SetStaticRepeatabilityTestIndicationValueCommand(Lane, 1, Guid.NewGuid(), 10m), CancellationToken.None);
            var nextRange = await new SetNextStaticRepeatabilityIndicationRangeCommandHandler(Proxy<IStaticRepeatabilityRepository>(new Store()), Proxy<IAWIIndicationService>())
                .Handle(new SetNextStaticRepeatabilityIndicationRangeCommand(Lane, 1, Guid.NewGuid()), CancellationToken.None);

            Assert.Equal((true, true, true), (eccentricity.IsFailure, repeatability.IsFailure, nextRange.IsFailure));
        }

        [Fact]
        public async Task Restarting_the_package_calibration_of_an_article_without_a_stored_calibration_is_refused()
        {
            var device = DeviceDescriptor.Create(AutomaticWeighingType.Checkweigher, 1, ConveyorsList.Create(new[]
            {
                new ConveyorCandidate { Number = 1, Length = 1m, InstrumentType = "SingleRange",
                    Ranges = new[] { new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 0.1m } } }
            }).Value);
            var certificate = InitialCertificate.Create(new CertificateCandidate { CertificateId = "C-1", CertificateCode = "AWICC",
                DeviceCandidate = new DeviceCandidate { Id = 7, AutomaticWeighingType = "Checkweigher", MassUnitOfMeasure = "Gram",
                    SpeedUnitOfMeasure = "MetersPerMinute", LengthUnitOfMeasure = "Millimeter", DisplayMode = "Normal" } },
                null, Proxy<IAwiccProjectSettings>()).Value;

            var restarted = await new RestartTestLoadCalibrationTestCommandHandler(Proxy<ITestLoadCalibrationRepository>(new Store()),
                    Proxy<IDynamicTestLoadReadModelRepository>(new Store { Held = new ArticleReadModel { NominalGrossWeight = 200m } }),
                    Proxy<IMethodSelectionRepository>(new Store { Held = MethodSelectionEssence.Create(device) }), Proxy<IAwiccHighResolutionService>(),
                    Proxy<ICertificateRepository>(new Store { Held = certificate }), Proxy<INAWIControlInstrumentSetupRepository>(),
                    Proxy<PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services.IAwiccIndicationService>(),
                    Proxy<IDomainEventDispatcher>(), Proxy<INAWIIndicationService>())
                .Handle(new RestartTestLoadCalibrationTestCommand("A-1", "DeviceNotSettled", 1), CancellationToken.None);

            Assert.True(restarted.IsFailure);
        }
    }
}
