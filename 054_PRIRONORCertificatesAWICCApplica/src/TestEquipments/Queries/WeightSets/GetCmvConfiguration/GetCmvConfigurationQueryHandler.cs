/*
 * Answers the CMV configuration query with a fixed response and reads no store: UseCmv is always
 * false. It is wrapped as a Lockable with true as its second argument.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetCmvConfiguration
{
    public class GetCmvConfigurationQueryHandler :

        IRequestHandler<GetCmvConfigurationQuery, Result<CmvConfigurationResponse, IValidationState>>
    {
        public GetCmvConfigurationQueryHandler()
        {
        }

        public Task<Result<CmvConfigurationResponse, IValidationState>> Handle(
            GetCmvConfigurationQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a validation failure, even though the
            // request is never read after this check.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return Task.FromResult(ValidationStateBuilder.Pure(
                new CmvConfigurationResponse()
                {
                    UseCmv = new Lockable<bool>(false, true)
                }));
        }
    }
}
