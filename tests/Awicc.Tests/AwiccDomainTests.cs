using System;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.Factories;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Impl.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;

namespace Awicc.Tests
{
    public class AwiccDomainTests
    {
        [Fact]
        public void Customer_of_the_device_becomes_the_certificate_customer_without_empty_lines()
        {
            var device = new Device
            {
                Customer = new Customer
                {
                    Id = 4711, Name = "Scales Ltd", Name3 = "Plant 2", Address1 = "1 Main St",
                    City = "Leeds", PostalCode = "LS1", Country = "UK",
                    Contact = "J. Doe", Email = "jd@example.com", Phone = "123"
                }
            };

            var customer = new CustomerFactory().Create(device);

            Assert.Equal("4711", customer.CustomerId);
            Assert.Equal(new[] { "Scales Ltd", "Plant 2" }, customer.Names);
            Assert.Equal(new[] { "1 Main St" }, customer.Addresses);
            Assert.Equal("Leeds", customer.City);
        }

        [Fact]
        public void Lane_PED_needs_an_entry_or_an_exit_of_digits_only()
        {
            Assert.Equal("123", new LanePED("123", "").Entry);
            Assert.ThrowsAny<SemanticValidationException>(() => new LanePED("", ""));
            Assert.ThrowsAny<SemanticValidationException>(() => new LanePED("12a", ""));
        }

        [Fact]
        public void A_correction_factor_keeps_all_its_decimals()
        {
            var calibration = new TestArticleCalibration(Guid.NewGuid(), AutomaticWeighingType.Check, 200m, 0m, TestArticleCalibrationTarget.Device,
                new ConveyorId(1, 1), new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITestArticleCalibrationRoundingService>());

            calibration.SetCorrectionFactor(0.9875m);

            Assert.Equal(4, calibration.CorrectionFactor.Value.Precision);
        }
    }
}
