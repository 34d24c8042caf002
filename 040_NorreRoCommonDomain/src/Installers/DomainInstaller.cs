/*
 * Registers this assembly's rounding services with a Castle Windsor container.
 */
namespace NorreRo.Common.Domain.Installers
{
    using System;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;
    using Services;

    public class DomainInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // The container is registered as a service of itself only when nothing provides
            // IWindsorContainer yet, so a second Install does not register it again.
            if (!container.Kernel.HasComponent(typeof(IWindsorContainer)))
            {
                container.Register(Component.For<IWindsorContainer>().Instance(container));
            }

            // Every class here based on IRoundMathService<> is registered under all its interfaces
            // as a singleton, so DecimalService resolves as IDecimalService and
            // IMathService<decimal> too.
            container.Register(
                Classes.FromThisAssembly()
                    .BasedOn(typeof(IRoundMathService<>))
                    .WithServiceAllInterfaces()
                    .LifestyleSingleton());
        }
    }
}
