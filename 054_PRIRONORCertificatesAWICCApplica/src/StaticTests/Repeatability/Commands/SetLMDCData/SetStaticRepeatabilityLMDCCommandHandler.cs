/*
 * Stores the indications captured by the LMDC for a static repeatability test. The incoming
 * weighing records are mapped to candidates. The current certificate supplies the stage, which is
 * used with lane, conveyor and range to find the test. The aggregate then takes the candidates and
 * runs the test calculations. On success the test's domain events are dispatched and cleared, and
 * once the test has been loaded it is sent on and saved whether or not the indications were
 * accepted.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using ISFS.Core;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetLMDCData
{
    /// <summary>
    /// Comando Handler para <see cref="SetStaticRepeatabilityLMDCCommand"/>.
    /// </summary>
    public class SetStaticRepeatabilityLMDCCommandHandler : IRequestHandler<SetStaticRepeatabilityLMDCCommand
        , Result<Unit, IValidationState>>
    {
        /// <summary>
        /// These fields are assigned only in the constructor, which rejects a null for each of
        /// them.
        /// </summary>
        private IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        private ICertificateRepository _certificatesInitializationRepository;
        private IDomainEventDispatcher _domainEventDispatcher;
        private ITypeMapper _typeMapper;
        private IStaticRepeatabilityCalculationsService _staticRepeatabilityCalculationService;

        /// <summary>
        /// Constructor de la clase <see cref="SetStaticRepeatabilityLMDCCommandHandler"/>.
        /// </summary>
        /// <param name="staticRepeatabilityRepository">Repositorio de prueba de repetibilidad estática.</param>
        /// <param name="typeMapper">Mapeador de tipos.</param>
        /// <param name="certificatesInitializationRepository">Repositorio de los certificados iniciales.</param>
        /// <param name="staticRepeatabilityCalculationService">Servicio con los cálculos de la prueba.</param>
        /// <param name="domainEventDispatcher">Servicio para el envío de eventos de dominio.</param>
        public SetStaticRepeatabilityLMDCCommandHandler(IStaticRepeatabilityRepository staticRepeatabilityRepository,
            ITypeMapper typeMapper, ICertificateRepository certificatesInitializationRepository,
            IStaticRepeatabilityCalculationsService staticRepeatabilityCalculationService,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _staticRepeatabilityRepository = staticRepeatabilityRepository
                                             ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository
                ?? throw new ArgumentNullException(nameof(certificatesInitializationRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher
                                     ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _staticRepeatabilityCalculationService = staticRepeatabilityCalculationService
                                                     ?? throw new ArgumentNullException(
                                                         nameof(staticRepeatabilityCalculationService));
        }

        /// <inheritdoc />
        public Task<Result<Unit, IValidationState>> Handle(SetStaticRepeatabilityLMDCCommand request
            , CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Mapping runs before anything is loaded, so it happens even when the certificate or
            // test lookup later fails.
            var indicationsCandidate = _typeMapper
                .Map<IEnumerable<WeighingIndicationRecordDto>, IEnumerable<LMDCIndicationCandidate>>(request
                    .Indications);

            // The stage comes from the certificate's current stage rather than from the request.
            // If the certificate lookup, the id creation or the test lookup fails, or no test
            // exists, then SetLMDCIndications, the events and the save are all skipped.
            return _certificatesInitializationRepository.GetAsync(cancellationToken)
                .Bind(cert =>
                    StaticRepeatabilityTestId.Create(cert.Stages.Current, request.LaneNumber,
                        request.ConveyorNumber,
                        request.RangeNo)).Bind(testId =>
                    _staticRepeatabilityRepository.GetAsync(testId, cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero().Error).Bind(
                    test => test.SetLMDCIndications(indicationsCandidate, _staticRepeatabilityCalculationService)
                        .Tap(() =>
                        {
                            // This runs only when SetLMDCIndications succeeds, and events are
                            // dispatched before the clear below because clearing first would leave
                            // nothing to send.
                            test.DomainEvents.ForEach(d => _domainEventDispatcher.Dispatch(d));
                        })
                        .Tap(() =>
                        {
                            // Clearing after the dispatch means the test that is saved below no
                            // longer carries events that have already been sent.
                            test.ClearDomainEvents();
                        })
                    // Enviamos la prueba a AWI y la guardamos.
                        .Finally(async result =>
                        {
                            // Finally runs for both a successful and a failed SetLMDCIndications
                            // result, so the test is sent and saved even when the indications were
                            // rejected.
                            test.SendTestToAWI(false);
                            await _staticRepeatabilityRepository.AddOrUpdateElementAsync(test, cancellationToken, true)
                                .ConfigureAwait(false);
                            // The result of SetLMDCIndications is passed through unchanged, so a
                            // failure still reaches the caller after the save has completed.
                            return result;
                        })
                ).AsUnit();
        }
    }
}
