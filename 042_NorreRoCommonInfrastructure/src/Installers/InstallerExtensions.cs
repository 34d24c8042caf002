/*
 * Registers the spec data pipeline for one spec data type in a Windsor container: hand-written
 * readers and updaters found by scanning, a typed factory that creates them, the facade that
 * chooses between them and generic mapping, and singleton services that load, change and save that
 * spec data.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Infrastructure.SpecData;
using NorreRo.Common.Infrastructure.SpecData.Facades;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Repositories.Impl;

namespace NorreRo.Common.Infrastructure.Installers
{
    public static class InstallerExtensions
    {

        public static IWindsorContainer InstallSpecData<TSpecData>(this IWindsorContainer container) where TSpecData : SpecificationData, new()
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Readers and updaters are scanned from the assembly that defines TSpecData and
            // registered as transient under every interface they implement, which is what lets
            // SpecDataFacade find them with HasComponent; the facade itself keeps Windsor's
            // default lifestyle.
            return container.Register(
                Classes.FromAssembly(typeof(TSpecData).Assembly)
                    .BasedOn(typeof(ISpecDataModelReader<,>)).WithServiceAllInterfaces().LifestyleTransient(),
                Classes.FromAssembly(typeof(TSpecData).Assembly)
                    .BasedOn(typeof(ISpecDataModelUpdater<,>)).WithServiceAllInterfaces().LifestyleTransient(),
                Component.For<ISpecDataMapperFactory>().AsFactory(new ByNameTypedFactoryComponentSelector()),
                Component.For<ISpecDataFacade>().ImplementedBy<SpecDataFacade>(),
                Component.For<ISpecDataRepository<TSpecData>>().ImplementedBy<SpecDataRepository<TSpecData>>().LifestyleSingleton(),
                Component.For<ISpecDataService>().ImplementedBy<SpecDataService<TSpecData>>().LifestyleSingleton(),
                Component.For<ISpecDataSaveService>().ImplementedBy<SpecDataSaveService>().LifestyleSingleton()
            );
        }
      
    }
}
