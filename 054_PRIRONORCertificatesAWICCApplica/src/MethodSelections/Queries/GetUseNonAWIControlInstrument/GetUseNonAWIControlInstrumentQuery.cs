/*
 * Parameterless MediatR query answered with a plain bool rather than a Result.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetUseNonAWIControlInstrument;

public record GetUseNonAWIControlInstrumentQuery : IRequest<bool>;
