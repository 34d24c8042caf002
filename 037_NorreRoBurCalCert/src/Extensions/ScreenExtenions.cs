/*
 * Registers DeviceConfigurationProvider as the weighing device configuration repository, as a
 * singleton.
 */
using System;
using Castle.MicroKernel.Registration;
using CSharpFunctionalExtensions;
using NorreRo.BurCalCert.Lars;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using Castle.Windsor;



namespace NorreRo.BurCalCert.Extensions
{
    public static class ScreenExtenions
    {

        public static IWindsorContainer InstallLarsConnection(this IWindsorContainer container)
        {

			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}


			// A singleton means one provider instance, holding one courier and one logger, serves
			// every resolve.
			return container.Register(Component.For<IWeighingDeviceConfigurationRepository>()
                .ImplementedBy<DeviceConfigurationProvider>()
                .LifestyleSingleton());
		}
    }
}
