using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using MediatR;
using NorreRo.BurCalCert.Extensions;
using NorreRo.CommonUi.Screens.BusyDialog;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.TD.Contracts.Windsor;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace BurCalCert.Tests
{
    /// <summary>
    /// The burette calibration's Get Results through the direct connection as the program joins it (the host's proxy
    /// client, the module's LARS connection, the shared proxy, the common UI's direct connection service): each
    /// failure is told to the technician with its own text.
    /// </summary>
    public class DirectConnectionMessageTests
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

        /// <summary> The error dialog: the text it was shown. </summary>
        private sealed class Dialogs : IDialogService
        {
            public string Shown { get; private set; }
            public bool ShowOkDialog(IChangeableString title, IChangeableString description, IChangeableString okDescription) => (Shown = description.Value) != null;
            public TResult ShowDialog<TResult>(IChangeableString description, params DialogOptionInfo<TResult>[] options) => throw new NotSupportedException();
            public TResult ShowDialog<TResult>(IChangeableString title, IChangeableString description, params DialogOptionInfo<TResult>[] options) => throw new NotSupportedException();
            public bool ShowYesNoDialog(IChangeableString title, IChangeableString description, IChangeableString yesDescription, IChangeableString noDescription) => throw new NotSupportedException();
            public void ShowErrorDialog(IChangeableString description, string errorMessage) => throw new NotSupportedException();
        }

        /// <summary>
        /// A certificate whose titrator (T-1 of maker M) is picked: Get Results with another titrator connected tells the
        /// wrong device; with the certificate's titrator connected but before the device has the result, it tells
        /// that the connection is unavailable, and no result is handed on.
        /// </summary>
        [Fact]
        public async Task Get_results_tells_the_wrong_device_and_then_the_result_not_ready()
        {
            using var run = new BurCalCertFixture();
            run.Container.InstallDirectConnectProxyServiceClient().InstallLarsConnection();
            var mediator = run.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            await CertificateJobTests.PickDevices(mediator);
            var dialogs = new Dialogs();
            var translations = new DirectConnectionTranslations();
            var service = new DirectConnectionService(run.Container.Resolve<IDirectConnectionProxy>(),
                new BusyDialogFactory(new WaitingForDCTranslations(), new BusyDialogTranslations()), new Modal(), dialogs, translations);
            var fetched = false;
            void Connect(string serialNumber)
            {
                var file = Path.Combine(run.Container.Resolve<PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder>().Path, "directConnect", "connectedDevice.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using var stream = File.Create(file);
                new XmlSerializer(typeof(ConnectedDeviceObject)).Serialize(stream,
                    new ConnectedDeviceObject { DeviceHashcode = "H1", SerialNumber = serialNumber, ModelName = "EVA V3", Manufacturer = "M" });
            }
            void GetResults() => service.FetchTestOrderResponse<PdkRoot, BuretteCalibrationMeasurementsGroupDto>(_ => Task.FromResult(fetched = true), CancellationToken.None);

            Connect("T-2");
            GetResults();
            Assert.Equal(translations.DeviceConfigurationDoesNotMatch, dialogs.Shown);

            Connect("T-1");
            GetResults();
            Assert.Equal(translations.LarsIsUnavailable, dialogs.Shown);
            Assert.False(fetched);
        }
    }
}
