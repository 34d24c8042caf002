/*
 * Records LMDC weighing indications for a dynamic repeatability test, runs its calculations and
 * stores the test. The request's indication DTOs are mapped to candidates. The test is found by
 * the current certificate stage plus article, lane and conveyor, and that test's initial setup
 * data supplies the automatic weighing type and configured belt speed. Once the weighing type is
 * valid, the test is saved whether or not the indications were accepted. Domain events are
 * dispatched only when they are accepted.
 */
using NorreRo.Common.Domain.Extensions;
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetLMDCData
{
    public class SetDynamicRepeatabilityLMDCCommandHandler :
        IRequestHandler<SetDynamicRepeatabilityLMDCCommand, Result<Unit, IValidationState>>
    {
        private IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTestRepository;
        private ICertificateRepository _certificatesInitializationRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private IDynamicRepeatabilityCalculationsService _dynamicRepeatabilityCalculationsService;
        private IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private ITypeMapper _typeMapper;
        public SetDynamicRepeatabilityLMDCCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
            ITypeMapper typeMapper,
            ICertificateRepository certificatesInitializationRepository,
            IDomainEventDispatcher domainEventDispatcher,
            IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository)
        {
            this._dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository
                                        ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ??
                                                    throw new ArgumentNullException(nameof(certificatesInitializationRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ??
                                                              throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicRepeatabilityCalculationsService = dynamicRepeatabilityCalculationsService ??
                                                       throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
        }

        /// <summary>
        /// A failure in the certificate, test id, test lookup, setup data or weighing type step
        /// returns that error before anything is saved.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicRepeatabilityLMDCCommand request, CancellationToken cancellationToken)
        {
            if (request==null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Mapping happens before any lookup, so it runs even when the test later turns out not
            // to exist.
            var indicationsCandidate =  _typeMapper.Map<IEnumerable<PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC.WeighingIndicationRecordDto>, IEnumerable<LMDCIndicationCandidate>>(request.Indications);
            // The test id is built once and reused both to load the test and to query setup data
            // under the DREP test name.
            return await (await _certificatesInitializationRepository.GetAsync(cancellationToken)
                             .Bind(cert => CertificateTestId.Create(cert.Stages.Current, request.ArticleId, request.LaneNumber, request.ConveyorNumber)))
                .Bind(async testId =>
                {
                    return await _dynamicRepeatabilityTestRepository.GetAsync(testId,cancellationToken)
                        .Bind(test => PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.Pure()
                        .Map(_ => _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(testId.Stage.Name, testId.ArticleId, testId.ConveyorNumber, testId.LaneNumber, AwiccTestName.DREP.Name,cancellationToken))
                        .Bind(async initData =>
                        {
                            // An unknown weighing type in the setup data stops the chain here with
                            // its error, and this handler neither changes nor saves the test.
                            var lmdcResult = AutomaticWeighingType.Create(initData.AutomaticWeighingType).Bind(automaticWeighingType =>
                            {
                                // The calculation service, weighing type and belt speed feed the
                                // test's own indication processing. On success, each pending
                                // domain event is dispatched and the list is then cleared, so the
                                // same events are not dispatched again from this test instance.
                                return 
                                    test.SetLMDCIndications(indicationsCandidate,
                                    _dynamicRepeatabilityCalculationsService, automaticWeighingType, initData.ConfiguredBeltSpeed)
                                    .Tap(()=>test.DomainEvents.ForEach(d =>
                                    {
                                        _domainEventDispatcher.Dispatch(d);
                                    }))
                                    .Tap(()=> test.ClearDomainEvents())
                                    .Finally(async result =>
                                    {
                                        test.SendTestToAWI(false); // The send-to-AWI action is not performed now. The test will be sent to the AWI when all measures were gathered
                                        
                                        // Finally runs for both outcomes of the indication step,
                                        // so a rejected set of indications still saves the test
                                        // with its send flag turned off.
                                        var saveResult = await _dynamicRepeatabilityTestRepository.AddOrUpdateElementAsync(test,cancellationToken,true).ConfigureAwait(false);
                                        // A successful calculation with a failed save returns the
                                        // save error. A failed calculation keeps its own error
                                        // even if the save also failed. Two successes return the
                                        // calculation result.
                                        return result.IsSuccess && saveResult.IsFailure
                                            ? Result.Failure<Unit, IValidationState>(saveResult.Error)
                                            : result;
                                    });
                            });
                            // Awaiting here unwraps the task produced by Finally, so the outer
                            // Bind receives a plain result.
                            return await lmdcResult;
                        }));
                }).ConfigureAwait(false);
        }
    }
}
