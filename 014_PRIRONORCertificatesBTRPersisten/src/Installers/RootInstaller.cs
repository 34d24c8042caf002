/*
 * Registers AutoMapper profiles from the assembly holding StorageMappingProfile, plus this
 * assembly's MediatR notification handlers and type mappers, with a Windsor container.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MediatR;
using PRIRONOR.Certificates.BTR.Persistence.Mappings;
using PRIRONOR.TypeMapping;
using AutoMapper;

namespace PRIRONOR.Certificates.BTR.Persistence.Installers
{
    public class RootInstaller: IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // WithServiceBase registers each class under its matching base type, so profiles
            // resolve as Profile, handlers as their INotificationHandler<> and mappers as their
            // ITypeMapper<,>. Profiles and handlers are transient, giving a new instance per
            // resolve, while each type mapper is one shared singleton.
            container.Register(

                // AutoMapper
                Classes.FromAssemblyContaining<StorageMappingProfile>()
                    .BasedOn<Profile>()
                    .WithServiceBase()
                    .LifestyleTransient(),

                // MediatR stuff
                Classes.FromThisAssembly()
                    .BasedOn(typeof(INotificationHandler<>))
                    .WithServiceBase()
                    .LifestyleTransient(),

                // Type mapping
                Classes.FromThisAssembly()
                    .BasedOn(typeof(ITypeMapper<,>))
                    .WithServiceBase()
                    .LifestyleSingleton());
        }
    }
}
