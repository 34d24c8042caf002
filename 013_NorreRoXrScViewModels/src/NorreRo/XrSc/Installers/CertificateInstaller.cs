using AutoMapper;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.XrSc.Processes;
using NorreRo.XrSc.Processes.Implementations;
using PRIRONOR.Certificates.XrSc.Models;

namespace NorreRo.XrSc.Installers
{
    /// <summary>
    /// Registers the X-ray inspection certificate, which the certificate navigation resolves by its
    /// class (one shared instance, as every screen edits the same certificate), and the model
    /// diagrams the radiation measurement screen reads, and the model assembly's mapping profiles (the
    /// certificate's specification is mapped through them on its save to the queue).
    /// </summary>
    public class CertificateInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IXrScCertificate, XrScCertificate>().ImplementedBy<XrScCertificate>().LifestyleSingleton(),
                Component.For<IModelDiagramsProcess>().ImplementedBy<ModelDiagramsProcess>().LifestyleSingleton(),
                Classes.FromAssemblyContaining<XrScCertificate>().BasedOn<Profile>().WithServiceBase().LifestyleSingleton());
        }
    }
}
