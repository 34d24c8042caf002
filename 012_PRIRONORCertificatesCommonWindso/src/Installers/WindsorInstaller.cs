/*
 * Registers the certificate library's calculation, process, unit-conversion and serialization
 * services with a Windsor container, each interface mapped to a single implementation class.
 * Components with no lifestyle given get Windsor's default singleton lifestyle. The serializers
 * are transient, so each resolve yields a new instance. The serializer and property-resolver
 * registrations are marked as fallbacks, so any other registration for the same service takes
 * precedence over them.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Calculations.Impl;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Impl;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Processes.Impl;
using PRIRONOR.Certificates.Common.Utils;
namespace PRIRONOR.Certificates.Common.Windsor.Installers
{
    public class WindsorInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // The open generic registration maps each closed ISerializer<T> to
            // XmlDataSerializer<T> of the same T, so ISerializer<Foo> resolves to
            // XmlDataSerializer<Foo>. ISerializerFactory is given no class: AsFactory has Windsor
            // generate its implementation, which works only once the typed factory facility has
            // been added to the container.
            container.Register(
                 Component.For<IPercentageRanges>().ImplementedBy<PercentageRanges>(),
                 Component.For<IWeightDetailsProcess>().ImplementedBy<WeightDetailsProcess>(),
                 Component.For<IDegreeOfFreedomKFactorProcess>().ImplementedBy<DegreeOfFreedomKFactorProcess>(),
                 Component.For<IChangeInApparentMassProcess>().ImplementedBy<ChangeInApparentMassProcess>(),
                 Component.For<IGeneralCalculations>().ImplementedBy<GeneralCalculations>(),
                 Component.For<IWeightSelection>().ImplementedBy<WeightSelection>(),
                 Component.For<IFillWholeBasketStrategy>().ImplementedBy<FastFillWholeBasketStrategy>(),
                 Component.For<IWeightUnitConversion>().ImplementedBy<WeightUnitConversion>(),
                 Component.For<IElectricalResistanceConversion>().ImplementedBy<ElectricalResistanceConversion>(),
                 Component.For<ITemperatureUnitConversion>().ImplementedBy<TemperatureUnitConversion>(),
                 Component.For<ILengthUnitConversion>().ImplementedBy<LengthUnitConversion>(),
                 Component.For(typeof(ISerializer<>)).ImplementedBy(typeof(XmlDataSerializer<>)).LifestyleTransient().IsFallback(),
                 Component.For<ISerializer>().ImplementedBy<XmlDataSerializer>().LifestyleTransient().IsFallback(),
                 Component.For<IPropertyResolverService>().ImplementedBy<PropertyResolverService>().IsFallback(),
                 Component.For<ISerializerFactory>().AsFactory()
                 );
        }
    }
}
