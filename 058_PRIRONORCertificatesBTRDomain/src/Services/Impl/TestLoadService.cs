using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Impl
{
    /// <summary>
    /// Builds the test load of a point: a load lies above zero and within the device's capacity. Without weights it is
    /// a nominal load; with weights the shared test load factory sums them from the device's selected weight sets.
    /// </summary>
    public class TestLoadService : ITestLoadService
    {
        private readonly IDeviceInfoProviderFactory _deviceInfoProviderFactory;
        private readonly IDependencyProvider _dependencyProvider;

        public TestLoadService(IDeviceInfoProviderFactory deviceInfoProviderFactory, IDependencyProvider dependencyProvider)
        {
            _deviceInfoProviderFactory = deviceInfoProviderFactory ?? throw new ArgumentNullException(nameof(deviceInfoProviderFactory));
            _dependencyProvider = dependencyProvider ?? throw new ArgumentNullException(nameof(dependencyProvider));
        }

        public async Task<Result<ITestLoad, IValidationState>> CreateTestLoad(TestLoadDto testLoad, DeviceId deviceId, CancellationToken cancellationToken)
        {
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));

            var maximum = _deviceInfoProviderFactory.GetInfoProvider(deviceId).GetMaxCapacity().OriginalValue;
            var value = testLoad.TestLoad.OriginalValue;
            var check = ValidationStateBuilder.Pure()
                .AppendErrorIf(value <= 0, ValidationError.Error("TestLoad", "A test load lies above zero"))
                .AppendErrorIf(value > maximum, ValidationError.Error("TestLoad", $"A test load lies within the device capacity {maximum}"));
            if (check.IsFailure)
                return check.ConvertFailure<ITestLoad>();

            return testLoad.UsedWeights is null || testLoad.UsedWeights.Length == 0
                ? ValidationStateBuilder.Pure<ITestLoad>(new NominalTestLoad(testLoad.TestLoad))
                : await CreateTestLoadFromWeightSets(testLoad.TestLoad, testLoad.UsedWeights, null, true, cancellationToken).ConfigureAwait(false);
        }

        public Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(RangedNumeric testLoadValue, IEnumerable<WeightId> usedWeightIds,
            RangedNumeric? tare, bool allowUnfilledLoad, CancellationToken cancellationToken) =>
            _dependencyProvider.Resolve<ITestLoadFactory>()
                .CreateTestLoadFromWeightSets(testLoadValue, usedWeightIds.ToArray(), tare, allowUnfilledLoad, cancellationToken);

        public Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(RangedNumeric testLoadValue, RangedNumeric? tare,
            bool allowUnfilledLoad, CancellationToken cancellationToken) =>
            _dependencyProvider.Resolve<ITestLoadFactory>()
                .CreateTestLoadFromWeightSets(testLoadValue, tare, allowUnfilledLoad, cancellationToken);
    }
}
