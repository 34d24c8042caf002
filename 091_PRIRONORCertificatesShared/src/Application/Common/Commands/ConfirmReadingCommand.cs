/*
 * Abstract MediatR request with no response; it carries one test reading identifier, and concrete
 * subclasses are what get sent.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands {
	public abstract class ConfirmReadingCommand : IRequest {
		public TestReadingId Id { get; init; }
	}
}
