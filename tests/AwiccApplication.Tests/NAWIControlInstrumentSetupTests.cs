using System.Linq;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetupDefaults;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Specifications;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The NAWI control instrument setup screen opens with the defaults query.
    /// </summary>
    public class NAWIControlInstrumentSetupTests
    {
        /// <summary> A checkweigher weighing in pounds, one conveyor with one range. </summary>
        private sealed class PoundDevice : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(Result.Success<DeviceSettingsReadModel, IValidationState>(new DeviceSettingsReadModel
            {
                MassUnitOfMeasure = "Pound", AutomaticDeviceType = "Checkweigher",
                Conveyors = new[] { new ConveyorDefaultsReadModel { Number = 1, Ranges = new[] { new RangeDefaultsReadModel { Number = 1, Capacity = 10m, DValue = 0.01m } } } }
            }));
        }

        [Fact]
        public void The_setup_offers_the_instrument_types_and_the_units_of_the_devices_measurement_system()
        {
            var container = ApplicationHost.Container(new IRegistration[] { ApplicationHost.Answered<ICertificateReadModelRepository>(new PoundDevice()) }, new DomainInstaller());

            var (types, first, count, units) = container.Resolve<IMediator>().Send(new GetNAWIControlInstrumentSetupDefaultsQuery()).GetAwaiter().GetResult();

            Assert.Equal(new[] { "SingleRange", "MultipleRange", "MultiInterval" }, types);
            Assert.Equal((2, 3), (first, count));
            Assert.Equal(new[] { "Ounce", "Pound" }, units);
        }

        private static NAWIControlInstrumentSetupCandidate Scale(decimal capacity) => new()
        {
            Device = new NAWIControlInstrumentSetupDeviceCandidate { SerialNumber = "S-1", Manufacturer = "M", Model = "X", TerminalManufacturer = "M", TerminalModel = "T" },
            WeighingConfiguration = new NAWIControlInstrumentSetupWeighingConfigurationCandidate
            {
                InstrumentType = "SingleRange", UnitOfMeasure = "Pound", RangeCount = 1,
                Ranges = new[] { new RangeCandidate { Number = 1, Capacity = capacity, D = 0.01m, E = 0.01m } }
            },
            DisplayMode = new NAWIControlInstrumentSetupDisplayModeCandidate { DisplayMode = "Normal" }
        };

        [Fact]
        public void An_update_below_the_heaviest_article_is_refused_and_keeps_the_stored_capacity()
        {
            var device = new DeviceSettingsReadModel { MassUnitOfMeasure = "Pound" };
            var setup = NAWIControlInstrumentSetup.Create(Scale(10m), new[] { new ArticleReadModel { NominalGrossWeight = 5m } }, device).Value;

            Assert.True(setup.Update(Scale(2m), 5m, device).IsFailure);
            Assert.Equal(10m, setup.WeighingConfiguration.Ranges.Single().Capacity);
        }

        /// <summary> An empty store: the repository's read succeeds and holds no setup. </summary>
        private sealed class EmptyStore : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = Task.FromResult(ValidationStateBuilder
                .Pure<NAWIControlInstrumentSetup>(null));
        }

        [Fact]
        public void A_test_load_checked_against_an_empty_store_is_refused()
        {
            var proxies = new ProxyGenerator();
            var specification = new NAWITestLoadSpecification(proxies.CreateInterfaceProxyWithoutTarget<INAWIControlInstrumentSetupRepository>(new EmptyStore()),
                proxies.CreateInterfaceProxyWithoutTarget<ITestEquipmentRepository>(), proxies.CreateInterfaceProxyWithoutTarget<IWeightUnitConversion>());

            Assert.True(specification.IsSatisfiedBy(new NAWITestLoadCandidate()).IsFailure);
        }
    }
}
