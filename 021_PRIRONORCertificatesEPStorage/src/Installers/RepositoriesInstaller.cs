/*
 * Windsor installer that only checks that the container is not null and registers no components.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace PRIRONOR.Certificates.EP.Storage.Installers {
    public class RepositoriesInstaller : IWindsorInstaller {
        public void Install(IWindsorContainer container, IConfigurationStore store) {
            if (container == null) {
                throw new ArgumentNullException(nameof(container));
            }
        }
    }
}
