/*
 * Builds the setup form of one repeatability test: title, test load, smallest net weight, tare and
 * tare vessel, each paired with a lock flag, plus state and source. It loads the stage's tests
 * model, finds the test by id, and fills in defaults where the stored point lacks values, using
 * the rounding service for step sizes and limits. Finished tests and tests of AsFound source lock
 * every field. Imported tests lock most fields but leave an empty title, and an absent or zero
 * smallest net weight, editable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;

using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityTestSetupQueryHandler : IRequestHandler<GetRepeatabilityTestSetupQuery, RepeatabilityTestSetupResponse>
    {
        private readonly ITestsRepository _testsRepository;
        private readonly PRIRONOR.TypeMapping.ITypeMapper _typeMapper;
        private readonly IRoundingService _roundingService;

        public GetRepeatabilityTestSetupQueryHandler(ITestsRepository testsRepository, PRIRONOR.TypeMapping.ITypeMapper typeMapper, IRoundingService roundingService)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public async Task<RepeatabilityTestSetupResponse> Handle(GetRepeatabilityTestSetupQuery request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            var testsModel = await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken).ConfigureAwait(false);
            var testModel = testsModel.RepeatabilityTests[request.Id];
            RangedNumeric? tare = testModel.Point.Tare;
            // The rounded tare only serves as a template for the step sizes and limits of a
            // default smallest net weight; the response's Tare field carries the unrounded stored
            // value. It is rounded under the smallest-net-weight key from 0.0 and the stored
            // tare's original value, or 0 when no tare is stored.
            RangedNumeric? roundedTare = _roundingService.RoundValue(0.0m, testModel.Point.Tare?.OriginalValue ?? 0.0m, "GENERAL-SmallestNetWeight");
            RangedNumeric? roundedSmallestNetWeight = testModel.Point.SmallestNetWeight;
            var roundedTareVessel = testModel.Point.TareVessel != null
                ? _typeMapper.Map<Domain.TareVesselModel, TareVesselDto>(testModel.Point.TareVessel)
                : null;

            bool IsSystemSource = testModel.Point.Source == TestSource.Import;
            bool IsGeneratedSource = testModel.Point.Source == TestSource.AsFound;

            // Only manual and spec tests receive a default smallest net weight of 0; tests of any
            // other source keep a missing value as null.
            if (testModel.Point.Source.In(TestSource.Manual, TestSource.Spec) && !roundedSmallestNetWeight.HasValue)
            {
                roundedSmallestNetWeight = testModel.Point.SmallestNetWeight ?? new PRIRONOR.Certificates.Shared.Types.RangedNumeric(0, 0, true)
                {
                    IncrementDeltaStep = roundedTare.Value.IncrementDeltaStep,
                    DecrementDeltaStep = roundedTare.Value.DecrementDeltaStep,
                    Minimum = roundedTare.Value.Minimum,
                    Maximum = roundedTare.Value.Maximum
                }; ;
            }

            var testLoad = new TestLoadDto();
            // Same zero default as the test-load query handler when no load is stored; otherwise
            // the stored load goes through the type mapper instead of being copied field by field.
            if (null == testModel.Point.TestLoad)
            {
                testLoad.Cmv = null;
                testLoad.UsedWeights = Array.Empty<WeightId>();
                var roundingStep = this._roundingService.RoundValue(0.0m, "GENERAL-TestLoad");
                testLoad.TestLoad = PRIRONOR.Certificates.Shared.Types.RangedNumeric.Create(((PRIRONOR.Certificates.Shared.Types.Numeric?)roundingStep).Value, roundingStep.Minimum, roundingStep.Maximum, roundingStep.IncrementDeltaStep, roundingStep.DecrementDeltaStep, true, null);
            }
            else
            {
                testLoad = _typeMapper.Map<PRIRONOR.Certificates.Shared.Domain.TestLoadData.ITestLoad, TestLoadDto>(testModel.Point.TestLoad);
            }
            
            return new RepeatabilityTestSetupResponse
            {
                Id = testModel.TestId,
                TestTitle = new Lockable<string>(testModel.Title, testModel.IsFinished || IsGeneratedSource || IsSystemSource && !string.IsNullOrEmpty(testModel.Title)),
                TestLoad = new Lockable<TestLoadDto>(testLoad, testModel.IsFinished || IsGeneratedSource || IsSystemSource),
                SmallestNetWeight = new Lockable<RangedNumeric?>(roundedSmallestNetWeight, testModel.IsFinished || IsGeneratedSource || IsSystemSource && roundedSmallestNetWeight.HasValue && roundedSmallestNetWeight.Value != (decimal)0.0),
                Tare = new Lockable<RangedNumeric?>(tare, testModel.IsFinished || IsGeneratedSource || IsSystemSource),
                TareVessel = new Lockable<TareVesselDto>(roundedTareVessel, testModel.IsFinished || IsGeneratedSource || IsSystemSource),
                State = testModel.IsFinished ? TestState.Finished : TestState.InProgress,
                Source = testModel.Point.Source,
            };
        }
    }
}
