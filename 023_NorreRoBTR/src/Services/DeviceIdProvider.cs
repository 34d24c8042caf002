/*
 * Works out which device the current work applies to. A device id from a running device-test
 * workflow comes first. Otherwise it uses the set-up device id, and then the default one. If none
 * is found it returns a validation error.
 */
using System;
using CSharpFunctionalExtensions;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Services
{
    public class DeviceIdProvider : IDeviceIdProvider
    {
        private readonly IWorkflowStateHookResolver _workflowStateHookResolver;
        private readonly IDeviceIdSetupProvider _deviceIdSetup;
        private readonly IDefaultDeviceIdProvider _defaultDeviceId;

        public DeviceIdProvider(
            IWorkflowStateHookResolver workflowStateHookResolver,
            IDeviceIdSetupProvider deviceIdSetup,
            IDefaultDeviceIdProvider defaultDeviceId)
        {
            _workflowStateHookResolver = workflowStateHookResolver ?? throw new ArgumentNullException(nameof(workflowStateHookResolver));
            _deviceIdSetup = deviceIdSetup ?? throw new ArgumentNullException(nameof(deviceIdSetup));
            _defaultDeviceId = defaultDeviceId ?? throw new ArgumentNullException(nameof(defaultDeviceId));
        }

        public Result<DeviceId, IValidationState> CurrentDeviceId()
        {
            // When the resolved hook holds a DeviceTestWorkflowState, its DeviceId is used even if
            // it is null. The setup and default providers are asked only when no such state
            // exists.
            var deviceId = _workflowStateHookResolver.ResolveHook().TryGetState(out DeviceTestWorkflowState state)
                ? state.DeviceId
                : _deviceIdSetup.CurrentDeviceId() ?? _defaultDeviceId.DefaultDeviceId();

            // A null result from the chosen source becomes a failed result with one error keyed by
            // "DeviceId" instead of an exception.
            return deviceId != null
                ? ValidationStateBuilder.Pure(deviceId)
                : ValidationStateBuilder.Zero<DeviceId>().AppendError(
                    ValidationError.Error(nameof(DeviceId), "Could not find correct device id"));
        }
    }


}
