/*
 * Request carrying a certificate test id, an indication id and a decimal value.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetValue;

public record SetValueCommand(
	CertificateTestIdDto TestId,
	Guid IndicationId,
	decimal Value
) : IRequest<Result<Unit, IValidationState>>;
