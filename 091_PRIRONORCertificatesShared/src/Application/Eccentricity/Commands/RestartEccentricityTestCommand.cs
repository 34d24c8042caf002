/*
 * A class, unlike its record siblings, that extends the non-generic RestartTestCommand with one
 * extra init-only value: the reason for the restart.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands {
	public class RestartEccentricityTestCommand : RestartTestCommand {
		public ValueChangeReason Reason { get; init; }
	}
}
