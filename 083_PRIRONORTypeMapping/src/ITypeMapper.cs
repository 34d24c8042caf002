/*
 * Sync mapping whose type arguments are chosen per call; TypeMapperFacade implements it.
 */
namespace PRIRONOR.TypeMapping
{
    public interface ITypeMapper
    {
        TResult Map<TSource, TResult>(TSource source);
        TResult Map<TSource, TResult>(TSource source, TResult initial);
    }
}
