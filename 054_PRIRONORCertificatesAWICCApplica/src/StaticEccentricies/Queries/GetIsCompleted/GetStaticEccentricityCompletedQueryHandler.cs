/*
 * Handles the completion query by resolving the test id from the progress state and reading the
 * Completed flag of the stored static eccentricity record for that test.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetIsCompleted
{
    public sealed class GetStaticEccentricityCompletedQueryHandler : IRequestHandler<
        GetStaticEccentricityCompletedQuery,
        Result<bool, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _repository;

        public GetStaticEccentricityCompletedQueryHandler(
            IStaticEccentricityRepository repository)
        {
            this._repository =
                repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public Task<Result<bool, IValidationState>> Handle(
            GetStaticEccentricityCompletedQuery request,
            CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            // A missing record is reported as a successful false, not as an error. Only a failure
            // of ToTestId or of the repository call yields a validation state; for example, a test
            // with no stored record returns a success holding false.
            return request.State.ToTestId()
                .Bind(testId => _repository.GetStaticEccentricityAsync(testId, cancellationToken))
                .Map(result => result.Match(model => model.Completed, () => false));
        }
    }
}
