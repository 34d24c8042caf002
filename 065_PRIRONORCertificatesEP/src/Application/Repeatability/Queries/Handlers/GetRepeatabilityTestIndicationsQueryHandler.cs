/*
 * Returns a repeatability test's readings and its standard deviation for display. It loads the
 * tests model for the stage carried in the test id and looks the test up by that id. It then
 * converts the readings through the type mapper and wraps each one with a lock flag that is shared
 * by the whole test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MediatR;
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Domain.Repeatability;

using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;



namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityTestIndicationsQueryHandler : IRequestHandler<GetRepeatabilityTestIndicationsQuery, Result<RepeatabilityTestIndicationsResponse, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IRoundingService _roundingService;

        public GetRepeatabilityTestIndicationsQueryHandler(ITestsRepository testsRepository, ITypeMapper typeMapper, IRoundingService roundingService)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public async Task<Result<RepeatabilityTestIndicationsResponse, IValidationState>> Handle(GetRepeatabilityTestIndicationsQuery request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            var testsModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // There is no existence check here, unlike the cancellation-state handler; the lookup
            // goes straight through the indexer, so whatever it does for an unknown id reaches the
            // caller.
            var currentTest = testsModel.RepeatabilityTests[request.TestId];
            return new RepeatabilityTestIndicationsResponse
            {
                TestId = currentTest.TestId,
                Readings = Map(currentTest),
                StandardDeviation = currentTest.Point.StandardDeviation
            };
        }

        /// <summary>
        /// Every reading gets the same lock: locked when the test is finished or was imported,
        /// editable otherwise. For example, an unfinished manual test yields all readings unlocked.
        /// The list follows the enumeration order of Readings.Values and is materialized with
        /// ToList, so the mapped sequence is enumerated once, here.
        /// </summary>
        private IReadOnlyCollection<Lockable<RepeatabilityTestReadingDto>> Map(RepeatabilityTestModel repeatabilityTestModel)
        {
            var dtos = _typeMapper.Map<IEnumerable<RepeatabilityTestReadingModel>, IEnumerable<RepeatabilityTestReadingDto>>(repeatabilityTestModel.Point.Readings.Values);
            return dtos
                .Select(s => new Lockable<RepeatabilityTestReadingDto>(s,
                    repeatabilityTestModel.IsFinished || repeatabilityTestModel.Point.Source == TestSource.Import))
                .ToList();
        }
    }
}
