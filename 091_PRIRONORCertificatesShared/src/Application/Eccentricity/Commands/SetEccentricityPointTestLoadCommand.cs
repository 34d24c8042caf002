/*
 * Eccentricity test-load request that adds a test identifier to the inherited load and reason.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands {
	public class SetEccentricityPointTestLoadCommand : SetTestLoadCommand {
		public TestId TestId { get; init; }
	}
}
