/*
 * Builds the setup view of one linearity or sensitivity test point for the stage named in the
 * request id. It loads the stage's tests model from the repository and picks the point from
 * whichever test carries the requested test id. It then fills a test-load DTO, either as a zeroed
 * rounded default or by mapping the stored load. The lock flags and the state in the response come
 * from the test's finished flag and the point's source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityTestPointSetupQueryHandler : IRequestHandler<GetLinearityTestPointSetupQuery, LinearityTestPointSetupResponse>
    {
        private readonly ITestsRepository _testsRepository;
        private readonly IRoundingService _roundingService;
        private readonly ITypeMapper _typeMapper;

        public GetLinearityTestPointSetupQueryHandler(ITestsRepository testsRepository, IRoundingService roundingService, ITypeMapper typeMapper)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }
        public async Task<LinearityTestPointSetupResponse> Handle(GetLinearityTestPointSetupQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var tests = await _testsRepository.GetTestsModel(request.Id.TestId.Stage, cancellationToken).ConfigureAwait(false);

            LinearityTestPointModel pointModel = null;
            var stateIsPreparation = false;
            // The linearity point is looked up by the full point id in the points collection. The
            // sensitivity test has a single point, so its branch ignores the point part of the id.
            // If both tests carry the same test id, the sensitivity branch runs second, and its
            // point and finished flag replace the linearity ones.
            if (tests.Linearity != null && tests.Linearity.TestId == request.Id.TestId)
            {
                var linearity = tests.Linearity;
                pointModel = linearity.Points[request.Id];
                // stateIsPreparation holds the test's finished flag; later it both locks the
                // fields and selects TestState.Finished.
                stateIsPreparation = linearity.IsFinished;
            }

            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.Id.TestId)
            {
                var sensitivity = tests.Sensitivity;
                pointModel = sensitivity.Point;
                stateIsPreparation = sensitivity.IsFinished;
            }

            // Reached when neither test matches the requested test id.
            if (pointModel is null)
            {
                throw new DomainModelException($"There is no linearity or sensitivity with id {request.Id}");
            }

            // AsFound sets one flag and Import sets the other, but the response ORs them onto both
            // fields, so either source locks the test load and the tare alike.
            var testLoadLocked = pointModel.Source==TestSource.AsFound;
            var tareLocked = pointModel.Source == TestSource.Import;

            TestLoadDto testLoadDto = new TestLoadDto();
            // With no stored load, the default has no Cmv and no weights. Its value is 0 rounded
            // through the rounding profile keyed "LINEARITY-TestLoad", and that profile's minimum,
            // maximum and step sizes become the ranged numeric's bounds.
            if (pointModel.TestLoad is null)
            {
                testLoadDto.Cmv = null;
                testLoadDto.UsedWeights = Array.Empty<WeightId>();
                var range = _roundingService.RoundValue(0m, "LINEARITY-TestLoad");
                // The rounded result is converted to Numeric? so that its value can be read
                // through .Value.
                Numeric? rangeValue = range;
                testLoadDto.TestLoad = RangedNumeric.Create(rangeValue.Value, range.Minimum, range.Maximum, range.IncrementDeltaStep, range.DecrementDeltaStep, true);
            }
            else
            {
                testLoadDto = _typeMapper.Map<ITestLoad, TestLoadDto>(pointModel.TestLoad);
            }
            
            // Example: an unfinished test whose point has source AsFound gives TestLoad and Tare
            // both locked but State InProgress. A finished test gives State Finished with both
            // fields locked, whatever the source.
            var response = new LinearityTestPointSetupResponse()
            {
                Id = pointModel.PointId,
                TestLoad = new Lockable<TestLoadDto>(testLoadDto, stateIsPreparation || tareLocked || testLoadLocked),
                Tare = new Lockable<RangedNumeric?>(pointModel.Tare, stateIsPreparation || tareLocked || testLoadLocked),
                State = stateIsPreparation ? TestState.Finished : TestState.InProgress,
                Source = pointModel.Source
            };
            return response;
        }
    }
}
