/*
 * Handles the command that sets the tolerance of a dynamic repeatability test from the request's
 * test candidate. Handle reads the DREP setup data for the stage, article, conveyor and lane, and
 * turns its weighing type and the request's stage and ids into validated value objects. It then
 * loads the aggregate, hands it the candidate together with the calculations service, weighing
 * type and configured belt speed, and saves it. Each step returns a Result, so a failure at any
 * point is returned at once as the validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetTolerance
{
    public class SetDynamicRepeatabilityToleranceCommandHandler : IRequestHandler<SetDynamicRepeatabilityToleranceCommand, Result<Unit, IValidationState>>
    {
        private IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private IDynamicTestInitialSetupDataReadModelRepository _initialDataRepo;
        private IDynamicRepeatabilityCalculationsService _dynamicRepeatabilityCalculationsService;
        public SetDynamicRepeatabilityToleranceCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository
            , IAwiccToleranceService awiccToleranceService
            , IDynamicTestInitialSetupDataReadModelRepository initDataRepo
            , IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService)
        {
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _initialDataRepo = initDataRepo ?? throw new ArgumentNullException(nameof(initDataRepo));
            _dynamicRepeatabilityCalculationsService = dynamicRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
        }
        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicRepeatabilityToleranceCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The setup record is needed up front, since it supplies the weighing type checked
            // first and the belt speed the aggregate uses; this call takes conveyor before lane.
            var initialData = await _initialDataRepo.GetInitialSetupData(request.Stage, request.ArticleId, request.ConveyorNumber, request.LaneNumber, AwiccTestName.DREP.Name, cancellationToken).ConfigureAwait(false);

            // A failed weighing type, stage or test id, or a failed load of the test,
            // short-circuits Bind and becomes the handler's result.
            return await AutomaticWeighingType.Create(initialData.AutomaticWeighingType)
                .Bind(weighingType => CertificateStage.Create(request.Stage)
                   .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber))
                   .Bind(testId => _dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken)
                   .Check(test => test.SetTolerance(request.TestCandidate, _dynamicRepeatabilityCalculationsService, weighingType, initialData.ConfiguredBeltSpeed))
                   .Check(test => _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, updateStorage: true)))
                   .AsUnit())
                .ConfigureAwait(false);
        }
    }
}
