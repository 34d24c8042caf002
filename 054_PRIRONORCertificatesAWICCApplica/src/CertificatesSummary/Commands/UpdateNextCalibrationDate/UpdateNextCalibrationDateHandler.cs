/*
 * Updates the next calibration date on the performed-action-dates aggregate from a request DTO and
 * saves it. Handle loads the aggregate and maps the DTO to a domain candidate. The aggregate then
 * validates and applies the candidate, and the aggregate is persisted only if that succeeds.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

using CheckResult = CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.UpdateNextCalibrationDate
{
    public class UpdateNextCalibrationDateHandler : 
        IRequestHandler<UpdateNextCalibrationDateCommand, Result<Unit, IValidationState>>
    {
        private readonly IPerformedActionDatesRepository _performedActionDatesRepository;
        private readonly ITypeMapper _typeMapper;


        /// <summary>
        /// Both dependencies must be non-null; a null argument throws ArgumentNullException here.
        /// </summary>
        public UpdateNextCalibrationDateHandler(IPerformedActionDatesRepository performedActionDatesRepository,
            ITypeMapper typeMapper)
        {
            _performedActionDatesRepository = performedActionDatesRepository
                ?? throw new ArgumentNullException(nameof(performedActionDatesRepository));

            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<Unit, IValidationState>> Handle(UpdateNextCalibrationDateCommand request,
            CancellationToken cancellationToken)
        {
            // Pure wraps the mapped candidate in a success so it can join the Bind chain. If
            // loading fails, or UpdateNextCalibrationDate returns a failed validation state, Bind
            // and Check stop there and nothing is written. On success, the loaded aggregate
            // itself, not the candidate, is passed to AddOrUpdateAsync.
            return await _performedActionDatesRepository.GetAsync(cancellationToken)
                .Bind(dObj => 
                    ValidationStateBuilder.Pure(_typeMapper.Map<PerformedActionsDatesDto, PerformedActionsDatesCandidate>(request.PerformedActionsDates))
                        .Bind(mapped => dObj.UpdateNextCalibrationDate(mapped)
                            .Check(_ => _performedActionDatesRepository.AddOrUpdateAsync(dObj, cancellationToken)))
                ).ConfigureAwait(false);
        }
    }
}
