using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.BurCalCert.Extensions;
using NorreRo.BurCalCert.Lars;
using NorreRo.BurCalCert.Screens.BuretteCalibration;
using NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.CommonUi.Installers;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Windsor;
using Xunit;
using Record = PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC.Record;
using Parameter = PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC.Parameter;

namespace BurCalCert.Tests
{
    /// <summary>
    /// The burette calibration screen's Send Configuration and Get Results, over the direct connection as the program
    /// joins it: the host's proxy client, 043's direct connection service, the module's LARS connection, busy dialog
    /// and typed service factory.
    /// </summary>
    public class LarsActionsTests
    {
        /// <summary> The engine's modal window: the busy dialog runs its request and closes when it is done. </summary>
        private sealed class Modal : IVisualizationService
        {
            public bool ShowModalWorkspace(IWorkspaceModel workspaceModel, Func<IWorkspaceModel, Task> onLoaded = null, bool closeButtonVisible = true,
                System.Windows.Window owner = null)
            {
                onLoaded?.Invoke(workspaceModel).GetAwaiter().GetResult();
                return true;
            }
            public Task ShowWorkspace(IWorkspaceModel workspaceModel, bool useSingleWindow = true) => Task.CompletedTask;
            public Task HideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
            public Task UnhideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
        }

        private static Parameter Value(string name, string value, string type = "decfloat") => new Parameter { Name = name, Type = type, Value = value };

        private static Record Record(string type, params Parameter[] parameters) =>
            new Record { Type = type, Parameters = new ParametersContainer { Collection = parameters.ToList() } };

        private static void Write<T>(string dataFolder, string name, T value)
        {
            var file = Path.Combine(dataFolder, "directConnect", name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using var stream = File.Create(file);
            new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        private static async Task Until(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++)
                await Task.Delay(50);
            Assert.True(done());
        }

        /// <summary>
        /// The reference burette's first group (1 mL of 10 mL): Send Configuration sends the test order to the titrator of
        /// the certificate and the group waits for its results; Get Results, once the device wrote them (1 mL weighed
        /// 0.9974 g each time), shows the weighings.
        /// </summary>
        [Fact]
        public async Task Send_configuration_then_get_results_shows_the_weighings_of_the_group()
        {
            using var run = new BurCalCertFixture();
            var container = run.Container;
            // The direct connection service as 043's common components register it (their installer scans WPF types).
            container.Register(Component.For<IVisualizationService>().Instance(new Modal()),
                Component.For<IDialogService>().Instance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDialogService>()),
                Component.For<NorreRo.CommonUi.Services.IDirectConnectionService>().ImplementedBy<NorreRo.CommonUi.Services.DirectConnectionService>().LifestyleTransient(),
                Component.For<NorreRo.CommonUi.Services.DirectConnectionTranslations>(), Component.For<NorreRo.CommonUi.Screens.BusyDialog.WaitingForDCTranslations>(),
                Component.For<NorreRo.CommonUi.Screens.BusyDialog.BusyDialogTranslations>());
            container.InstallDirectConnectProxyServiceClient().InstallLarsConnection().InstallBusyDialog()
                .Register(Component.For<IDirectConnectionServiceFactory>().AsFactory());
            var mediator = container.Resolve<MediatR.IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            await CertificateJobTests.PickDevices(mediator);
            await CertificateJobTests.Succeeds(mediator, new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m }
            }));
            var data = container.Resolve<DataFolder>().Path;
            Write(data, "connectedDevice.xml", new ConnectedDeviceObject { DeviceHashcode = "H1", SerialNumber = "T-1", ModelName = "EVA V3", Manufacturer = "M" });
            var screen = new BuretteScreenViewModel(container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier>(),
                container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.IApplicationEventSubscriptionManager>(),
                new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService>(),
                container.Resolve<IDirectConnectionServiceFactory>(), Castle.Core.Logging.NullLogger.Instance, new BuretteScreenTranslations());
            await screen.Initialize(default);
            var group = screen.ReferenceMeasurementsAt10;
            var actions = group.LarsActionsProvider;

            Assert.True(actions.SendConfigurationCommand.CanExecute(null));
            actions.SendConfigurationCommand.Execute(null);
            await Until(() => actions.GetResultsCommand.CanExecute(null));

            Assert.Equal(LarsActionsState.FetchResult, actions.State);
            Assert.True(File.Exists(Path.Combine(data, "directConnect", "testOrders", "SANTiBurCeBCS.xml")));
            var count = BuretteMeasurementsGroup.GetMeasurementsCountByCategory(BuretteCalibrationCategory.WeightAt10);
            Write(data, Path.Combine("testResults", "TECH-001-121326-BurCalCert.xml"), new PdkRoot
            {
                Resources = new Resources
                {
                    Records = new List<Record>
                    {
                        Record("LarsBuretteCalibrationRecord",
                            new Parameter { Name = "burette", Record = Record("LarsBuretteInputRecord", Value("reference_burette", "true", "boolean")) },
                            new Parameter { Name = "sequence_main_result", Items = new List<Item> { new Item { Record = Record("LarsBuretteCalibrationParameters",
                                Value("rel_target_volume", "10"),
                                new Parameter { Name = "test_point", Items = Enumerable.Range(0, count)
                                    .Select(i => new Item { Record = Record("LarsBuretteTestPoint", Value("index", i.ToString(), "long"), Value("weight", "0.9974")) }).ToList() }) } } })
                    }
                }
            });
            actions.GetResultsCommand.Execute(null);
            await Until(() => group[count].Measurement.Value == 0.9974m);

            Assert.All(Enumerable.Range(1, count), i => Assert.Equal(0.9974m, group[i].Measurement.Value));
            Assert.False(actions.GetResultsCommand.CanExecute(null));
        }
    }
}
