/*
 * Answers a MediatR query asking whether a static eccentricity test exists for a given stage, lane
 * and conveyor. The handler builds a test id from the request and then asks the repository whether
 * that id exists. Invalid input comes back inside the result, not as an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using IResult = CSharpFunctionalExtensions.IResult;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetTestExists
{
    /// <summary>
    /// Callers get either the existence flag or a validation state, so they must check for failure
    /// before reading the bool.
    /// </summary>
    public class GetStaticEccentricityExistsQueryHandler : IRequestHandler<GetStaticEccentricityExistsQuery, Result<bool, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _staticEccentricityRepository;
        private readonly ITypeMapper _mapper;

        public GetStaticEccentricityExistsQueryHandler(IStaticEccentricityRepository staticEccentricityRepository, ITypeMapper typeMapper)
        {
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _staticEccentricityRepository = staticEccentricityRepository ??
                                            throw new ArgumentNullException(nameof(staticEccentricityRepository));
        }

        /// <summary>
        /// The method is not async; it hands back the task from the chained call, and the
        /// cancellation token goes only to the repository check.
        /// </summary>
        public Task<Result<bool, IValidationState>> Handle(GetStaticEccentricityExistsQuery request, CancellationToken cancellationToken)
        {
            // A null request throws, unlike bad field values, which come back as a failed result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // Any failure from StaticTestId.Create for the stage, lane and conveyor is returned as
            // is. The repository existence check runs only when a valid id was built.
            return StaticTestId.Create(request.Stage, request.LaneNumber, request.ConveyorNumber)
                .Bind(testId => _staticEccentricityRepository.ExistsAsync(testId, cancellationToken));
        }
    }
}
