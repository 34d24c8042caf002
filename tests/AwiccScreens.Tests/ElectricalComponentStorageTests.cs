using System;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetJunctionBoxTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetSystemControlTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptionsDefaults;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The electrical components screen's requests on a new certificate: its choice lists, the components stored,
    /// then the MID screen's defaults, which take the installed load cell from them.
    /// </summary>
    public sealed class ElectricalComponentStorageTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task A_terminal_controlled_device_is_stored_with_the_screens_choices_and_the_MID_defaults_name_its_load_cell()
        {
            await _host.CreateCertificate();
            var controlTypes = await _host.Mediator.Send(new GetSystemControlTypesQuery());
            var junctionBoxTypes = await _host.Mediator.Send(new GetJunctionBoxTypesQuery());
            Assert.Contains("Terminal", controlTypes);
            Assert.NotEmpty(junctionBoxTypes);

            AwiccHost.Ok(await _host.Mediator.Send(new SetElectricalComponentCommand
            {
                ElectricalComponents = new ElectricalComponentDto
                {
                    SystemControl = new SystemControlDto { Type = "Terminal" },
                    JunctionBox = new JunctionBoxDto { Type = junctionBoxTypes.First() },
                    Terminal = new TerminalDto
                    {
                        Manufacturer = new Lockable<string>("Acme"), Model = new Lockable<string>("T-9"), SoftwareVersion = new Lockable<string>("2.1"),
                        SerialNo = new Lockable<string>("TS-1"), AssetNumber = new Lockable<string>("AN-1")
                    },
                    Motor = new MotorDto { Manufacturer = "Motors Ltd", Model = "M-1", VFDManufacturer = "Drives Ltd", VFDModel = "V-1" },
                    Loadcell = new LoadcellDto { Manufacturer = "Cells Ltd", Model = "LC-5", Type = "Catchweigher", SerialNumber = "LS-1", FirmwareVersion = "1.0" }
                }
            }));

            var defaults = await _host.Mediator.Send(new GetMIDOptionsDefaultsQuery());

            Assert.Equal(("LC-5", "Catchweigher"), (defaults.ConformityWeightCell, defaults.ConformityMIDType));
            Assert.Equal((1, 1), (defaults.TestResultsList.Single().Lane, defaults.TestResultsList.Single().Conveyor));
        }
    }
}
