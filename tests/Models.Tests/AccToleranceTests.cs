using NorreRo.Acc.Models;
using NorreRo.Acc.Models.Tolerance;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using Xunit;
using Specification = NorreRo.Core.Processes.Implementations.Specification;

namespace Models.Tests
{
    /// <summary>
    /// ACC: the tolerance of a test point on a 6.2 kg class II balance (d = 0.01 g, e = 0.1 g).
    /// </summary>
    public class AccToleranceTests
    {
        /// <summary> OIML R76 class II: 0.5 e up to 5000 e, 1 e up to 20000 e, 1.5 e beyond; Handbook 44's maintenance limit is twice its acceptance limit. </summary>
        private sealed class ClassTwoTable : IVerificationTolerancesProcess
        {
            public double GetMultiplier(double m, string className, Specification specification) => GetMultiplier(m, className, specification, ToleranceDivision.Verify);
            public double GetMultiplier(double m, string className, Specification specification, ToleranceDivision division) =>
                (m <= 5000 ? 0.5 : m <= 20000 ? 1 : 1.5) * (division == ToleranceDivision.InService ? 2 : 1);
            public double GetMultiplier(double m, string className, string specificationName, ToleranceDivision division) => GetMultiplier(m, className, Specification.OIML, division);
            public System.Collections.Generic.IList<double> GetVerificationPoints(IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData> certificate) => null;
        }

        /// <summary>
        /// At 1000 g (10000 e) the limit is 1 e when verified and twice that in service: a deviation
        /// of 0.15 g fails the first and passes the second.
        /// </summary>
        [Fact]
        public void An_oiml_limit_follows_the_load_in_intervals_and_doubles_in_service()
        {
            double? deviation = 0.15;
            var verified = Oiml(false, () => deviation);
            var inService = Oiml(true, () => deviation);

            Assert.Equal(0.1, verified.ToleranceValue);
            Assert.Equal(IndicationResult.Fail, verified.ToleranceDeviationResult);
            Assert.Equal(0.2, inService.ToleranceValue);
            Assert.Equal(IndicationResult.Pass, inService.ToleranceDeviationResult);
        }

        /// <summary>
        /// Handbook 44 at 1000 g (100000 d): acceptance 1.5 d, maintenance 3 d; a deviation between the
        /// two passes only when the maintenance limit alone is assessed.
        /// </summary>
        [Fact]
        public void A_hb44_point_judged_on_maintenance_only_passes_between_the_two_limits()
        {
            Assert.Equal(IndicationResult.Fail, Hb44(false, () => 0.02).ToleranceDeviationResult);
            var maintenance = Hb44(true, () => 0.02);
            Assert.Equal(0.03, maintenance.MaintenanceTolerance.Value, 6);
            Assert.Equal(IndicationResult.Pass, maintenance.ToleranceDeviationResult);
        }

        /// <summary>
        /// The manufacturer's eccentricity limit comes from the device's settings; one finer than the
        /// shown step widens the step so that the limit is not cut to zero.
        /// </summary>
        [Fact]
        public void A_manufacturer_limit_finer_than_its_step_is_shown_in_full()
        {
            var device = Device();
            device.EccentricitySettings = new EccentricitySettings { Tolerance = 0.0005 };
            var tolerance = new ManufacturerTolerance(null, ToleranceType.Manufacturer, Options.AsFound, null, null, () => 0.0004, 1000,
                false, device, null, null, DisplayMode.Normal, TestType.Eccentricity, 1, new ClassTwoTable());

            Assert.Equal(0.0005, tolerance.ToleranceValue);
            Assert.Equal(IndicationResult.Pass, tolerance.ToleranceDeviationResult);
        }

        /// <summary> A copy of a manufacturer tolerance keeps the device's limit, not the class table's; a copy of an HB 44 tolerance stays one. </summary>
        [Fact]
        public void A_cloned_manufacturer_tolerance_keeps_the_device_limit()
        {
            var device = Device();
            device.EccentricitySettings = new EccentricitySettings { Tolerance = 0.5 };
            var clone = (ToleranceBase)new ManufacturerTolerance(null, ToleranceType.Manufacturer, Options.AsFound, null, null, () => 0.3, 1000,
                false, device, null, null, DisplayMode.Normal, TestType.Eccentricity, 1, new ClassTwoTable()).Clone();

            Assert.Equal((ToleranceType.Manufacturer, (double?)0.5), (clone.Type, clone.ToleranceValue));
            Assert.IsType<Hb44Tolerance>(Hb44(true, () => 0.3).Clone());
        }

        private static OimlTolerance Oiml(bool inService, System.Func<double?> deviation) =>
            new OimlTolerance(null, ToleranceType.Oiml, Options.AsFound, null, null, deviation, 1000, inService, Device(), null, null,
                DisplayMode.Normal, false, TestType.ErrorOfIndication, 1, new ClassTwoTable());

        private static Hb44Tolerance Hb44(bool maintenanceOnly, System.Func<double?> deviation) =>
            new Hb44Tolerance(null, ToleranceType.Hb44, Options.AsFound, null, null, deviation, null, 1000, false, Device(), null, null,
                DisplayMode.Normal, maintenanceOnly, TestType.ErrorOfIndication, 1, new ClassTwoTable());

        /// <summary> A device built behind the ACC certificate's container (it reads its model configuration through the service locator). </summary>
        private static AccDevice Device()
        {
            Classic.Tests.ClassicHost.Certificate<AccCertificate>(new PRIRONOR.Certificates.ACC.Installers.WindsorInstaller());
            return new AccDevice(new Device
            {
                Id = 1, SerialNumber = "B-1", ModelName = "XS6002", ModelType = "Balance",
                Customer = new Customer { Id = 4, LocationNumber = "L-4", Name = "Lab" },
                DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
                {
                    Capacity1 = 6200, D1 = 0.01m, E1 = 0.1m, Ranges = 1, Class = "II", InstrumentType = "SR", UnitOfMeasure = "g",
                },
            });
        }
    }
}
