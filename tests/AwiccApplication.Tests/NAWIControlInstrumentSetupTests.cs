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
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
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
    }
}
