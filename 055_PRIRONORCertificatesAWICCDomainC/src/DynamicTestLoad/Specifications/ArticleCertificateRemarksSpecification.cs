/*
 * Validates a certificate-remarks candidate against the current dynamic test load. It loads the
 * aggregate from the repository and passes it, with the project setting that disables fixed and
 * open remarks, to ArticleCertificateRemarks.Validate.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;


namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Specifications
{
    public sealed class ArticleCertificateRemarksSpecification :
    ISpecification<ArticleCertificateRemarksCandidate>
    {
        readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;
        private readonly IAwiccProjectSettings _awiccProjectSettings;

        public ArticleCertificateRemarksSpecification(IDynamicTestLoadRepository dynamicTestLoadRepository, IAwiccProjectSettings awiccProjectSettings)
        {
            _dynamicTestLoadRepository = dynamicTestLoadRepository;
            _awiccProjectSettings = awiccProjectSettings;
        }
        /// <summary>
        /// The candidate must be non-null; null throws ArgumentNullException before any repository
        /// access.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(ArticleCertificateRemarksCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            // This blocks the calling thread until the asynchronous load and validation finish,
            // and it uses CancellationToken.None, so the load cannot be cancelled. Bind runs
            // Validate only when GetAsync succeeds; a failed load passes its validation state
            // through unchanged.
            return
        _dynamicTestLoadRepository.GetAsync(System.Threading.CancellationToken.None).
        Bind(x => ArticleCertificateRemarks.Validate(candidate, x, _awiccProjectSettings.DisableFixedAndOpenRemarks)).GetAwaiter().GetResult();
        }
    }
}
