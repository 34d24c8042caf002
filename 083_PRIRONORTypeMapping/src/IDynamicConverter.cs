/*
 * Returns mapping delegates for a type pair, made either by default or from a named mapper.
 */
using System;

namespace PRIRONOR.TypeMapping
{
    public interface IDynamicConverter
    {
        Func<TSource, TDestination> Map<TSource, TDestination>();
        Func<TSource, TDestination> MapUsingMapper<TSource, TDestination>(string mapperName);
    }
}
