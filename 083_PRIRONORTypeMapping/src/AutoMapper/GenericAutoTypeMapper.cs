/*
 * A sync per-pair mapper that asks the factory for its IMapper on every call and maps with it. It
 * holds no AutoMapper state of its own.
 */
namespace PRIRONOR.TypeMapping.AutoMapper
{
    public class GenericAutoTypeMapper<TSource, TResult>: ITypeMapper<TSource, TResult>
    {
        private readonly IAutoMapperFactory _autoMapperFactory;

        public GenericAutoTypeMapper(IAutoMapperFactory autoMapperFactory)
        {
            _autoMapperFactory = autoMapperFactory;
        }

        #region Implementation of ITypeMapper<in TSource,TResult>

        public TResult Map(TSource source)
        {
            return _autoMapperFactory.CreateMapper().Map<TSource, TResult>(source);
        }

        public TResult Map(TSource source, TResult initial)
        {
            // The type arguments are inferred from the static types TSource and TResult.
            return _autoMapperFactory.CreateMapper().Map(source, initial);
        }

        #endregion
    }
}
