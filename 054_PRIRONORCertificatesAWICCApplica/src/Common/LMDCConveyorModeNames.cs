/*
 * String constants for the conveyor modes: continuous, stopped and start-stop, in upper case.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common
{
	public static class LMDCConveyorModeNames
	{
		public const string Continuous = "CONTINUOUS";
		public const string Stopped = "STOPPED";
		public const string StartStop = "START-STOP";
	}
}
