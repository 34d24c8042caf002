/*
 * Stores a certificate summary sent as a DTO. Handle maps the DTO to a CertificateSummaryCandidate
 * with ITypeMapper and builds the aggregate through CertificateSummary.Create. Only when that
 * succeeds does it pass the aggregate to AddOrUpdateAsync, because Bind skips the save after a
 * failed Create and returns that failure.
 */
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.SetCertificateSummary
{
    #region Command Handler

    public class SetCertificateSummaryCommandHandler : IRequestHandler<SetCertificateSummaryCommand, CSharpFunctionalExtensions.Result<Unit, IValidationState>>
    {
        private readonly ICertificateSummaryRepository _repository;
        private readonly ITypeMapper _typeMapper;

        public SetCertificateSummaryCommandHandler(ICertificateSummaryRepository repository, ITypeMapper typeMapper)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetCertificateSummaryCommand request, CancellationToken cancellationToken)
        {
            // A null command counts as a caller error, so it throws instead of returning a
            // validation state.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The repository's result becomes the handler's result directly, so a failed save
            // reaches the caller as its validation state.
            return await CertificateSummary.Create(_typeMapper.Map<CertificateSummaryDto, CertificateSummaryCandidate>(request.SummaryDto))
                .Bind(async cs => await _repository.AddOrUpdateAsync(cs, cancellationToken, true, false).ConfigureAwait(false))
                .ConfigureAwait(false);
        }
    }

    #endregion
}
