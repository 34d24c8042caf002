/*
 * Contracts for a disposable factory that hands out sync or async per-pair mappers, optionally by
 * name, and takes them back through ReleaseMapper. Callers in this code release each created
 * mapper in a finally block.
 */
using System;

namespace PRIRONOR.TypeMapping
{
    public interface ITypeMapperFactory : IDisposable
    {
        ITypeMapper<TSource, TResult> CreateMapper<TSource, TResult>();
        ITypeMapper<TSource, TResult> CreateMapper<TSource,TResult>(string name);


        void ReleaseMapper<TSource, TDestination>(ITypeMapper<TSource, TDestination> mapper);

        IAsyncTypeMapper<TSource, TResult> CreateAsyncMapper<TSource, TResult>();

        IAsyncTypeMapper<TSource, TResult> CreateAsyncMapper<TSource, TResult>(string name);
        void ReleaseMapper<TSource, TDestination>(IAsyncTypeMapper<TSource, TDestination> mapper);
    }

    /// <summary>
    /// Because TSource is declared in, a mapper for a base source type can be used where a derived
    /// source type is expected.
    /// </summary>
    public interface ITypeMapper<in TSource, TResult>
    {
        TResult Map(TSource source);

        /// <summary>
        /// A mapper that only builds new results answers with Map(source); callers take the returned object.
        /// </summary>
        TResult Map(TSource source, TResult initial) => Map(source);
    }
}
