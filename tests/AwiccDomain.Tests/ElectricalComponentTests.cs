using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The electrical components the set command stores: the system control type decides which
    /// control parts are built and checked.
    /// </summary>
    public class ElectricalComponentTests
    {
        private static ElectricalComponentCandidate TerminalControlled() => new()
        {
            SystemControl = new SystemControlCandidate { Type = "Terminal" },
            Terminal = new TerminalCandidate { Manufacturer = "M", Model = "T1", SoftwareVersion = "2.1", SerialNo = "S1", AssetNumber = "A1" },
            LoadCell = new LoadCellCandidate { Manufacturer = "M", Model = "L1", Type = "Shear", SerialNumber = "S2", FirmwareVersion = "1.0" },
            Motor = new MotorCandidate { Manufacturer = "M", Model = "D1", VFDManufacturer = "V", VFDModel = "V1" },
            JunctionBox = new JunctionBoxCandidate { Type = "J" },
        };

        [Fact]
        public void A_terminal_controlled_system_holds_its_terminal_and_no_ipc_or_rtc()
        {
            var component = ElectricalComponent.Create(TerminalControlled());

            Assert.True(component.IsSuccess);
            Assert.Equal("T1", component.Value.Terminal.TerminalModel);
            Assert.Null(component.Value.Ipc);
            Assert.Null(component.Value.Rtc);
        }

        [Fact]
        public void A_terminal_controlled_system_needs_every_terminal_field()
        {
            var candidate = TerminalControlled();
            candidate.Terminal.SerialNo = "";

            var component = ElectricalComponent.Create(candidate);

            Assert.True(component.IsFailure);
            Assert.Contains(component.Error.ToErrors(), e => e.PropertyName == "TerminalSerialNo");
        }
    }
}
