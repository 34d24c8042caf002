using Castle.MicroKernel;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Mapping
{
    /// <summary>
    /// The container's type mapper, resolved when a map is first asked for. The mapper is built from
    /// every mapping profile, and the AWICC dynamic articles profile needs the weight sets repository
    /// (through its test load mapper), so that repository cannot take the mapper when it is created.
    /// </summary>
    internal sealed class DeferredTypeMapper : ITypeMapper
    {
        private readonly IKernel _kernel;

        public DeferredTypeMapper(IKernel kernel)
        {
            _kernel = kernel;
        }

        public TResult Map<TSource, TResult>(TSource source) => _kernel.Resolve<ITypeMapper>().Map<TSource, TResult>(source);

        public TResult Map<TSource, TResult>(TSource source, TResult initial) => _kernel.Resolve<ITypeMapper>().Map(source, initial);
    }
}
