/*
 * A Windsor installer that registers DkdRegistry with Proxy.Current, then the certificate,
 * customer, device, specification and change-comparer components.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using NorreRo.Core;
using NorreRo.Dkd.Common;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dkd.Installers
{
	public class CertificateInstaller : SafeWindsorInstaller
	{
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			Proxy.Current.Register<DkdRegistry>();

			// The certificate is one shared instance named Certificate, and as a fallback it gives
			// way to any other registration of these services. Customers, devices and
			// specification data are created anew on each resolve, and the comparers use Windsor's
			// default singleton lifestyle.
			container.Register(
				Component.For<ICertificate, IDkdCertificate, DkdCertificate>()
					.ImplementedBy<DkdCertificate>()
					.LifestyleSingleton()
					.Named("Certificate")
					.IsFallback(),
				Component.For<IDkdCustomer, DkdCustomer>()
					.ImplementedBy<DkdCustomer>()
					.LifestyleTransient(),
				Component.For<IDkdDevice, DkdDevice>()
					.ImplementedBy<DkdDevice>()
					.LifestyleTransient(),
				Component.For<IDkdSpecificationData, DkdSpecificationData>()
					.ImplementedBy<DkdSpecificationData>()
					.LifestyleTransient(),
				Component.For<IChangeComparer<MethodViewModel, DkdSpecificationData>>()
					.ImplementedBy<MethodChangeComparer>(),
				Component.For<IChangeComparer<DeviceViewModel, DkdSpecificationData>>()
					.ImplementedBy<DeviceChangeComparer>()
			);
		}
	}
}
