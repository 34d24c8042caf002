/*
 * Handles the command that sets the standard deviation tolerance on a dynamic repeatability test.
 * Handle first reads the initial setup data for the DREP test of the given stage, article,
 * conveyor and lane. It then validates the weighing type, stage and test id as value objects,
 * loads the test aggregate, applies the tolerance and saves the aggregate. Every step yields a
 * Result, so the first failure ends the chain and is returned as the command's outcome, and
 * success carries only Unit.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetStandardDeviationTolerance
{
    public class SetDynamicRepeatabilityStadardDeviationToleranceCommandHandler : IRequestHandler<SetDynamicRepeatabilityStadardDeviationToleranceCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// The same repository loads the aggregate by test id and stores it again after the change.
        /// </summary>
        private IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private IDynamicTestInitialSetupDataReadModelRepository _initialDataRepo;
        private IDynamicRepeatabilityCalculationsService _dynamicRepeatabilityCalculationsService;
        public SetDynamicRepeatabilityStadardDeviationToleranceCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository
            , IAwiccToleranceService awiccToleranceService
            , IDynamicTestInitialSetupDataReadModelRepository initDataRepo
            , IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService)
        {
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _initialDataRepo = initDataRepo ?? throw new ArgumentNullException(nameof(initDataRepo));
            _dynamicRepeatabilityCalculationsService = dynamicRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicRepeatabilityStadardDeviationToleranceCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The setup data is read before any validation because its weighing type is validated
            // first and its configured belt speed goes to the aggregate; this call takes conveyor
            // before lane, while CertificateTestId.Create below takes lane before conveyor.
            var initialData = await _initialDataRepo.GetInitialSetupData(request.Stage, request.ArticleId, request.ConveyorNumber, request.LaneNumber, AwiccTestName.DREP.Name, cancellationToken)
                .ConfigureAwait(false);

            // If the weighing type, stage or test id cannot be created, or the test cannot be
            // loaded, Bind skips every later step and returns that failure.
            return await AutomaticWeighingType.Create(initialData.AutomaticWeighingType)
                .Bind(weighingType => CertificateStage.Create(request.Stage)
                    .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber))
                    .Bind(testId => _dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken)
                    .Check(test => test.SetStandardDeviationTolerance(request.StandardDeviationTolerance, _dynamicRepeatabilityCalculationsService, weighingType, initialData.ConfiguredBeltSpeed))
                    .Check(test => _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, updateStorage: true)))
                    .AsUnit())
                .ConfigureAwait(false);
        }
    }
}
