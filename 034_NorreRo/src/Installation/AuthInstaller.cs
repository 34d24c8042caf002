/*
 * Registers the token validator with the Windsor container, so every consumer of
 * IAuthTokenValidator receives one shared ArmTokenValidator instance.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.AppFlows.Auth;

namespace NorreRo.Installation
{
    public class AuthInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IAuthTokenValidator>().ImplementedBy<ArmTokenValidator>().LifestyleSingleton()
            );
        }
    }
}
