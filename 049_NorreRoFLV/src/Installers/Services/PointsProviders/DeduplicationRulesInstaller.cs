/*
 * Registers the substitution-points deduplication rule as a singleton named
 * Deduplication-SubstitutionPoints; PointsProvidersInstallers refers to that exact name, so both
 * strings must change together.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.FLV.Services;
using NorreRo.FLV.Services.Implementations.DuplicationRules;
using MT.CastleWindsor.Extensions;

namespace NorreRo.FLV.Installers.Services.PointsProviders
{
	public class DeduplicationRulesInstaller : SafeWindsorInstaller
	{
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			container.Register(
				Component.For<IPointsDependentDeduplicationRule>()
					.ImplementedBy<SubstitutionPointsDeduplicationRule>()
					.Named("Deduplication-SubstitutionPoints")
					.LifestyleSingleton()
				);

		}
	}
}
