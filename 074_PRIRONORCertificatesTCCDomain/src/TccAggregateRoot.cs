using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Domain
{
    /// <inheritdoc />
    [SuppressMessage ("ReSharper", "PublicConstructorInAbstractClass"), SuppressMessage ("ReSharper", "InconsistentNaming")]
    public abstract class TccAggregateRoot<TId> : TccEntity<TId>
        where TId : System.IComparable<TId>
    {
        /// <inheritdoc />
        protected TccAggregateRoot ()
        {
        }
    }
}
