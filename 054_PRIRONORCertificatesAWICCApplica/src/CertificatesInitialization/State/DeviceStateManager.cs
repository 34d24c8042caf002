/*
 * Builds a DeviceState for each incoming UpdateDeviceCommand and passes it to the base evaluator's
 * overload. The state kept by the base class from an earlier evaluation is handed in as the
 * previous state. Answers already resolved there are therefore reused rather than queried again.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State
{
    using NorreRo.Common.Application;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class DeviceStateManager : StateManagerEvaluator<UpdateDeviceCommand>
    {
        private readonly IRequestCourier _requestCourier;

        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;

        public DeviceStateManager(IRequestCourier requestCourier, ITestLoadCalibrationRepository testLoadCalibrationRepository)
        {
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
        }

        public override async Task<UpdateDeviceCommand> EvaluateObjectState(UpdateDeviceCommand dto, CancellationToken cancellationToken = default)
        {
            // GetPreviousState, CurrentValue and CurrentState are null-propagated. If any link is
            // null, the new DeviceState gets a null previous state and resolves every flag by
            // querying.
            return await this.EvaluateObjectState(new DeviceState(dto, _requestCourier, GetPreviousState()?.CurrentValue?.CurrentState, _testLoadCalibrationRepository), cancellationToken).ConfigureAwait(false);
        }
    }
}
