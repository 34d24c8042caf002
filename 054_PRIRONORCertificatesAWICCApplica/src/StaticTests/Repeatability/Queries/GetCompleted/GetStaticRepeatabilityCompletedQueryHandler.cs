/*
 * Reports whether the static repeatability test named by the query is completed. The test id is
 * derived from the query's State together with its RangeNo; if that conversion fails, its
 * validation state is returned and the repository is never called. Otherwise the stored test is
 * loaded and only its IsCompleted flag is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetCompleted
{
    public class GetStaticRepeatabilityCompletedQueryHandler : IRequestHandler<GetStaticRepeatabilityCompletedQuery, Result<bool, IValidationState>>
    {
        private readonly IStaticRepeatabilityRepository _repository;

        /// <summary>
        /// The repository is required; a null one throws at construction rather than during a
        /// query.
        /// </summary>
        public GetStaticRepeatabilityCompletedQueryHandler(IStaticRepeatabilityRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public Task<Result<bool, IValidationState>> Handle(GetStaticRepeatabilityCompletedQuery request, CancellationToken cancellationToken)
        {
            // Only a null query throws; every other failure travels in the Result.
            if (request == null) { throw new ArgumentNullException(nameof(request));  }

            return request.State.ToStaticRepeatabilityTestId(request.RangeNo)
                .Bind(testId => _repository.GetAsync(testId, cancellationToken))
                .Map(model => model.IsCompleted);
        }
    }
}
