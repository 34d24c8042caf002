/*
 * Holds one process-wide bootstrap, set once by Init; a null argument or a second call throws, and
 * Bootstrap stays null until then.
 */
using System;

namespace NorreRo.Core
{
    public class MiracalServiceLocator
    {
        public static IBootstrap Bootstrap { get; private set; }

        public static void Init(IBootstrap bootstrap)
        {
            if (bootstrap == null)
                throw new ArgumentNullException(nameof(bootstrap));

            if (Bootstrap != null)
                throw new InvalidOperationException("ServiceLocator already initialized");

            Bootstrap = bootstrap;
        }
    }
}
