/*
 * Registers three IAppFlow implementations, each under its own name so a flow can be picked by
 * name.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.AppFlows;
using NorreRo.AppFlows.Classic;

namespace NorreRo.Installation
{
    public class ClassicFlowInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // The two classic certificate flows are shared singletons, while Settings is
            // transient, so each resolve of it builds a new instance.
            container.Register(
                Component.For<IAppFlow>().ImplementedBy<ClassicNewCertFlow>().LifestyleSingleton().Named("ClassicNew"),
                Component.For<IAppFlow>().ImplementedBy<ClassicResumeFlow>().LifestyleSingleton().Named("ClassicResume"),
                Component.For<IAppFlow>().ImplementedBy<SettingsFlow>().LifestyleTransient().Named("Settings")
            );
        }
    }
}
