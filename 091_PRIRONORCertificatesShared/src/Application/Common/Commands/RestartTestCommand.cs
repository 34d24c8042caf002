/*
 * Concrete MediatR request with no response that carries only a test identifier.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands {
	public class RestartTestCommand : IRequest {
		public TestId Id { get; init; }
	}
}
