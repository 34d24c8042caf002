/*
 * Registers the GALRITIA parts with the Castle Windsor container. These are the certificate under
 * three service types; the device, customer and specification-data factories; the screen factory;
 * and every AutoMapper Profile in this assembly and in the assembly holding GALRITIACertificate.
 */
using AutoMapper;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.GALRITIA.Factories;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Factories;
using PRIRONOR.Certificates.GALRITIA.Models;

using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.GALRITIA.Installers
{
    public class MainGALRITIAInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            // IsFallback lets another registration of the same services win over this certificate,
            // which is keyed "Certificate". The factories are singletons, so one instance per
            // factory is shared. The screen factory sets no lifestyle, so Windsor's default
            // lifestyle applies. WithServiceBase registers each Profile under its base type.
            container.Register(    
                                    Component.For<ICertificate, IPHIRCertificate, GALRITIACertificate>().ImplementedBy<GALRITIACertificate>().LifestyleSingleton().Named("Certificate").IsFallback(),
                                    Component.For<IPHIRDeviceFactory>().ImplementedBy<GALRITIADeviceFactory>().LifestyleSingleton(),
                                    Component.For<IPHIRCustomerFactory>().ImplementedBy<GALRITIACustomerFactory>().LifestyleSingleton(),
                                    Component.For<IPHIRSpecificationDataFactory>().ImplementedBy<GALRITIASpecificationDataFactory>().LifestyleSingleton(),
                                    Component.For<NorreRo.Core.IScreenFactory>().ImplementedBy<NorreRo.GALRITIA.ViewModels.ScreenFactory>(),
                

                                    Classes.FromThisAssembly().BasedOn(typeof(Profile)).WithServiceBase().LifestyleSingleton(),
                                    Classes.FromAssemblyContaining<GALRITIACertificate>().BasedOn(typeof(Profile)).WithServiceBase().LifestyleSingleton() //Mapping Profiles

                               );



        }
    }
}
