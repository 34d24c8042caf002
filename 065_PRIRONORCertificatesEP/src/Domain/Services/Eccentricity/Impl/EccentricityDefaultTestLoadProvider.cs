/*
 * Works out the default test load for an eccentricity test from the weighing device's maximum
 * capacity. The device model is read from the repository, and a third of its capacity is rounded
 * under a rule chosen by capacity band. That value is rounded again under the test-load rule and
 * passed to the test load factory, which builds the load from weight sets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity.Impl
{
    public class EccentricityDefaultTestLoadProvider : IEccentricityDefaultTestLoadProvider
    {
        private readonly IRoundingService _roundingService;
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly ITestLoadFactory _testLoadFactory;

        public EccentricityDefaultTestLoadProvider(IRoundingService roundingService,
            IWeighingDeviceRepository deviceRepository,
            ITestLoadFactory testLoadFactory)
        {
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
        }

        public async Task<ITestLoad> CreateDefaultLoad(CancellationToken cancellationToken)
        {
            var model = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);

            var maxCapacity = model.GetDeviceMaxCapacity();
            RangedNumeric defaultLoad;
            // The band is chosen on the capacity's original value. For example, a capacity of 6
            // gives 2 before rounding under the below-10 rule, while 30 gives 10 under the
            // 10-and-above rule.
            switch (maxCapacity.OriginalValue)
            {
                // A zero or negative capacity cannot yield a usable load, so it stops the flow
                // with a validation error instead of producing a zero or negative default.
                case var size when size <= 0m:
                    throw new DomainValidationException($"Incorrect device maximum capacity of {maxCapacity}");
                case var size when size < 10m:
                    defaultLoad = _roundingService.RoundValue((decimal)maxCapacity / 3, "ECCENTRICITY-DefaultTestLoadLower10");
                    break;
                default: 
                    defaultLoad = _roundingService.RoundValue((decimal)maxCapacity / 3, "ECCENTRICITY-DefaultTestLoadGreaterEqual10");
                    break;
            }

            // No tare is applied and unfilled loads are allowed; only the result's Value is
            // returned to the caller.
            var testLoadWithTolerance = await _testLoadFactory.CreateTestLoadFromWeightSets(
                _roundingService.RoundValue((decimal)defaultLoad, "ECCENTRICITY-TestLoad"),
                tare: null,
                allowUnfilledLoad: true,
                cancellationToken: cancellationToken
            ).ConfigureAwait(false);

            return testLoadWithTolerance.Value;
        }
    }
}
