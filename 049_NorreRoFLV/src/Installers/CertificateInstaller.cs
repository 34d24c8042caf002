/*
 * Registers the FLV certificate, sticker template resolver, inspection frequency policy and time
 * provider in the Windsor container. FLVCertificate is one singleton served both as
 * IFLVCertificate and as its own type, so both resolve to the same instance. The time provider
 * gets no lifestyle call, so the container's default lifestyle applies.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using NorreRo.FLV;
using NorreRo.FLV.Graphics;
using NorreRo.FLV.ViewModels;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Installers
{
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component
                    .For<IFLVCertificate, FLVCertificate>()
                    .ImplementedBy<FLVCertificate>()
                    .LifestyleSingleton(),
                Component
                    .For<IStickerTemplateResolver>()
                    .ImplementedBy<ResourceStickerTemplateResolver>()
                    .LifestyleSingleton(),
                Component
                    .For<IInspectionFrequencyPolicy>()
                    .LifestyleSingleton()
                    .ImplementedBy<InspectionFrequencyPolicy>(),
                Component
                    .For<ITimeProviderService>()
                    .ImplementedBy<TimeProviderService>()
                );
        }
    }
}
