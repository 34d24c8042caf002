/*
 * Registers the service documents reader, direct connection proxy, weight set service and
 * available devices provider as singletons, one component per interface, inside the DoInstall
 * override of SafeWindsorInstaller.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using PRIRONOR.Certificates.Shared.Services.WeightSets;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.Shared.Windsor.Installers
{
    public class ServicesInstaller : SafeWindsorInstaller
    {
        /// <inheritdoc />
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Because these are singletons, every dependent shares one reader, proxy and weight
            // set service for the container's lifetime.
            container.Register(
                Component.For<IServiceDocumentsReader>()
                .ImplementedBy<ServiceDocumentsReader>()
                .LifestyleSingleton());

            container.Register(
                Component.For<IDirectConnectionProxy>()
                .ImplementedBy<DirectConnectionProxy>()
                .LifestyleSingleton());

            container.Register(
                Component.For<IAvailableWeightSetsService>()
                .ImplementedBy<AvailableWeightSetsService>()
                .LifestyleSingleton());

            // The open generic pair is closed on request, and as a singleton Windsor keeps one
            // ArmAvailableDevicesProvider per device type argument.
            container.Register(
                Component.For(typeof(IAvailableDevicesService<>))
                    .ImplementedBy(typeof(ArmAvailableDevicesProvider<>))
                    .LifestyleSingleton());
        }
    }
}
