/*
 * Registers the library's calculation, process, conversion and serialization services with a
 * Windsor container in a single Register call, mapping each interface to one implementation. The
 * serializer and property resolver entries are fallbacks, so an application can replace them with
 * its own registrations.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.MicroKernel.SubSystems.Conversion;
using Castle.MicroKernel.SubSystems.Naming;
using Castle.MicroKernel.SubSystems.Resource;
using Castle.Windsor;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Calculations.Impl;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Impl;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Processes.Impl;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.Common.Installers {
    public class WindsorInstaller : SafeWindsorInstaller {
        protected override void DoInstall(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store) {
            // Entries without an explicit lifestyle get Windsor's default singleton lifestyle, so
            // the calculation and conversion services are shared, while serializers are transient
            // and new on each resolve. The open generic ISerializer<> closes per request:
            // ISerializer<Foo> yields XmlDataSerializer<Foo>. IsFallback lets any other
            // registration for the same service win regardless of install order. AsFactory needs
            // the typed factory facility on the container and takes no implementation class.
            container.Register(
                Component.For<IPercentageRanges>().ImplementedBy<PercentageRanges>(),
                Component.For<IWeightDetailsProcess>().ImplementedBy<WeightDetailsProcess>(),
                Component.For<IDegreeOfFreedomKFactorProcess>().ImplementedBy<DegreeOfFreedomKFactorProcess>(),
                Component.For<IChangeInApparentMassProcess>().ImplementedBy<ChangeInApparentMassProcess>(),
                Component.For<IGeneralCalculations>().ImplementedBy<GeneralCalculations>(),
                Component.For<IWeightSelection>().ImplementedBy<WeightSelection>(),
                Component.For<IWeightUnitConversion>().ImplementedBy<WeightUnitConversion>(),
                Component.For<IElectricalResistanceConversion>().ImplementedBy<ElectricalResistanceConversion>(),
                Component.For<ITemperatureUnitConversion>().ImplementedBy<TemperatureUnitConversion>(),
                Component.For<ILengthUnitConversion>().ImplementedBy<LengthUnitConversion>(),
                Component.For(typeof (ISerializer<>)).ImplementedBy(typeof (XmlDataSerializer<>)).LifestyleTransient().IsFallback(),
                Component.For<ISerializer>().ImplementedBy<XmlDataSerializer>().LifestyleTransient().IsFallback(),
                Component.For<IPropertyResolverService>().ImplementedBy<PropertyResolverService>().IsFallback(), Component.For<ISerializerFactory>().AsFactory()
            );
        }
    }
}
