/*
 * Lazily resolves and caches the application root path from a proxied utilities wrapper, for
 * lookup-file subclasses to use.
 */
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.LookupFiles
{
    public class BaseLookupFile
    {
        private static string _rootDirectory;

        protected static string RootDirectory =>
            _rootDirectory ?? (_rootDirectory = Proxy.Current.Get<IDsmUtilitiesWrapper>().ApplicationRootPath);
    }
}
