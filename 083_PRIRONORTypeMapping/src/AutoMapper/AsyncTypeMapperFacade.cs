using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.TypeMapping.AutoMapper
{
    using PRIRONOR.TypeMapping;

    /// <summary>
    /// Prefers a registered async mapper, then a sync custom mapper, then the shared mapper.
    /// </summary>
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
            try
            {
                // A failing resolve is swallowed and treated like no registration, so lookup falls
                // through to the next option.
                asyncMapper = _autoMapperResolver.CreateAsyncMapper<TSource, TResult>();
            }
            catch { }


            // Only the async mapper gets the cancellation token; the fallbacks ignore it.
            if (asyncMapper != null)
            {
                return asyncMapper.MapAsync(source, cancellationToken);
            }

            ITypeMapper<TSource, TResult> mapper = null;

            try
            {
                mapper = _autoMapperResolver.CreateMapper<TSource, TResult>();
            }
            catch { }
             

            // Sync fallbacks run on the calling thread and return an already-completed task; an
            // exception here is thrown directly, not placed in the task.
            return Task.FromResult(mapper == null ?
                _autoMapperFactory.CreateMapper().Map<TSource, TResult>(source) :
                mapper.Map(source));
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
                // Passing initial lets the mapper fill the existing object instead of creating
                // one.
                return asyncMapper.MapAsync(source,initial, cancellationToken);
            }

            ITypeMapper<TSource, TResult> mapper = null;

            try
            {
                mapper = _autoMapperResolver.CreateMapper<TSource, TResult>();
            }
            catch { }

            return Task.FromResult(mapper == null ?
                _autoMapperFactory.CreateMapper().Map<TSource, TResult>(source,initial) :
                mapper.Map(source,initial));
        }
    }
}
