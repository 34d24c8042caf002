/*
 * Declares a distinct query type that inherits GetRoundedTestLoadQuery unchanged, adding no
 * members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
public class GetRepeatabilityRoundedTestLoadQuery : GetRoundedTestLoadQuery
{
}
