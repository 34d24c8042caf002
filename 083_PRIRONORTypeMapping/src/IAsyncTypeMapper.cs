/*
 * Async mapping contracts: a non-generic one that picks its types per call, and a per-pair one
 * that ITypeMapperFactory creates. The initial overloads also take an existing result value.
 */
using global::AutoMapper;

namespace PRIRONOR.TypeMapping
{
    using System.Threading;
    using System.Threading.Tasks;

    public interface IAsyncTypeMapper
    {
        Task<TResult> MapAsync<TSource, TResult>(TSource source, CancellationToken cancellationToken);
        Task<TResult> MapAsync<TSource, TResult>(TSource source, TResult initial, CancellationToken cancellationToken);
    }

    public interface IAsyncTypeMapper<in TSource, TResult>
    {
        Task<TResult> MapAsync(TSource source, CancellationToken cancellationToken);
        Task<TResult> MapAsync(TSource source, TResult initial, CancellationToken cancellationToken);
    }
}
