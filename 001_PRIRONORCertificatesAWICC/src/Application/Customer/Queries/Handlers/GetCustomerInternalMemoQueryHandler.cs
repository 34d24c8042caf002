/*
 * Answers the internal memo query without loading anything: it ignores the request and always
 * returns a successful result holding an unlocked Lockable with an empty string.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Customer.Queries.Handlers
{
    public class GetCustomerInternalMemoQueryHandler : IRequestHandler<GetCustomerInternalMemoQuery, Result<Lockable<string>, IValidationState>>
    {
        public Task<Result<Lockable<string>, IValidationState>> Handle(GetCustomerInternalMemoQuery request, CancellationToken cancellationToken)
        {
            return Task.FromResult(ValidationStateBuilder.Pure(new Lockable<string>(string.Empty, false)));
        }
    }
}
