using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;

namespace NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings
{
    /// <summary>
    /// Writes a <typeparamref name="TSource"/> into a stored <typeparamref name="TTarget"/>; the type
    /// mapper finds it under both the plain and the async mapping of the pair.
    /// </summary>
    public abstract class DataModelWriter<TTarget, TSource> : ITypeMapper<TSource, TTarget>, IAsyncTypeMapper<TSource, TTarget>
        where TTarget : new()
    {
        public abstract void Write(TTarget target, TSource source);

        /// <summary>
        /// Writes into the given data model and hands the same instance back.
        /// </summary>
        public TTarget Map(TSource source, TTarget initial)
        {
            Write(initial, source);
            return initial;
        }

        /// <summary>
        /// Without a data model to write into, a new empty one is written.
        /// </summary>
        public TTarget Map(TSource source) => Map(source, new TTarget());

        public Task<TTarget> MapAsync(TSource source, CancellationToken cancellationToken) => Task.FromResult(Map(source));

        public Task<TTarget> MapAsync(TSource source, TTarget initial, CancellationToken cancellationToken) => Task.FromResult(Map(source, initial));
    }
}
