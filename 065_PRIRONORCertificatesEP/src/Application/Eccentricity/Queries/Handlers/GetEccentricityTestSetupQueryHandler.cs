/*
 * Loads the eccentricity model for the requested stage and turns its point into a setup response.
 * The response holds the test load, platform shape, receptor position and tare flag, each wrapped
 * in a Lockable with one shared lock flag. When the point has no test load yet, a default is built
 * around zero, rounded with the same key that the test load preview handler uses. Otherwise the
 * stored load is mapped by the type mapper. The response also reports Finished or InProgress and
 * the point's source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    /// <summary>
    /// Builds the editable setup, with each field locked when the test is finished, repeats the
    /// as-found setup or is taken from calibrations.
    /// </summary>
    public class GetEccentricityTestSetupQueryHandler : IRequestHandler<GetEccentricityTestSetupQuery, EccentricityTestSetupResponse>
    {
        private readonly ITestsRepository _testsRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IRoundingService _roundingService;
        public GetEccentricityTestSetupQueryHandler(ITestsRepository testsRepository, ITypeMapper typeMapper, IRoundingService roundingService)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public async Task<EccentricityTestSetupResponse> Handle(GetEccentricityTestSetupQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            var eccentricityTestModel = (await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken)
                .ConfigureAwait(false))
                .Eccentricity;
            // A point taken from calibrations is read-only, and an as-left point repeating the as-found
            // setup is locked as well. Either one locks every field below.
            var readOnly = eccentricityTestModel.Point.Source == TestSource.Import;
            var isCustom = eccentricityTestModel.Point.Source == TestSource.AsFound;
            var testLoad = new TestLoadDto();
            if (eccentricityTestModel.Point.TestLoad == null)
            {
                //No test load data yet, so create one.
                var rounded = _roundingService.RoundValue(decimal.Zero, "ECCENTRICITY-TestLoad");
                // The default load has no used weights and a null Cmv. Its number, minimum,
                // maximum and step values all come from the rounded zero, so it starts at that
                // value with the rounding service's bounds and steps.
                testLoad = new TestLoadDto
                {
                    Cmv = null,
                    UsedWeights = Array.Empty<WeightId>(),
                    TestLoad = RangedNumeric.Create(((Numeric?)rounded).Value, rounded.Minimum, rounded.Maximum, rounded.IncrementDeltaStep, rounded.DecrementDeltaStep, true, null)
                };
            } else
            {
                //Map what we have
                testLoad = _typeMapper.Map<ITestLoad, TestLoadDto>(eccentricityTestModel.Point.TestLoad);

            }
            // One lock flag is applied to all four fields. Being finished, AsFound or Import each
            // locks them all, so a finished manual test and an unfinished imported one are both
            // fully locked. State here is only Finished or InProgress; unlike the results handler,
            // the source never makes it Open.
            return new EccentricityTestSetupResponse
            {
                Id = eccentricityTestModel.TestId,
                TestLoad = new Lockable<TestLoadDto>(testLoad, eccentricityTestModel.IsFinished || isCustom || readOnly),
                Shape = new Lockable<PlatformShape>(eccentricityTestModel.Point.Shape, eccentricityTestModel.IsFinished || isCustom || readOnly),
                Receptor = new Lockable<Position>(eccentricityTestModel.Point.Receptor, eccentricityTestModel.IsFinished || isCustom || readOnly),
                UseTare = new Lockable<bool>(eccentricityTestModel.Point.UseTare, eccentricityTestModel.IsFinished || isCustom || readOnly),
                State = eccentricityTestModel.IsFinished ? TestState.Finished : TestState.InProgress,
                Source = eccentricityTestModel.Point.Source
            };
        }
    }
}
