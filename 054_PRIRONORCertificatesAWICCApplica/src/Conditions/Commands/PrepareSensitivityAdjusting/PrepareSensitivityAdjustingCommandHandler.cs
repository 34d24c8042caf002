/*
 * Prepares the stored sensitivity-adjusting record for the certificate stage named in the command.
 * The stage text is validated first. On the final stage, the stored record is only marked as
 * having its tests completed. On any other stage, the performing stages are re-read from the
 * certificate read model and applied to the stored record or a new one; the record is marked
 * completed if progress shows a static or dynamic test for that stage, and then saved. A failed
 * step ends the chain, and a success is reduced to Unit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.PrepareSensitivityAdjusting
{
    public sealed class PrepareSensitivityAdjustingCommandHandler : IRequestHandler<PrepareSensitivityAdjustingCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Supplies the existing record in both branches and receives the save in the non-final
        /// branch.
        /// </summary>
        private readonly ISensitivityAdjustingRepository _repository;
        private readonly ICertificateReadModelRepository _certificateRepository;
        private readonly IProgressRepositoryReadModel _progressRepository;

        public PrepareSensitivityAdjustingCommandHandler(
            ISensitivityAdjustingRepository repository,
            ICertificateReadModelRepository certificateRepository,
            IProgressRepositoryReadModel progressRepository
        )
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _progressRepository = progressRepository ?? throw new ArgumentNullException(nameof(progressRepository));
        }

        /// <summary>
        /// Returns a failed result rather than throwing when CertificateStage.Create rejects the
        /// stage text or a Result-returning step fails; only a null request throws here.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(PrepareSensitivityAdjustingCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The MapIf and BindIf conditions are complementary, so exactly one branch runs. The
            // final-stage branch reads the stored record's value directly and neither re-evaluates
            // stages nor saves.
            return ValidationStateBuilder.AsUnit(
                CertificateStage.Create(request.Stage)
                     .Bind(current => 
                        _repository.GetAsMaybeAsync(cancellationToken)
                        .MapIf(
                        current == CertificateStage.Final,
                        adj => adj.GetValueOrThrow().WithTestsCompleted(current))
                        .BindIf(current != CertificateStage.Final, async existing =>
                        {
                            // When no record is stored yet, a new one is created from the
                            // evaluated stages; otherwise the stored one is updated with them.
                            Task<Result<SensitivityAdjusting, IValidationState>> adjusted = _certificateRepository
                            .EvaluatePerformingStages(cancellationToken)
                            .Bind(stages =>
                                existing.Match(
                                    adj => ValidationStateBuilder.Pure(adj.InStages(stages)),
                                    () => (Result<SensitivityAdjusting, IValidationState>)SensitivityAdjusting.Create().InStages(stages)
                                )
                            );

                            // Check awaits the save for its success or failure but keeps the
                            // record as the value. The record is then wrapped in a Maybe to match
                            // the type of the final-stage branch.
                            return await adjusted
                                .Map(async adj =>
                                {
                                    // Static progress is checked first, and the dynamic query runs
                                    // only when no static test is found; either hit marks the
                                    // current stage's tests as completed.
                                    if (await _progressRepository.IsAnyStaticTestPerformed(current, cancellationToken).ConfigureAwait(false))
                                        return adj.WithTestsCompleted(current);
                                    if (await _progressRepository.IsAnyDynamicTestPerformed(current, cancellationToken).ConfigureAwait(false))
                                        return adj.WithTestsCompleted(current);
                                    // With no test performed on this stage, the record is saved
                                    // with only the evaluated stages applied.
                                    return adj;
                                })
                                .Check(adj => _repository.AddOrUpdateAsync(adj, cancellationToken))
                                .Map(adj => Maybe.From(adj))
                                .ConfigureAwait(false);
                        }))
            );
        }
    }
}
