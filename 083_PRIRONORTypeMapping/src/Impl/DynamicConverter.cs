/*
 * Produces delegates that map one value at a time through mappers from the factory. No mapper is
 * resolved when a delegate is made; each call creates one, maps, and releases it in a finally
 * block. Unlike the facades there is no fallback, so a failure to create a mapper reaches the
 * delegate's caller.
 */
using System;

namespace PRIRONOR.TypeMapping.Impl
{
    using AutoMapper;
    using PRIRONOR.TypeMapping;

    public class DynamicConverter : IDynamicConverter
    {
        private readonly ITypeMapperFactory _typeMapperFactory;

        public DynamicConverter(ITypeMapperFactory typeMapperFactory)
        {
            _typeMapperFactory = typeMapperFactory;
        }

        public Func<TSource, TDestination> Map<TSource, TDestination>()
        {
            return (src) =>
            {
                var mapper = _typeMapperFactory.CreateMapper<TSource, TDestination>();
                try
                {
                    return mapper.Map(src);
                }
                finally
                {
                    _typeMapperFactory.ReleaseMapper(mapper);
                }
            };
        }

        public Func<TSource, TDestination> MapUsingMapper<TSource, TDestination>(string mapperName)
        {
            return (src) =>
            {
                // The closure captures the name, and the mapper is looked up again on every
                // invocation.
                var mapper = _typeMapperFactory.CreateMapper<TSource, TDestination>(mapperName);

                try
                {
                    return mapper.Map(src);
                }
                finally
                {
                    _typeMapperFactory.ReleaseMapper(mapper);
                }
            };
        }
    }
}
