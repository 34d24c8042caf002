/*
 * Concrete eccentricity reading request that adds nothing to the inherited reading fields.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands {
	public class SetEccentricityReadingCommand : SetReadingCommand {
	}
}
