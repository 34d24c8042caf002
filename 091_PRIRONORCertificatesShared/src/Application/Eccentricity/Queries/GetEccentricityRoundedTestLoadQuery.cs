/*
 * Declares a distinct query type that inherits GetRoundedTestLoadQuery unchanged, adding no
 * members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;

public class GetEccentricityRoundedTestLoadQuery : GetRoundedTestLoadQuery
{
}
