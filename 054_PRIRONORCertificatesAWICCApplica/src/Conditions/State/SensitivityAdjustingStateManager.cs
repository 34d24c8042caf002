/*
 * Evaluates the editable state of a SensitivityAdjustingDto by wrapping it in a
 * SensitivityAdjustingState. That state is built from the certificate's current stage and from
 * whether any test has been run at that stage. Both values are loaded on the first call and cached
 * in fields for the life of the instance. Later calls reuse them even if the stage or the test
 * progress has since changed.
 */
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State
{
    /// <summary>
    /// Sensitivity Adjusting object Manager.
    /// </summary>
    /// <seealso cref="StateManagerEvaluator{SensitivityAdjustingDto}" />
    public sealed class SensitivityAdjustingStateManager : StateManagerEvaluator<SensitivityAdjustingDto>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IProgressRepositoryReadModel _progressRepository;
        /// <summary>
        /// Stays null until the first evaluation loads it. Together with _testsCompleted, it forms
        /// the per-instance cache.
        /// </summary>
        private CertificateStage _stage;
        private bool? _testsCompleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="SensitivityAdjustingStateManager"/> class.
        /// </summary>
        /// <param name="certificateRepository">The certificate repository.</param>
        /// <param name="progressRepository">The progress repository.</param>
        /// <exception cref="ArgumentNullException"/>
        public SensitivityAdjustingStateManager(
            ICertificateRepository certificateRepository,
            IProgressRepositoryReadModel progressRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _progressRepository = progressRepository ?? throw new ArgumentNullException(nameof(progressRepository));
        }

        /// <inheritdoc />
        public override async Task<SensitivityAdjustingDto> EvaluateObjectState(SensitivityAdjustingDto dto, CancellationToken cancellationToken = default)
        {
            if (_stage is null)
            {
                var certificateResult = await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false);
                // Value is read without checking the result, so the certificate lookup must
                // succeed. Reading Value from a failed result throws.
                _stage = certificateResult.Value.Stages.Current;
            }

            if (_testsCompleted is null)
            {
                var anyStatic = await _progressRepository.IsAnyStaticTestPerformed(_stage, cancellationToken).ConfigureAwait(false);

                // The dynamic check runs only when no static test was found, because one performed
                // test of either kind is enough.
                if (!anyStatic)
                {
                    anyStatic = await _progressRepository.IsAnyDynamicTestPerformed(_stage, cancellationToken).ConfigureAwait(false);
                }

                _testsCompleted = anyStatic;
            }

            // When the cached flag is true, for example after one dynamic test and no static test,
            // the state turns adjusting off whatever the DTO's stage is.
            return await base.EvaluateObjectState(new SensitivityAdjustingState(dto, _stage.Name, _testsCompleted.Value), cancellationToken).ConfigureAwait(false);
        }
    }
}
