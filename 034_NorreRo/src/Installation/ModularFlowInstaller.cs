/*
 * Registers the services used by the module-based flows: every enum mapper class in this assembly,
 * the visualization and overlay dialog services, the two module flows by name, certificate counter
 * access, and engine settings read from app settings. Two singletons are built by factory methods
 * on first resolve. The technician record is read from the DSM user name and that user's DRM first
 * and last name attributes. The version record is read from the file version of the core assembly.
 */
using System.Diagnostics;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.AppFlows;
using NorreRo.AppFlows.Module;
using NorreRo.Engine.Services;
using NorreRo.Engine.Settings;
using NorreRo.Services;
using PRIRONOR.Certificates.Common.Services;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Types;
using MT.CastleWindsor.Extensions.Config;
using PRIRONOR.ValueMap.EnumConverting;

namespace NorreRo.Installation
{
    public class ModularFlowInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Each class in this assembly that is based on the generic IEnumMapper<,> is
            // registered under its closed IEnumMapper interface through WithServiceBase, so new
            // mappers are picked up without being listed here.
            container.Register(
                Classes.FromThisAssembly()
                    .BasedOn(typeof(IEnumMapper<,>))
                    .WithServiceBase(),
                
                Component.For<IVisualizationService>().ImplementedBy<VisualizationService>().LifestyleSingleton(),
                Component.For<IOverlayDialogBroker>().ImplementedBy<WindsorOverlayDialogBroker>().LifestyleTransient(),
                                                                                   
                Component.For<IAppFlow>().ImplementedBy<ModuleNewCertFlow>().LifestyleTransient().Named("ModuleNew"),
                Component.For<IAppFlow>().ImplementedBy<ModuleResumeFlow>().LifestyleTransient().Named("ModuleResume"),
                
                Component.For<NorreRo.Core.Common.ICertificateCounterAccess>()
                    .ImplementedBy<NorreRo.Core.Common.CertificateCounterAccess>()
                    .LifestyleSingleton(),                                                                   

                Component.For<IDsmUtilitiesWrapper>().ImplementedBy<NorreRo.Core.DsmUtilitiesWrapper>(),
                Component.For<ICertificateCounterServiceProvider>().ImplementedBy<CertificateCounterServiceProvider>().LifestyleSingleton(),
                                                                                    
                Component.For<IEngineSettings>().FromAppSettings<IEngineSettings>(),
                Component.For<TechnicianRecord>().LifestyleSingleton().UsingFactoryMethod(
                    (kernel, context) =>
                    {
                        // The wrapper is resolved straight from the kernel inside the factory and
                        // is released once the name attributes have been read.
                        var wrapper = kernel.Resolve<IDsmUtilitiesWrapper>();
                        var dsmName = wrapper.GetDsmUserName();
                        var firstName = wrapper.GetUserAttributeFromDrm(dsmName, "FirstName");
                        var lastName = wrapper.GetUserAttributeFromDrm(dsmName, "LastName");
                        kernel.ReleaseComponent(wrapper);

                        // The display name joins the two attributes with a space, e.g. "Ann" and
                        // "Lee" give "Ann Lee"; an empty attribute leaves a leading or trailing
                        // space.
                        return new TechnicianRecord(dsmName, $"{firstName} {lastName}");
                    }),
                Component.For<MiracalVersion>().LifestyleSingleton().UsingFactoryMethod(
                    (kernel, context) =>
                    {
                        // The version comes from the file version info of the assembly that
                        // contains CertificateNavigation, and it is read only once because the
                        // component is a singleton.
                        return new MiracalVersion(FileVersionInfo.GetVersionInfo(typeof(NorreRo.Core.CertificateNavigation).Assembly.Location));
                    })
            );
        }
    }
}
