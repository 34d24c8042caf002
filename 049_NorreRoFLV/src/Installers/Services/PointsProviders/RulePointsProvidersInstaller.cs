/*
 * Registers three transient points providers under the names PointsProvidersInstallers injects by.
 * The extra-1kg and 80-percent providers serve both IRuleDefinedPointsProvider and
 * IPointsDependentPointsProvider, the extra-1kg one also its concrete type, while
 * SubstitutionPointsProvider serves only IPointsDependentPointsProvider. Each resolution builds a
 * new instance.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.FLV.Services;
using NorreRo.FLV.Services.Implementations.ErrorOfIndication;
using MT.CastleWindsor.Extensions;

namespace NorreRo.FLV.Installers.Services.PointsProviders
{
	public class RulePointsProvidersInstaller : SafeWindsorInstaller
	{
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			container.Register(
				Component.For<IRuleDefinedPointsProvider, IPointsDependentPointsProvider>()
					.Forward<Extra1kgRulePointsProvider>()
					.ImplementedBy<Extra1kgRulePointsProvider>()
					.Named("EOI-Extra1kgPoint")
					.LifestyleTransient(),
				Component.For<IPointsDependentPointsProvider>()
					.ImplementedBy<SubstitutionPointsProvider>()
					.Named("EOI-SubstitutionPoints")
					.LifestyleTransient(),
				Component.For<IRuleDefinedPointsProvider, IPointsDependentPointsProvider>()
					.ImplementedBy<Substitution80PercentsCapacityPointsProvider>()
					.Named("EOI-80PercentsCapacitySubstitutionPoints")
					.LifestyleTransient()
			);
		}
	}
}
