/*
 * The sync counterpart of AsyncTypeMapperFacade. It asks the resolver factory for a per-pair
 * mapper, and when none can be made it falls back to the shared AutoMapper IMapper. A resolver
 * mapper is released in a finally block after each call, whether or not Map throws.
 */
namespace PRIRONOR.TypeMapping.AutoMapper
{
    public class TypeMapperFacade : ITypeMapper
    {
        private readonly ITypeMapperFactory _autoMapperResolver;
        private readonly IAutoMapperFactory _autoMapperFactory;

        public TypeMapperFacade(ITypeMapperFactory autoMapperResolver, IAutoMapperFactory autoMapperFactory)
        {
            _autoMapperResolver = autoMapperResolver;
            _autoMapperFactory = autoMapperFactory;
        }

        public TResult Map<TSource, TResult>(TSource source)
        {
            ITypeMapper<TSource, TResult> mapper = null;

            // Exceptions from creation are swallowed so that they lead to the fallback below, the
            // same as a null mapper.
            try
            {
                mapper = _autoMapperResolver.CreateMapper<TSource, TResult>();
            }
            catch { }


            if (mapper == null)
                return _autoMapperFactory.CreateMapper().Map<TSource, TResult>(source);

            try
            {
                return mapper.Map(source);
            }
            finally
            {
                _autoMapperResolver.ReleaseMapper(mapper);
            }
        }

        public TResult Map<TSource, TResult>(TSource source, TResult initial)
        {
            ITypeMapper<TSource, TResult> mapper = null;
   
            try
            {
                mapper = _autoMapperResolver.CreateMapper<TSource, TResult>();
            }
            catch { }
         

            // With a resolver mapper, initial matters only if that mapper overrides the default
            // Map(source, initial), which ignores it.
            if (mapper == null)
                return _autoMapperFactory.CreateMapper().Map<TSource, TResult>(source, initial);

            try
            {
                return mapper.Map(source, initial);
            }
            finally
            {
                _autoMapperResolver.ReleaseMapper(mapper);
            }
        }
    }
}
