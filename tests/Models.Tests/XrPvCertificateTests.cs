using System;
using System.Linq;

using NorreRo.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.ProductSpecification;
using Classic.Tests;
using Xunit;

namespace Models.Tests
{
    public class XrPvCertificateTests
    {
        /// <summary>
        /// The X-ray performance verification as its certificates.xml item starts it: the device's
        /// pre-test data, checklist answers, tested products and test samples entered, the
        /// certificate completed and read back, and the device's specification handing the test
        /// samples and product count on to its next verification.
        /// </summary>
        [Fact]
        public void A_completed_verification_is_read_back_and_its_specification_starts_the_next_one()
        {
            var item = ClassicHost.Item("XRPV");
            Assert.Equal(new[] { "PreTest", "Checklist", "ProductSpecification", "Final" }, item.Screens.Items.Select(s => s.Name));
            var deviceId = (int)(DateTime.UtcNow.Ticks % 1000000000);
            var certificate = Start(item, deviceId);
            Assert.False(certificate.Specification.ShouldUse);

            certificate.Device.SoftwareVersion = "4.2";
            certificate.SystemSafetyChecklist.EmergencyStop = PassFailOptions.Fail;
            certificate.ProductSpecification.NumberOfProducts = 1;
            certificate.ProductSpecification.Products.Add(new Product { ProductName = "Cheese", StainlessSteelResult = PassFailOptions.Pass });
            certificate.TestSamples.Add(new TestSample { Number = 1, Certification = "CS-118" });
            certificate.Remarks = "Belt worn";
            certificate.Complete = true;
            certificate.SaveSpecification();

            var reloaded = ClassicHost.Reloaded<XrPvCertificate>(certificate);
            Assert.True(reloaded.Complete);
            Assert.Equal("Belt worn", reloaded.Remarks);
            Assert.Equal(PassFailOptions.Fail, reloaded.SystemSafetyChecklist.EmergencyStop);
            Assert.Equal(PassFailOptions.Pass, reloaded.ProductSpecification.Products.Single().StainlessSteelResult);
            Assert.Equal("CS-118", reloaded.TestSamples.Single().Certification);

            var next = Start(item, deviceId);
            Assert.True(next.Specification.ShouldUse);
            Assert.Equal("4.2", next.Device.SoftwareVersion);
            Assert.Equal(1, next.ProductSpecification.NumberOfProducts);
            Assert.Equal("CS-118", next.TestSamples.Single().Certification);
        }

        [Fact]
        public void The_next_calibration_falls_on_the_last_day_of_the_month_a_year_on()
        {
            Assert.Equal(new DateTime(2025, 3, 31), new DateTime(2024, 3, 14, 17, 5, 0).GetLastDayOfCurrentMonthNextYear());
            Assert.Equal(new DateTime(2025, 2, 28), new DateTime(2024, 2, 29).GetLastDayOfCurrentMonthNextYear());
            Assert.Equal(new DateTime(2028, 2, 29), new DateTime(2027, 2, 1).GetLastDayOfCurrentMonthNextYear());
        }

        private static XrPvCertificate Start(CertificateItem item, int deviceId)
        {
            var certificate = ClassicHost.Certificate<XrPvCertificate>(item);
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.RegisterStartCode("XRPV", false);
            certificate.LoadDsmDevice(new Device
            {
                Id = deviceId, SerialNumber = "XR-" + deviceId, ModelName = "X36", ModelType = "XRay",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Dairy" },
            }, true);
            return certificate;
        }
    }
}
