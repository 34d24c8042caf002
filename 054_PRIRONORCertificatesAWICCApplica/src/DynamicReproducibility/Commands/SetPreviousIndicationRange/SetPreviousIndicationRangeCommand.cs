/*
 * Request pairing a certificate test identifier with an indication id, answered only by success or
 * a validation state.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetPreviousIndicationRange;

public sealed record SetPreviousIndicationRangeCommand(
	CertificateTestIdDto TestId,
	Guid IndicationId
) : IRequest<Result<Unit, IValidationState>>;
