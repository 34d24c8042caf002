using System.Linq;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The setup of a static eccentricity (SEOI) test on a gram conveyor of capacity 100, resolution 0.1,
    /// whose suggested loads may lie from 0 to 10.
    /// </summary>
    public class SEOITestSetupTests
    {
        private sealed class Conveyor : IInterceptor, ITestLoadSeriesService
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(IDeviceSettingsService.GetConveyorMaxCapacity) => Task.FromResult<decimal?>(100m),
                nameof(IDeviceSettingsService.GetDeviceSettings) => Task.FromResult(new DeviceSettingsReadModel { MassUnitOfMeasure = "Gram" }),
                _ => Task.FromResult(0.1m)
            };

            public Task<(decimal DefaultTestLoad, decimal MinValue, decimal MaxValue)> GetSuggestedTestLoadRange(
                decimal target, decimal? max, TestLoadSeriesTypes series, MassUnitOfMeasure uom) =>
                Task.FromResult((target, 0m, 10m));
        }

        private static SEOITestLoadCandidate Load(int position, decimal value) => new()
        {
            Position = position,
            TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(value, 0m, 10m, 0.1m) }
        };

        [Fact]
        public async Task Setup_data_with_a_load_past_its_range_is_refused_and_keeps_the_old_points()
        {
            var conveyor = new Conveyor();
            var settings = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDeviceSettingsService>(conveyor);
            var setup = new SEOITestSetup(new[] { SEOITestLoad.Create(RangedNumeric.Create(5m, 0m, 10m, 0.1m), 1, null).Value }, 1);

            var set = await setup.SetSetupData(new SEOITestSetupCandidate { NumberOfTestPoints = 2, TestLoadList = new[] { Load(1, 5m), Load(2, 50m) } },
                1, settings, conveyor);

            Assert.True(set.IsFailure);
            Assert.Equal(1, setup.NumberOfTestPoints);
            Assert.Equal(5m, Assert.Single(setup.TestLoadList).Value.RoundedValue);
        }
    }
}
