/*
 * Maps a source to a result asynchronously by trying three mapper sources in turn: an async mapper
 * from the resolver factory, then a sync one, then the shared AutoMapper IMapper. Both overloads
 * follow the same order. A failure while creating a resolver mapper is swallowed and treated as if
 * no mapper exists. Each mapper taken from the resolver goes back to it through ReleaseMapper once
 * mapping ends.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.TypeMapping.AutoMapper
{
    using PRIRONOR.TypeMapping;

    public class AsyncTypeMapperFacade : IAsyncTypeMapper
    {
        private readonly ITypeMapperFactory _autoMapperResolver;
        private readonly IAutoMapperFactory _autoMapperFactory;

        public AsyncTypeMapperFacade(ITypeMapperFactory autoMapperResolver, IAutoMapperFactory autoMapperFactory)
        {
            _autoMapperResolver = autoMapperResolver;
            _autoMapperFactory = autoMapperFactory;
        }

        public Task<TResult> MapAsync<TSource, TResult>(TSource source, CancellationToken cancellationToken)
        {
            IAsyncTypeMapper<TSource, TResult> asyncMapper = null;
            // An exception from creation counts the same as a null result, so the next mapper
            // source is tried.
            try
            {
                asyncMapper = _autoMapperResolver.CreateAsyncMapper<TSource, TResult>();
            }
            catch { }


            if (asyncMapper != null)
            {
                // The cancellation token reaches only this path; the sync paths below never read
                // it. Release waits until the returned task completes.
                return MapAndReleaseAsync(asyncMapper, m => m.MapAsync(source, cancellationToken));
            }

            ITypeMapper<TSource, TResult> mapper = null;

            try
            {
                mapper = _autoMapperResolver.CreateMapper<TSource, TResult>();
            }
            catch { }
             

            // This fallback runs when neither mapper could be made: the shared IMapper maps
            // directly and nothing is released. The method is not async, so an exception here is
            // thrown straight to the caller rather than stored in a task.
            if (mapper == null)
                return Task.FromResult(_autoMapperFactory.CreateMapper().Map<TSource, TResult>(source));

            // Map runs synchronously, so the finally releases the mapper right after the result is
            // produced and wrapped in a completed task.
            try
            {
                return Task.FromResult(mapper.Map(source));
            }
            finally
            {
                _autoMapperResolver.ReleaseMapper(mapper);
            }
        }

        public Task<TResult> MapAsync<TSource, TResult>(TSource source, TResult initial, CancellationToken cancellationToken)
        {
            IAsyncTypeMapper<TSource, TResult> asyncMapper = null;
            try
            {
                asyncMapper = _autoMapperResolver.CreateAsyncMapper<TSource, TResult>();
            }
            catch { }


            if (asyncMapper != null)
            {
                return MapAndReleaseAsync(asyncMapper, m => m.MapAsync(source,initial, cancellationToken));
            }

            ITypeMapper<TSource, TResult> mapper = null;

            try
            {
                mapper = _autoMapperResolver.CreateMapper<TSource, TResult>();
            }
            catch { }

            if (mapper == null)
                return Task.FromResult(_autoMapperFactory.CreateMapper().Map<TSource, TResult>(source,initial));

            try
            {
                return Task.FromResult(mapper.Map(source,initial));
            }
            finally
            {
                _autoMapperResolver.ReleaseMapper(mapper);
            }
        }

        // The async mapper is handed back to the factory once its task has finished.
        private async Task<TResult> MapAndReleaseAsync<TSource, TResult>(
            IAsyncTypeMapper<TSource, TResult> asyncMapper,
            System.Func<IAsyncTypeMapper<TSource, TResult>, Task<TResult>> map)
        {
            try
            {
                // ConfigureAwait(false) keeps the continuation, including the release, off any
                // captured synchronization context.
                return await map(asyncMapper).ConfigureAwait(false);
            }
            finally
            {
                _autoMapperResolver.ReleaseMapper(asyncMapper);
            }
        }
    }
}
