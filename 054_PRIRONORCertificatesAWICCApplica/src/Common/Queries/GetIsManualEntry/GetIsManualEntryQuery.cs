/*
 * MediatR request carrying a test name, answered with a plain bool.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetIsManualEntry
{
    public record GetIsManualEntryQuery(string TestName) : IRequest<bool>;
}
