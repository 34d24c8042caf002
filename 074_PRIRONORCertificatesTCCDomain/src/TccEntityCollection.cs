/*
 * An entity that also acts as a read-only collection of child items. Count and enumeration both
 * delegate to whatever a subclass returns from GetCollection, while the event handling comes from
 * TccEntity. The second class fixes the id type to CertificateId.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Domain
{
    /// <summary>Entity which is a collection of other entities</summary>
    /// <inheritdoc cref="TccEntity{T}" />
    /// <inheritdoc cref="IReadOnlyCollection{T}" />
    [SuppressMessage("ReSharper", "PublicConstructorInAbstractClass"), SuppressMessage("ReSharper", "InconsistentNaming"), SuppressMessage("ReSharper", "InconsistentNaming")]
    public abstract class TccEntityCollection<TId, TEntity> : TccEntity<TId>, IReadOnlyCollection<TEntity>
        where TId : IComparable<TId>
    {
        /// <inheritdoc />
        protected abstract IReadOnlyCollection<TEntity> GetCollection ();

        #region Properties (public)

        /// <inheritdoc />
        public int Count => GetCollection().Count;

        #endregion Properties (public)

        #region Methods (public)

        /// <summary>
        /// Each call asks GetCollection again, so Count and an enumeration may see different
        /// collections if a subclass builds a new one per call.
        /// </summary>
        public IEnumerator<TEntity> GetEnumerator()
        {
            return GetCollection().GetEnumerator();
        }

        /// <inheritdoc />
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
        {
            // The non-generic path reuses the generic enumerator, so both forms yield the same
            // items.
            return GetEnumerator ();
        }

        #endregion Methods (public)

        #region Constructors

        /// <inheritdoc />
        protected TccEntityCollection()
        {
        }

        #endregion Constructors
    }

    /// <inheritdoc />
    public abstract class TccEntityCollection<TEntity> : TccEntityCollection<Certificates.Shared.Types.CertificateId, TEntity>
    {
        /// <inheritdoc />
        protected TccEntityCollection ()
        {
        }
    }
}
