/*
 * Builds the test plan matrix view from the stored method selection. Handle loads the aggregate
 * through the repository, and the Map step runs only when that load succeeds; a failed Result
 * passes through with its validation state. On success the mapping service turns the matrix into a
 * DTO, and TestPlanMatrixLockableService sets each conveyor option's lock. Two matrix-wide flags
 * are then derived from the conveyors of every lane.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix
{
    public class GetTestPlanMatrixQueryHandler : IRequestHandler<GetTestPlanMatrixQuery, Result<TestPlanMatrixDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ITestPlanMatrixMappingService _testPlanMatrixMappingService;

        public GetTestPlanMatrixQueryHandler(
            ITestPlanMatrixMappingService testPlanMatrixMappingService,
            IMethodSelectionRepository methodSelectionRepository)
        {
            // Both dependencies are required, so a missing registration fails at construction
            // rather than later inside Handle.
            _testPlanMatrixMappingService = testPlanMatrixMappingService ?? throw new ArgumentNullException(nameof(testPlanMatrixMappingService));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public Task<Result<TestPlanMatrixDto, IValidationState>> Handle(
            GetTestPlanMatrixQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed Result; nothing else on the
            // request is read.
            request = request ?? throw new ArgumentNullException(nameof(request));

            return
                _methodSelectionRepository
                    .GetAsync(cancellationToken)
                    .Map<Domain.Context.MethodSelections.Aggregates.MethodSelectionEssence,
                    TestPlanMatrixDto,
                    IValidationState>(method =>
                        {
                            // The lock service changes the mapped DTO in place and returns that
                            // same instance. The lane and conveyor test loads are passed as its
                            // laneNumber and conveyorNumber arguments.
                            var lockedResult = TestPlanMatrixLockableService.GetLockableMatrix(
                                new Lockable<TestPlanMatrixDto>(
                                    _testPlanMatrixMappingService.Map(method.TestPlanMatrix.Value),
                                    method.TestPlanMatrix.Locked),
                                method.CalibrationServices.Value.StaticCalibration,
                                method.TestMethods.LaneTestLoad.Value,
                                method.TestMethods.ConveyorTestLoad.Value);
                            // Each flag is true only if every conveyor in every lane has that
                            // dynamic option set, and it is true when there are no conveyors at
                            // all. For example, two conveyors with reproducibility true and false
                            // give false. Only option values are read, so the per-conveyor locks
                            // set just before do not change the result. The flag's lock copies the
                            // stored matrix lock.
                            lockedResult.DynamicReproducibilityRange = new Lockable<bool>(
                                lockedResult.LaneConfigurationList.SelectMany(lane => lane.ConveyorConfigurationList)
                                .All(d => d.ConfigureDynamicReproducibility.Value),
                                method.TestPlanMatrix.Locked); lockedResult.DynamicEccentricityRange = new Lockable<bool>(
                                lockedResult.LaneConfigurationList.SelectMany(lane => lane.ConveyorConfigurationList)
                                .All(d => d.ConfigureDynamicEccentricity.Value),
                                method.TestPlanMatrix.Locked);
                            return lockedResult;
                        });
        }


    }
}
