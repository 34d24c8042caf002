/*
 * Registers IncreasingDecreasingPointsProvider as transient and wires four of its dependencies to
 * named components from the other installers.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.FLV.Services;
using NorreRo.FLV.Services.Implementations.ErrorOfIndication;
using MT.CastleWindsor.Extensions;

namespace NorreRo.FLV.Installers.Services.PointsProviders
{
	public class PointsProvidersInstallers : SafeWindsorInstaller
	{
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			// Each ForKey names a constructor dependency and Eq gives the component name to
			// inject, so these strings must match the Named values in RulePointsProvidersInstaller
			// and DeduplicationRulesInstaller.
			container.Register(
				Component.For<IIncreasingDecreasingPointsProvider>()
					.ImplementedBy<IncreasingDecreasingPointsProvider>()
					.DependsOn(
						ServiceOverride.ForKey("extra1kgPointsProvider").Eq("EOI-Extra1kgPoint"),
						ServiceOverride.ForKey("substitutionPointsProvider").Eq("EOI-SubstitutionPoints"),
						ServiceOverride.ForKey("capacity80PercentsPointProvider").Eq("EOI-80PercentsCapacitySubstitutionPoints"),
						ServiceOverride.ForKey("substitutionPointsDeduplicationRule").Eq("Deduplication-SubstitutionPoints")
					)
					.LifestyleTransient()
			);
		}
	}
}
