/*
 * Bundles the five electrical component records of one device into a single object whose parts are
 * fixed at construction and never null, because the constructor rejects a null for any of them.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents
{
	public class ElectricalComponentsModel
	{
		public ElectricalComponentsModel(
			IpcElectricalComponents ipc, LoadcellElectricalComponents loadcell,
			MotorElectricalComponents motor, RtcElectricalComponents rtc,
			TerminalElectricalComponents terminal)
		{
			// Each guard returns the value it checked, so the result can be assigned directly; an
			// error names the property rather than the parameter.
			Ipc = ipc.RequireArgument(nameof(Ipc)).NotNull();
			Loadcell = loadcell.RequireArgument(nameof(Loadcell)).NotNull();
			Motor = motor.RequireArgument(nameof(Motor)).NotNull();
			Rtc = rtc.RequireArgument(nameof(Rtc)).NotNull();
			Terminal = terminal.RequireArgument(nameof(Terminal)).NotNull();
		}

		public IpcElectricalComponents Ipc { get; }

		public LoadcellElectricalComponents Loadcell { get; }

		public MotorElectricalComponents Motor { get; }

		public RtcElectricalComponents Rtc { get; }

		public TerminalElectricalComponents Terminal { get; }
	}
}
