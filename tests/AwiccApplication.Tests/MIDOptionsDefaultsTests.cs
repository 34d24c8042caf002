using System.Linq;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptionsDefaults;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The MID screen starts from the defaults query: a device of two lanes and two conveyors weighing in grams,
    /// whose installed load cell the electrical components name.
    /// </summary>
    public class MIDOptionsDefaultsTests
    {
        private sealed class Device : IInterceptor
        {
            public ElectricalComponentReadModel Components = new() { LoadcellModel = "LC-1", LoadcellType = "Catchweigher", IpcAppSoftVersion = "3.2" };

            private static Task<Result<T, IValidationState>> Ok<T>(T value) => Task.FromResult(Result.Success<T, IValidationState>(value));

            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(ICertificateReadModelRepository.GetDeviceSettingsReadModel) => Ok(new DeviceSettingsReadModel
                {
                    MassUnitOfMeasure = "Gram", AutomaticDeviceType = "Checkweigher", NumberOfLanes = 2,
                    Conveyors = new[] { 1, 2 }.Select(n => new ConveyorDefaultsReadModel { Number = n, Ranges = new[] { new RangeDefaultsReadModel { Number = 1, Capacity = 1000m, DValue = 0.1m, EValue = 0.1m } } }).ToArray()
                }),
                nameof(IMIDService.GetMIDtypes) => Task.FromResult(new[] { "Catchweigher" }),
                nameof(IMIDService.GetWeighCells) => Task.FromResult(new[] { "LC-1" }),
                nameof(IElectricalComponentsReadModelRepository.GetElectricalComponentsAsync) => Ok(Components),
                _ => null
            };
        }

        private static IMediator Mediator(Device device) => ApplicationHost.Container(new[]
        {
            ApplicationHost.Answered<ICertificateReadModelRepository>(device),
            ApplicationHost.Answered<IMIDService>(device),
            ApplicationHost.Answered<IElectricalComponentsReadModelRepository>(device)
        }, new PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller(), new DomainInstaller()).Resolve<IMediator>();

        [Fact]
        public void The_defaults_give_a_not_started_row_per_lane_and_conveyor_the_devices_unit_and_the_installed_load_cell()
        {
            var defaults = Mediator(new Device()).Send(new GetMIDOptionsDefaultsQuery()).GetAwaiter().GetResult();

            Assert.Equal(new[] { (1, 1), (1, 2), (2, 1), (2, 2) }, defaults.TestResultsList.Select(r => (r.Lane, r.Conveyor)));
            Assert.All(defaults.TestResultsList, r => Assert.Equal(("Not started", "Not started", "Not started"), (r.StaticTestsState, r.DynamicTestsState, r.OverallTestsState)));
            Assert.Equal(("Gram", "LC-1", "Catchweigher", "3.2"), (defaults.UnitOfMeasure, defaults.ConformityWeightCell, defaults.ConformityMIDType, defaults.HMISoftwareVersion));
        }

        [Fact]
        public void Without_stored_electrical_components_the_defaults_leave_the_load_cell_open()
        {
            // The electrical components screen moves on even when its components were not valid to store.
            var defaults = Mediator(new Device { Components = null }).Send(new GetMIDOptionsDefaultsQuery()).GetAwaiter().GetResult();

            Assert.Equal(4, defaults.TestResultsList.Count);
            Assert.Equal(((string)null, (string)null), (defaults.ConformityWeightCell, defaults.HMISoftwareVersion));
        }
    }
}
