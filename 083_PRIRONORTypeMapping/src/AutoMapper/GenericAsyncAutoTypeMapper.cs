/*
 * An async per-pair mapper that works synchronously with the factory's IMapper and returns
 * already-completed tasks; the cancellation token is never read.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.TypeMapping.AutoMapper
{
    public class GenericAsyncAutoTypeMapper<TSource, TResult>:IAsyncTypeMapper<TSource,TResult>
    {
        private readonly IAutoMapperFactory _autoMapperFactory;

        public GenericAsyncAutoTypeMapper(IAutoMapperFactory autoMapperFactory)
        {
            _autoMapperFactory = autoMapperFactory;
        }

        public Task<TResult> MapAsync(TSource source, CancellationToken cancellationToken)
        {
            return Task.FromResult(_autoMapperFactory.CreateMapper().Map<TSource, TResult>(source));
        }

        /// <summary>
        /// AutoMapper gets initial as the destination object, maps into it and returns it.
        /// </summary>
        public Task<TResult> MapAsync(TSource source, TResult initial, CancellationToken cancellationToken)
        {
            return Task.FromResult(_autoMapperFactory.CreateMapper().Map<TSource, TResult>(source, initial));
        }
    }
}
