/*
 * Deletes every stored correction factor when the Skip As Found option is chosen, leaving the
 * repository empty for the stages that follow.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events;
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Events.Handlers
{
    /// <summary>
    /// Handles the event when "Skip As Found" is selected.
    /// </summary>
    public record SkipAsFoundSelectedHandler : INotificationHandler<SkipAsFoundSelectedEvent>
    {
        /// <summary>
        /// Taken from the constructor, which throws if it is null.
        /// </summary>
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        /// <param name="correctionFactorRepository">Repository holding the correction factors.</param>
        public SkipAsFoundSelectedHandler(ICorrectionFactorRepository correctionFactorRepository)
        {
            _correctionFactorRepository = correctionFactorRepository
            ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        }

        public Task Handle(SkipAsFoundSelectedEvent notification, CancellationToken cancellationToken)
        {
            // The event's own data is not read; any such notification clears all factors, whatever
            // it carries.
            return _correctionFactorRepository.RemoveAllAsync(cancellationToken);
        }
    }
}
