/*
 * Registers the AutoMapper Profile classes found in this assembly with Castle Windsor as
 * singletons.
 */
using AutoMapper;
using Castle.Core.Configuration;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.USP.Installers
{
    public class WindsorInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // WithServiceBase exposes each class under Profile, so it is resolved as a Profile,
            // with one shared instance per class.
            container.Register(Classes.FromThisAssembly().BasedOn<Profile>().WithServiceBase().LifestyleSingleton());
        }
    }
}
