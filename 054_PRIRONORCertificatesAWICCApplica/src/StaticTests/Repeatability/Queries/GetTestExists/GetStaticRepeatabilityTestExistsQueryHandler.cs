/*
 * Answers whether a static repeatability test already exists for a given stage, lane number,
 * conveyor number and range. The handler builds the test id from the four query fields and asks
 * the repository only when that id is valid. When the id fails, its validation state is returned
 * instead of a result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetTestExists
{
    public class GetStaticRepeatabilityTestExistsQueryHandler : IRequestHandler<GetStaticRepeatabilityTestExistsQuery, Result<bool, IValidationState>>
    {
        private readonly IStaticRepeatabilityRepository _repository;

        public GetStaticRepeatabilityTestExistsQueryHandler(IStaticRepeatabilityRepository repository)
        {
            _repository = repository 
                ?? throw new ArgumentNullException(nameof(repository));
        }

        public Task<Result<bool, IValidationState>> Handle(GetStaticRepeatabilityTestExistsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Bind runs ExistsAsync only after a successful Create, so an invalid combination of
            // fields makes no repository call and passes its failure straight through.
            return StaticRepeatabilityTestId
                .Create(
                    request.Stage,
                    request.LaneNumber,
                    request.ConveyorNumber,
                    request.RangeNo)
                .Bind(id => _repository.ExistsAsync(id, cancellationToken));
        }
    }
}
