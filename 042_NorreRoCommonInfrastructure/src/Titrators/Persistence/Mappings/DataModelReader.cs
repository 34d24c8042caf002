using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;

namespace NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings
{
    /// <summary>
    /// Reads a <typeparamref name="TTarget"/> out of a stored <typeparamref name="TSource"/>; the type
    /// mapper finds it under both the plain and the async mapping of the pair.
    /// </summary>
    public abstract class DataModelReader<TSource, TTarget> : ITypeMapper<TSource, TTarget>, IAsyncTypeMapper<TSource, TTarget>
    {
        public abstract TTarget Read(TSource source);

        /// <summary>
        /// A read builds a new value, so an initial value is not used.
        /// </summary>
        public TTarget Map(TSource source, TTarget initial) => Read(source);

        public TTarget Map(TSource source) => Read(source);

        public Task<TTarget> MapAsync(TSource source, CancellationToken cancellationToken) => Task.FromResult(Read(source));

        public Task<TTarget> MapAsync(TSource source, TTarget initial, CancellationToken cancellationToken) => Task.FromResult(Read(source));
    }
}
