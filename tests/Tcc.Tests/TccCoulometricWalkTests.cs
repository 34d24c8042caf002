using System.Linq;
using System.Threading.Tasks;
using MediatR;
using NorreRo.TCC.Screens.TestInformation.ViewModels;
using Xunit;

namespace Tcc.Tests
{
    /// <summary> A coulometric certificate walked through TCC's screens' view models, as a new user walks it. </summary>
    public sealed class TccCoulometricWalkTests
    {
        /// <summary>
        /// A coulometric certificate (EVA C1 with its dSens) at its test information screen: the coulometer board's
        /// Generator Interface Calibration unticked is stored with the board, not the spec data's default (ticked).
        /// </summary>
        [Fact]
        public async Task The_coulometer_boards_generator_interface_calibration_unticked_is_kept()
        {
            using var run = TccScreenWalkTests.Run();
            var mediator = run.Container.Resolve<IMediator>();
            TccScreenWalkTests.Succeeds(TccScreenWalkTests.Create(mediator, "EVA C1"));
            var system = run.Container.Resolve<NorreRo.TCC.Screens.SystemScreen.ViewModels.SystemScreenViewModel>();
            await system.Initialize(default);
            var sensors = system.DetailsViewModel.Sensors.Value;
            sensors.Devices.Single().SelectedItem.Value = sensors.AvailableDevices.Single(d => d.Id == 44);
            TccScreenWalkTests.Succeeds(await mediator.Send(new PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands.ConfirmSystemCommand()));
            await system.InfoViewModel.LoadDevicesInformation(default);
            Assert.True(await system.Save(default));
            var info = run.Container.Resolve<TestInformationScreenViewModel>();
            await info.Initialize(default);
            Assert.True(info.CoulometerBoard.GeneratorInterfaceCalibration.Value);

            info.CoulometerBoard.GeneratorInterfaceCalibration.Value = false;
            Assert.True(await info.Save(default));

            // the panel stores its choices from the check box's change handler (async void, as the view raises it)
            var stored = true;
            for (var wait = 0; wait < 20 && stored; wait++)
            {
                await Task.Delay(50);
                stored = (await mediator.Send(new PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Queries.GetCoulometerBoard.GetCoulometerBoardQuery())).Value.GeneratorInterfaceCalibration;
            }
            Assert.False(stored);
        }
    }
}
