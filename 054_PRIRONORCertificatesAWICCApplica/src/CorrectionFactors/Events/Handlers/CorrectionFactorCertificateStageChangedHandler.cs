/*
 * When the as-left certificate stage starts, loads every stored correction factor, sets each one's
 * as-left default value for the AsLeft stage, and writes the whole collection back in one call.
 * Loading, updating and saving run in that order through one repository.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Common.ValueObjects;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;

using Castle.Core.Internal;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Events.Handlers
{
    /// <summary>
    /// Handles the start of the as-left certificate stage and updates the correction factors accordingly.
    /// </summary>
    public record CorrectionFactorCertificateStageChangedHandler : INotificationHandler<AsLeftStageStartedEvent>
    {
        /// <summary>
        /// The same repository is used both to load and to save, so the factors changed in memory
        /// are the ones persisted.
        /// </summary>
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        /// <param name="correctionFactorRepository">Repository holding the correction factors.</param>
        public CorrectionFactorCertificateStageChangedHandler(ICorrectionFactorRepository correctionFactorRepository)
        {
            _correctionFactorRepository = correctionFactorRepository
                ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        }

        public Task Handle(AsLeftStageStartedEvent notification, CancellationToken cancellationToken)
        {
            // Tap and Check from CSharpFunctionalExtensions run only after a successful step, so a
            // failed load skips both the update and the save.
            return _correctionFactorRepository.GetAllAsync(cancellationToken)
                .Tap(coll =>
                {
                    coll.ForEach(cf =>
                    {
                        // The stage name is passed to the factor, which decides what its as-left
                        // default becomes.
                        cf.SetAsLeftDefaultValue(CertificateStage.AsLeft.Name);
                    });
                })
                .Check(cfList =>
                    _correctionFactorRepository.AddOrUpdateCollectionAsync(
                        cfList,
                        cancellationToken));
        }
    }
}
