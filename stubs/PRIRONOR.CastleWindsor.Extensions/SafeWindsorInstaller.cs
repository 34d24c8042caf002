// Stand-in for the PRIRONOR.CastleWindsor.Extensions library (not served by NuGet): an installer
// base that runs once per container, so an installer reached twice (directly and through assembly
// scanning) does not register its components again.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace PRIRONOR.CastleWindsor.Extensions
{
    public abstract class SafeWindsorInstaller : IWindsorInstaller
    {
        private static readonly ConditionalWeakTable<IKernel, HashSet<Type>> Installed =
            new ConditionalWeakTable<IKernel, HashSet<Type>>();

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            var installed = Installed.GetValue(container.Kernel, k => new HashSet<Type>());
            lock (installed)
            {
                if (!installed.Add(GetType()))
                {
                    return;
                }
            }

            try
            {
                DoInstall(container, store);
            }
            catch
            {
                // A failed install may be tried again.
                lock (installed)
                {
                    installed.Remove(GetType());
                }
                throw;
            }
        }

        protected abstract void DoInstall(IWindsorContainer container, IConfigurationStore store);
    }
}
