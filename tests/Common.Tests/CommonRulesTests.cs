using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using CommonServiceLocator;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Calculations.Polynomials.Linear;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Impl;
using PRIRONOR.Certificates.Common.Processes.Impl;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Windsor.Installers;
using Rationals;
using Xunit;

namespace Common.Tests
{
    public class CommonRulesTests
    {
        [Fact]
        public void Common_installer_gives_the_shared_services_with_their_dependencies()
        {
            // set up as the program's Bootstrap does
            using (var container = new WindsorContainer())
            {
                container.AddFacility<TypedFactoryFacility>();
                container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
                container.Register(Castle.MicroKernel.Registration.Component.For<IWindsorContainer>().Instance(container));
                container.Install(FromAssemblyOrdered.Containing<WindsorInstaller>());

                Assert.NotNull(container.Resolve<IWeightSelection>());
                Assert.NotNull(container.Resolve<IPropertyResolverService>());

                var factory = container.Resolve<ISerializerFactory>();
                Assert.Equal(typeof(PercentageRange), ((XmlDataSerializer)factory.CreateSerializer(typeof(PercentageRange))).SerializationType);
                var serializer = factory.CreateSerializerFor<PercentageRange>();
                var text = new StringWriter();
                serializer.Serialize(text, new PercentageRange { Factor = 3, PercentageValues = new List<decimal> { 0.5m } });
                var copy = serializer.Deserialize(new StringReader(text.ToString()));
                Assert.Equal(3, copy.Factor);
                Assert.Equal(new[] { 0.5m }, copy.PercentageValues);

                // 6000 scale intervals: the points of the shipped table's plainest entry
                using (Registry.Install(new ArmServiceAnswers()))
                {
                    var points = container.Resolve<IPercentageRanges>().GetPercentageValues(new TestWeighingDevice(NewDevice(2)));
                    Assert.Equal(new[] { 0.01, 0.1, 0.25, 0.5, 1 }, points);
                }
            }
        }

        [Fact]
        public void Convection_change_is_in_grams_grows_with_mass_and_difference_and_is_nil_without_difference()
        {
            var process = new ChangeInApparentMassProcess();

            // about a tenth of a milligram for a 1 kg weight 1 K off the air temperature
            Assert.InRange(process.GetChangeByDifferenceAndMass(1, 1000), 0.5e-4, 2e-4);
            Assert.True(process.GetChangeByDifferenceAndMass(5, 1000) > process.GetChangeByDifferenceAndMass(1, 1000));
            Assert.True(process.GetChangeByDifferenceAndMass(1, 20000) > process.GetChangeByDifferenceAndMass(1, 1000));
            Assert.Equal(process.GetChangeByDifferenceAndMass(2, 500), process.GetChangeByDifferenceAndMass(-2, 500));
            Assert.Equal(0, process.GetChangeByDifferenceAndMass(0, 1000));
        }

        [Fact]
        public void KFactor_is_the_student_t_quantile_for_the_effective_degrees_of_freedom()
        {
            var process = new DegreeOfFreedomKFactorProcess();

            // EA-4/02 values for 95.45 % coverage
            Assert.Equal(13.97, process.GetKFactor(1), 2);
            Assert.Equal(2.28, process.GetKFactor(10), 2);
            Assert.Equal(2.0, process.GetKFactor(double.PositiveInfinity), 6);
        }

        [Fact]
        public void Weight_mpe_follows_the_class_table_and_is_unavailable_outside_it()
        {
            var process = new WeightDetailsProcess();

            Assert.Equal(0.005, process.GetClassAndWeightMpeInGrams("F1", 1000, "Metric"), 9);
            Assert.Equal(0.0016 / 3, process.GetToleranceAndUncertaintyInGrams("E2", 1000, "Metric").Item2, 9);
            // M1-2 is defined from 50 kg only, and no table applies to avoirdupois weights
            Assert.False(process.IsWeightAvailable("M1-2", 20000, "Metric"));
            Assert.Null(process.GetToleranceAndUncertaintyInGrams("F1", 1000, "Avoirdupois"));
            Assert.Equal("mg", process.GetOneUnitOfMeasureFiner("g", false, 10));
        }

        [Fact]
        public void Weight_conversion_goes_through_grams_and_refuses_unknown_units()
        {
            var conversion = new WeightUnitConversion();

            Assert.Equal(2000m, conversion.Convert(2m, "kg", "g"));
            Assert.True(conversion.IsImperial("lb"));
            Assert.Throws<NotImplementedException>(() => conversion.Convert(1m, "kg", "gr"));
            Assert.Equal(1m, Math.Round(conversion.Convert(907184.74m, WeightUnit.Gram, WeightUnit.tsh), 6));
        }

        [Fact]
        public void Round_up_mode_takes_any_fraction_away_from_zero()
        {
            Assert.Equal(1.3, RoundingMath.Round(1.21, 1, RoundingMath.RoundingMode.ZeroOrRoundUp), 10);
            Assert.Equal(-1.3, RoundingMath.Round(-1.21, 1, RoundingMath.RoundingMode.ZeroOrRoundUp), 10);
            Assert.Equal(1.2, RoundingMath.Round(1.2, 1, RoundingMath.RoundingMode.ZeroOrRoundUp), 10);
        }

        [Fact]
        public void Resistance_conversion_divides_by_sub_ohm_units()
        {
            var conversion = new ElectricalResistanceConversion();

            Assert.Equal(0.0025m, conversion.Convert(2.5m, ElectricResistanceUnit.MiliOhm, ElectricResistanceUnit.Ohm));
            Assert.Equal(2500.0, conversion.Convert(2.5, ElectricResistanceUnit.Ohm, ElectricResistanceUnit.MiliOhm), 10);
        }

        [Fact]
        public void Segments_cross_only_where_the_crossing_lies_on_both()
        {
            Point P(double x, double y) => new Point(Rational.Approximate(x), Rational.Approximate(y));

            Assert.True(Calc.SegmentsCrossing(new LineSegment(P(0, 0), P(2, 2)), new LineSegment(P(0, 2), P(2, 0))));
            // the lines meet at (1, 1), outside the second segment
            Assert.False(Calc.SegmentsCrossing(new LineSegment(P(0, 0), P(1, 1)), new LineSegment(P(2, 0), P(3, -1))));
            Assert.False(Calc.SegmentsCrossing(new LineSegment(P(0, 0), P(1, 1)), new LineSegment(P(0, 1), P(1, 2))));
        }

        [Fact]
        public void Weighing_device_orders_ranges_by_capacity_and_adds_the_tare_in_multi_range()
        {
            using (Registry.Install(new ArmServiceAnswers()))
            {
                var device = new TestWeighingDevice(NewDevice(ranges: 2));

                Assert.Equal(new[] { 600.0, 6000.0 }, device.Ranges.Select(r => (double)r.MaxCapacity));
                Assert.Equal(new[] { 1, 2 }, device.Ranges.Select(r => r.Number));
                Assert.Equal(1, device.GetRange(500, 0).Number);
                Assert.Equal(2, device.GetRange(500, 200).Number);
                // a configuration whose range count does not match its capacities is refused
                var ex = Assert.Throws<Exception>(() => new TestWeighingDevice(NewDevice(ranges: 3)));
                Assert.Equal("IncorrectWeighingDeviceSetup", ex.Message);
            }
        }

        [Fact]
        public void Ranges_equal_up_to_rounding_count_once_in_a_set()
        {
            using (Registry.Install(new ArmServiceAnswers()))
            {
                var device = new TestWeighingDevice(NewDevice(ranges: 2));
                var summed = new PRIRONOR.Certificates.Common.Models.Range(device) { Number = 1, MaxCapacity = 0.1 + 0.2, Readability = 0.1, Verification = 0.1 };
                var typed = new PRIRONOR.Certificates.Common.Models.Range(device) { Number = 1, MaxCapacity = 0.3, Readability = 0.1, Verification = 0.1 };

                Assert.Equal(summed, typed);
                Assert.Single(new HashSet<PRIRONOR.Certificates.Common.Models.Range> { summed, typed });
            }
        }

        [Fact]
        public void Saved_specification_is_used_only_while_the_device_configuration_is_unchanged()
        {
            var saved = new TestSpecification { DeviceClass = "III", DeviceConfigurationWeighing = NewDevice(2).DeviceConfigurationWeighingData };
            var answers = new ArmServiceAnswers
            {
                Specification = new Specification { Id = 7, DeviceId = 1, Certificate = "ACC", Data = saved.Serialize().InnerXml }
            };
            using (Registry.Install(answers))
            {
                var unchanged = WeighingSpecificationData.Load<TestSpecification>(new TestWeighingDevice(NewDevice(2)), "ACC");
                Assert.True(unchanged.ShouldUse);
                Assert.Equal("III", unchanged.DeviceClass);

                var changedDevice = NewDevice(2);
                changedDevice.DeviceConfigurationWeighingData.Capacity1 = 3000m;
                var changed = WeighingSpecificationData.Load<TestSpecification>(new TestWeighingDevice(changedDevice), "ACC");
                Assert.False(changed.ShouldUse);
                Assert.Null(changed.DeviceClass);
            }
        }

        [Fact]
        public void Stored_specification_that_cannot_be_read_is_not_used()
        {
            var answers = new ArmServiceAnswers
            {
                Specification = new Specification { Id = 7, DeviceId = 1, Certificate = "ACC", Data = "not xml" }
            };
            using (Registry.Install(answers))
            {
                var loaded = WeighingSpecificationData.Load<TestSpecification>(new TestWeighingDevice(NewDevice(2)), "ACC");
                Assert.False(loaded.ShouldUse);
            }
        }

        private static Device NewDevice(int ranges) => new Device
        {
            Id = 1,
            ModelName = "Model",
            Manufacturer = "Maker",
            DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
            {
                Capacity1 = 6000m, D1 = 1m, Capacity2 = 600m, D2 = 0.1m,
                Ranges = ranges, InstrumentType = "MR", UnitOfMeasure = "g", Class = "III"
            }
        };

        public class TestWeighingDevice : CertificateWeighingDevice
        {
            public TestWeighingDevice(Device device) : base(device)
            {
            }
        }

        public class TestSpecification : WeighingSpecificationData
        {
            public override string Version => "1";

            public override void VerifyChanges(INotifyPropertyChanged viewModel)
            {
            }
        }

        /// <summary>Answers of the registry service for these tests; other calls fail.</summary>
        private sealed class ArmServiceAnswers : IInterceptor
        {
            public Specification Specification { get; set; }

            public void Intercept(IInvocation invocation)
            {
                switch (invocation.Method.Name)
                {
                    case nameof(IArmService.GetModelWeighingConfigurations):
                        invocation.ReturnValue = new ConfigurationWeighing[0];
                        break;
                    case nameof(IArmService.GetSpecification):
                        invocation.ReturnValue = Specification;
                        break;
                    default:
                        throw new NotSupportedException(invocation.Method.Name);
                }
            }
        }

        /// <summary>Points CommonServiceLocator at the given registry answers.</summary>
        private sealed class Registry : ServiceLocatorImplBase, IDisposable
        {
            private readonly IArmService _armService;

            private Registry(IArmService armService) => _armService = armService;

            public static Registry Install(IInterceptor answers)
            {
                var registry = new Registry(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IArmService>(answers));
                ServiceLocator.SetLocatorProvider(() => registry);
                return registry;
            }

            protected override object DoGetInstance(Type serviceType, string key) =>
                serviceType == typeof(IArmService) ? _armService : throw new ActivationException(serviceType.Name);

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new[] { DoGetInstance(serviceType, null) };

            public void Dispose() => ServiceLocator.SetLocatorProvider(null);
        }
    }
}
