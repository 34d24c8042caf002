/*
 * Request naming a certificate test and one indication, answered by a unit result or a validation
 * state.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetNextIndicationRange;

public sealed record SetNextIndicationRangeCommand(
	CertificateTestIdDto TestId,
	Guid IndicationId
) : IRequest<Result<Unit, IValidationState>>;
