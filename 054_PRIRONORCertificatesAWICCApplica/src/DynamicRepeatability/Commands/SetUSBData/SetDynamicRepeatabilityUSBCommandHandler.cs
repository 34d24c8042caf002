/*
 * Stores the indications that a dynamic repeatability test received over USB. The handler maps the
 * request's indication DTOs into candidates. It builds the test's id from the certificate's
 * current stage and the request's article, lane and conveyor. It then loads the test and its
 * initial setup data and lets the test apply the indications. Each step returns a Result, so the
 * first failure skips the steps after it. Domain events are dispatched only when the indications
 * are accepted. Once the test is loaded and the weighing type is valid, the test is sent on and
 * saved whatever the outcome.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetUSBData {
    /// <summary>
    /// MediatR handler whose success value is Unit and whose failure carries the validation state
    /// from the step that rejected the request.
    /// </summary>
    public class
        SetDynamicRepeatabilityUSBCommandHandler : IRequestHandler<SetDynamicRepeatabilityUSBCommand,
            CSharpFunctionalExtensions.Result<Unit, IValidationState>> {
        private IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private ICertificateRepository _certificatesInitializationRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        /// <summary>
        /// The handler never calls the calculation service itself; it only passes it into the
        /// test's SetUSBIndications.
        /// </summary>
        private IDynamicRepeatabilityCalculationsService _dynamicRepeatabilityCalculationsService;
        private IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private ITypeMapper _typeMapper;


        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException here
        /// instead of failing later inside Handle.
        /// </summary>
        public SetDynamicRepeatabilityUSBCommandHandler(
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
            ITypeMapper typeMapper,
            ICertificateRepository certificatesInitializationRepository,
            IDomainEventDispatcher domainEventDispatcher,
            IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository
        )
        {
            _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ??
                                                  throw new ArgumentNullException(
                                                      nameof(dynamicRepeatabilityTestRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ??
                                                    throw new ArgumentNullException(
                                                        nameof(certificatesInitializationRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher =
                domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ??
                                                              throw new ArgumentNullException(
                                                                  nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicRepeatabilityCalculationsService = dynamicRepeatabilityCalculationsService ??
                                                       throw new ArgumentNullException(
                                                           nameof(dynamicRepeatabilityCalculationsService));
        }

        /// <summary>
        /// A null request throws, while every other problem comes back as a failed Result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicRepeatabilityUSBCommand request,
            CancellationToken cancellationToken)
        {
            if (request == null) {
                throw new ArgumentNullException(nameof(request));
            }

            // The mapping runs before any repository call, so it happens even when a later step
            // fails.
            IEnumerable<LMDCIndicationCandidate> indicationsCandidate =
                _typeMapper.Map<IEnumerable<IndicationUSBDataDto>, IEnumerable<LMDCIndicationCandidate>>(
                    request.Indications);

            // The current stage is part of the test id, so the same article, lane and conveyor
            // point to whichever test belongs to that stage. The setup data is read with the id's
            // stage name, article, conveyor and lane and the DREP test name. Its weighing type
            // string must pass AutomaticWeighingType.Create before the test sees it, and its
            // configured belt speed is passed through unchanged.
            return await this._certificatesInitializationRepository.GetAsync(cancellationToken)
                .Bind(cert =>
                    CertificateTestId.Create(cert.Stages.Current, request.ArticleId, request.LaneNumber,
                        request.ConveyorNumber)
                )
                .Bind(testId => this._dynamicRepeatabilityTestRepository.GetAsync(testId, cancellationToken)
                    .Bind(test => ValidationStateBuilder.Pure()
                        .Map(_ => this._dynamicTestInitialSetupDataReadModelRepository
                            .GetInitialSetupData(testId.Stage.Name, testId.ArticleId,
                                testId.ConveyorNumber, testId.LaneNumber,
                                AwiccTestName.DREP.Name, cancellationToken))
                        .Bind(initData =>
                            AutomaticWeighingType.Create(initData.AutomaticWeighingType).Bind(
                                automaticWeighingType =>
                                    test.SetUSBIndications(
                                            indicationsCandidate, _dynamicRepeatabilityCalculationsService,
                                            automaticWeighingType, initData.ConfiguredBeltSpeed).Tap(() => {
                                            // This runs only when SetUSBIndications succeeds. The
                                            // next Tap clears the events after they are
                                            // dispatched, so the test carries none of them when it
                                            // is saved below.
                                            test.DomainEvents.ForEach(d => _domainEventDispatcher.Dispatch(d));
                                        })
                                        .Tap(() => { test.ClearDomainEvents(); })
                                        .Finally(async result => {
                                            // Finally runs whether SetUSBIndications succeeded or
                                            // failed. So once the test is loaded and the weighing
                                            // type is valid, the test is always sent to AWI and
                                            // saved, and the original result is passed back
                                            // unless the save fails after accepted indications.
                                            test.SendTestToAWI();
                                            // The save comes after SendTestToAWI, so the stored
                                            // test includes whatever that call changed.
                                            var saveResult = await _dynamicRepeatabilityTestRepository
                                                .AddOrUpdateElementAsync(test, cancellationToken)
                                                .ConfigureAwait(false);
                                            // If the indications were accepted but the save fails,
                                            // the save error is returned. If the indications were
                                            // rejected, that rejection is returned whatever the
                                            // save did, so a save error is not reported in that
                                            // case.
                                            return result.IsSuccess && saveResult.IsFailure
                                                ? CSharpFunctionalExtensions.Result.Failure<Unit, IValidationState>(saveResult.Error)
                                                : result;
                                        })))))
                .ConfigureAwait(false);
        }
    }
}
