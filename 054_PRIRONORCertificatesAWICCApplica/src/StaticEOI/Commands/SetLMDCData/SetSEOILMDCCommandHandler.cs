/*
 * Applies weighing indication records from an incoming test order to a static test and saves it.
 * The records are mapped to candidates first. The stored certificate then supplies the current
 * stage, which together with the lane and conveyor from the request identifies the test to load.
 * Once the test is loaded, its domain events are dispatched and cleared only if setting the
 * indications succeeds. The send flag reset and the save run on success and failure alike, while a
 * failure to load the certificate, build the id or load the test skips all of this.
 */
using NorreRo.Common.Domain.Extensions;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetLMDCData
{
    /// <summary>
    /// Validation failures come back as the error side of the result rather than as exceptions.
    /// </summary>
    public class SetSEOILMDCCommandHandler : IRequestHandler<SetSEOILMDCCommand, Result<Unit, IValidationState>>
    {
        private ISEOITestRepository _seoiTestRepository;
        private ICertificateRepository _certificatesInitializationRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private ITypeMapper _typeMapper;

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException at
        /// construction instead of failing later inside Handle.
        /// </summary>
        public SetSEOILMDCCommandHandler(ISEOITestRepository seoiTestRepository, ITypeMapper typeMapper, ICertificateRepository certificatesInitializationRepository, IDomainEventDispatcher domainEventDispatcher)
        {
            _seoiTestRepository = seoiTestRepository ?? throw new ArgumentNullException(nameof(seoiTestRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException(nameof(certificatesInitializationRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetSEOILMDCCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Mapping runs before any lookup, so it happens even when the test is never found; a
            // null TestOrder or TestExecution hands null to the mapper through the
            // null-conditional operators.
            var indicationsCandidate = _typeMapper.Map<IEnumerable<WeighingIndicationRecordDto>, IEnumerable<LMDCIndicationCandidate>>(request.TestOrder?.AWITestOrderResponse.Test.TestExecution?.WeighingIndicationRecords);

            return ValidationStateBuilder.AsUnit(_certificatesInitializationRepository.GetAsync(cancellationToken)
                                                               .Bind(cert => StaticTestId.Create(cert.Stages.Current, request.State.LaneNumber, request.State.ConveyorNumber))
                                                               .Bind(testId => _seoiTestRepository.GetAsync(testId, cancellationToken)
                                                                .Bind(test => test.SetLMDCIndications(indicationsCandidate)
                                                                                  .Tap(() => test.DomainEvents.ForEach(d => _domainEventDispatcher.Dispatch(d)))
                                                                                  .Tap(() => test.ClearDomainEvents())
                                                                                  .Finally(async result =>
                                                                                  {
                                                                                      // Finally runs whether SetLMDCIndications succeeded
                                                                                      // or failed, so the test is marked as not sent and
                                                                                      // saved even when the indications are rejected.
                                                                                      test.SendTestToAWI(false);

                                                                                      await _seoiTestRepository.AddOrUpdateElementAsync(test, cancellationToken).ConfigureAwait(false);

                                                                                      // The indications result is returned unchanged, so a
                                                                                      // rejected set still reports its validation failure
                                                                                      // after the save.
                                                                                      return result;
                                                                                  }))));
        }
    }
}
