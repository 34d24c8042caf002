using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.Factories;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Impl.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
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

        /// <summary> Values kept as entered, to two decimals. </summary>
        private sealed class TwoDecimals : ITestArticleCalibrationRoundingService
        {
            public Task<Numeric> RoundTestValue(decimal value, TestArticleCalibrationTarget target, ConveyorId conveyorId) => Task.FromResult(new Numeric(value, value, 2));
            public Task<Numeric> RoundPreWeight(decimal value) => Task.FromResult(new Numeric(value, value, 2));
        }

        private sealed class Load : ITestLoad
        {
            public Load(decimal value) => TestLoadValue = RangedNumeric.Create(value, null, null, null);
            public RangedNumeric TestLoadValue { get; }
            public Numeric? Cmv => null;
            public bool Filled => true;
            public IReadOnlyCollection<WeightId> UsedWeightIds => Array.Empty<WeightId>();
        }

        [Fact]
        public async Task A_new_pre_weight_and_test_load_clear_the_calibrated_value_with_the_readings()
        {
            var calibration = new TestArticleCalibration(Guid.NewGuid(), AutomaticWeighingType.Check, 200m, 0m, TestArticleCalibrationTarget.Device,
                new ConveyorId(1, 1), new TwoDecimals());
            await calibration.SetPreWeightAndTestLoad(200m, new Load(200m));
            await calibration.SetStaticReading1(200m);
            await calibration.SetStaticReading2(200m);
            await calibration.SetDynamicReading1(201m);
            await calibration.SetDynamicReading2(201m);
            Assert.Equal(201m, calibration.ActualValue.Value.OriginalValue);

            await calibration.SetPreWeightAndTestLoad(210m, new Load(210m));

            Assert.Null(calibration.DynamicReading1);
            Assert.False(calibration.Calibrated);
        }
    }
}
