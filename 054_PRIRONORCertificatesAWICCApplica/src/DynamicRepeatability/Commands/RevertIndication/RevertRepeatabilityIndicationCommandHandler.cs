/*
 * Reverts one indication of a stored dynamic repeatability test and saves the test. Handle reads
 * the DREP initial setup data, validates the request's stage and builds a CertificateTestId from
 * it. It then loads the test aggregate, creates the automatic weighing type from the setup data,
 * and calls RevertValue with the indication id, conveyor, services and configured belt speed.
 * Every step returns a Result, so the first failure skips the rest and is returned as the
 * validation state, while success yields Unit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.RevertIndication
{
    public class RevertRepeatabilityIndicationCommandHandler : IRequestHandler<RevertRepeatabilityIndicationCommand, Result<Unit, IValidationState>>
    {
        #region Atributos

        private readonly IDynamicRepeatabilityTestRepository _repeatabilityTestRepository;
        /// <summary>
        /// This service and the indication service are passed into RevertValue, and the handler
        /// does not call them itself.
        /// </summary>
        private readonly IDynamicRepeatabilityCalculationsService _calculationService;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IAWIIndicationService _indicationService;

        #endregion

        #region Constructores

        /// <summary>
        /// Each dependency is required, and a null one throws ArgumentNullException.
        /// </summary>
        public RevertRepeatabilityIndicationCommandHandler(
            IDynamicRepeatabilityTestRepository repeatabilityTestRepository,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDynamicRepeatabilityCalculationsService calculationService,
            IAWIIndicationService indicationService)
        {
            _repeatabilityTestRepository = repeatabilityTestRepository ?? throw new ArgumentNullException(nameof(repeatabilityTestRepository));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        #endregion

        #region Manejadores

        public async Task<Result<Unit, IValidationState>> Handle(
            RevertRepeatabilityIndicationCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of being returned as a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Read with the raw stage value from the request, before CertificateStage.Create
            // validates it below. Its AutomaticWeighingType and ConfiguredBeltSpeed feed
            // RevertValue.
            var testSetupData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(
                request.CertificateTestId.Stage,
                request.CertificateTestId.ArticleId,
                request.CertificateTestId.ConveyorNumber,
                request.CertificateTestId.LaneNumber,
                AwiccTestName.DREP.Name,
                cancellationToken).ConfigureAwait(false);

            // CertificateStage.Create and CertificateTestId.Create turn the raw request values
            // into value objects, and an invalid stage or id stops the chain before the repository
            // is queried. CertificateTestId.Create takes the article, lane and conveyor in that
            // order. The save runs only if RevertValue succeeded, because Check passes a failure
            // through and skips what follows.
            return await CertificateStage.Create(request.CertificateTestId.Stage)
                .Bind(stage => 
                    CertificateTestId.Create(stage, 
                    request.CertificateTestId.ArticleId,
                    request.CertificateTestId.LaneNumber,
                    request.CertificateTestId.ConveyorNumber))
                .Bind(async testId => await _repeatabilityTestRepository.GetAsync(testId, cancellationToken)
                    .Bind(test => 
                        AutomaticWeighingType.Create(testSetupData.AutomaticWeighingType)
                            .Check(automaticweighingType =>
                                test.RevertValue(request.IndicationId, _indicationService, request.CertificateTestId.ConveyorNumber, _calculationService, automaticweighingType, testSetupData.ConfiguredBeltSpeed))
                            .Check(_=> _repeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, updateStorage: true))
                            .AsUnit()))
                .ConfigureAwait(false);
        }
        #endregion
    }
}
