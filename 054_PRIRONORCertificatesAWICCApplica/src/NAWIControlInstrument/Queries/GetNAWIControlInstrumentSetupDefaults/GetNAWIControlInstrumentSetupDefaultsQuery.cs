/*
 * Request with no data, answered by an unnamed tuple of two string lists around two integers.
 */
using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetupDefaults
{
    public record GetNAWIControlInstrumentSetupDefaultsQuery : IRequest<(IReadOnlyCollection<string>, int, int, IReadOnlyCollection<string>)>;
}
