/*
 * Registers this module's services in a Castle Windsor container: a generic device service, a spec
 * data repository keyed by int, XML storage pieces, a weight set provider, and AutoMapper profiles
 * found by scanning two assemblies. Windsor calls Install when the installer is handed to the
 * container.
 */
using System;
using AutoMapper;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Services.Screens.SelectWeighingDevices;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using IWindsorInstaller = Castle.MicroKernel.Registration.IWindsorInstaller;

namespace PRIRONOR.Certificates.BTR.Infrastructure.Installers
{
  public class RootInstaller : IWindsorInstaller
  {
    public void Install(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
    {
      // A null container fails fast with ArgumentNullException before anything is registered.
      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }

      // Singletons share one instance per container, while the scanned AutoMapper profiles are
      // transient and registered under their Profile base type. The open generic registration lets
      // IAvailableDevicesService with any type argument resolve to the matching closed decorator.
      container.Register(
        Component.For(typeof (IAvailableDevicesService<>))
          .ImplementedBy(typeof(AvailableDevicesServiceCacheDecorator<>))
          .LifestyleSingleton(),
        Component.For<ISpecDataRepository<int, BtrSpecData>>()
          .ImplementedBy<SpecDataRepository<int, BtrSpecData>>()
          .LifestyleSingleton(),
        Component.For<ICertificateStorageExtension>()
          .ImplementedBy<XmlStorageExtension>().LifestyleSingleton(),
        Component.For<IStorageRegistry>()
          .ImplementedBy<StorageRegistry>().LifestyleSingleton(),
        Component.For<IModelStorageResolverFactory>()
          .ImplementedBy<XmlModelStorageResolverFactory>().LifestyleSingleton(),
        Classes.FromThisAssembly().BasedOn<Profile>().WithServiceBase().LifestyleTransient(),
        Classes.FromAssemblyContaining(typeof (WeightSetDto)).BasedOn<Profile>().WithServiceBase().LifestyleTransient(),
        Component.For<IEquipmentProvider<WeightSetEntity>>()
          .ImplementedBy<RegisteredWeightSetsProviderCacheDecorator>()
          .LifestyleSingleton()
        );
    }
  }
}
