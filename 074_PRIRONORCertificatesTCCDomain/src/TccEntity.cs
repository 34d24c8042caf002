/*
 * Domain entities collect domain events in a private list through AddEvent, expose them read-only
 * through DomainEvents, and pass them to an IDomainEventDispatcher in DispatchEvents.
 * DispatchEvents copies the list, empties it, and then awaits each dispatch in the order the
 * events were added. The non-generic subclass fixes the id type to CertificateId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.TCC.Domain
{
    /// <inheritdoc cref="Entity" />
    /// <inheritdoc cref="IEntity" />
    [SuppressMessage("ReSharper", "InconsistentNaming"), SuppressMessage("ReSharper", "PublicConstructorInAbstractClass")]
    public abstract class TccEntity<TId> : Entity<TId>, IEntity
        where TId : IComparable<TId>
    {
        #region Fields (private)

        /// <summary>
        /// Owned by the entity and never replaced. DomainEvents returns this same list, so a caller
        /// holding it sees later additions and the clearing.
        /// </summary>
        private readonly List<DomainEvent> _domainEvents = new List<DomainEvent>();

        #endregion Fields (private)

        #region Constructors

        /// <inheritdoc />
        protected TccEntity()
        {
        }

        /// <inheritdoc />
        protected TccEntity(TId id) : base(id)
        {
        }

        #endregion Constructors

        #region Properties (public)

        /// <inheritdoc />
        public virtual IReadOnlyCollection<DomainEvent> DomainEvents => _domainEvents;

        #endregion Properties (public)

        #region Methods (public)

        /// <inheritdoc />
        public async Task DispatchEvents(IDomainEventDispatcher dispatcher, CancellationToken cancellationToken = default)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            // The copy is needed because ClearEvents empties the very list DomainEvents wraps.
            // Looping over DomainEvents directly after clearing would dispatch nothing.
            var _ = DomainEvents.ToList();

            // Events leave the entity before any is dispatched. If a dispatch throws, the events
            // after it in the copy are neither sent nor kept.
            ClearEvents();

            foreach (var @event in _)
            {
                // Dispatches run one at a time, never in parallel, each receiving the same
                // cancellation token.
                await dispatcher.DispatchAsync(@event, cancellationToken).ConfigureAwait(false);
            }
        }

        #endregion Methods (public)

        #region Methods (internal)

        /// <summary>
        /// Internal and virtual, so only this assembly calls or overrides it; DispatchEvents relies
        /// on it to drop the pending events.
        /// </summary>
        internal virtual void ClearEvents()
        {
            _domainEvents.Clear();
        }

        #endregion Methods (internal)

        #region Methods (protected)

        /// <summary>Add Domain event yielded be this Entity</summary>
        protected void AddEvent<TDomainEvent>(TDomainEvent @event) where TDomainEvent : DomainEvent
        {
            // No null or duplicate check; the order of addition is the order of dispatch.
            _domainEvents.Add(@event);
        }

        #endregion Methods (protected)
    }

    /// <summary>Entity with predefined Id type</summary>
    public abstract class TccEntity : TccEntity<Certificates.Shared.Types.CertificateId>
    {
        /// <inheritdoc />
        protected TccEntity()
        {
        }
    }
}
