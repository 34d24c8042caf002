/*
 * Backs the device-location screen of the basic device test by reading and saving the location of
 * the device under test. Initialize takes the device id from the test workflow state before
 * handing off to the shared location view model. The query and command overrides both send through
 * the courier using that id. After a save, the single command result is passed to every field and
 * reduced to a success flag.
 */
using MediatR;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.CommonUi.ScreenElements.DeviceLocation.ViewModel;
using PRIRONOR.Certificates.BTR.Application.Devices.Queries;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using NorreRo.CommonUi.ScreenElements.DeviceLocation;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.BTR.Application.Devices.Commands;

using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries;

namespace NorreRo.BTR.Screens.Basic.ViewModel

{

        public class BasicTestDeviceLocationViewModel : DeviceLocationViewModel
        {
            private readonly IRequestCourier _courier;
            private readonly IWorkflowStateHook _workflowStateHook;

            /// <summary>
            /// Set only in Initialize; both overrides read it, so they depend on Initialize having
            /// run first.
            /// </summary>
            private DeviceId _deviceId;

            public BasicTestDeviceLocationViewModel(ILogger logger,
                IRequestCourier courier,
                IWorkflowStateHook workflowStateHook,
                IDataValidator<DeviceLocationCandidate> dataValidator,
                DeviceLocationTranslations translation)
                : base(logger, courier, dataValidator, translation)
            {
                // The base also receives the courier, but this class keeps its own reference for
                // the overrides and rejects null here.
                _courier = courier ?? throw new ArgumentNullException(nameof(courier));
                _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            }

            public override Task Initialize(CancellationToken cancellationToken)
            {
                // Read before delegating to the base so the id is already set if the base calls
                // the overrides during its own initialization.
                _deviceId = _workflowStateHook.GetState<DeviceTestWorkflowState>().DeviceId;

                return base.Initialize(cancellationToken);
            }

            protected override Task<Result<DeviceLocationResponse, IValidationState>> SendGetDeviceLocationQuery(CancellationToken cancellationToken)
            {
                // Passes the courier's result through unchanged, either the location response or a
                // validation state.
                return _courier.Send(new GetRegisteredDeviceLocationQuery{DeviceId = _deviceId}, cancellationToken);
            }
            protected override async Task<bool> SendCommand(CancellationToken cancellationToken)
            {
                // Only Building, Floor, Room and Notes are sent; UseNotes is not part of the
                // candidate.
                var result = await _courier.Send(new SetRegisteredDeviceLocatonCommand
                {
                    DeviceId = _deviceId,
                    Location = new DeviceLocationCandidate
                    {
                        Building = Building.Value,
                        Floor = Floor.Value,
                        Room = Room.Value,
                        Notes = Notes.Value,
                    }
                }, cancellationToken).ConfigureAwait(false);

                // Every field gets the same result, so each can show the outcome of the whole
                // save.
                Building.RegisterValidatedResult(result);
                Floor.RegisterValidatedResult(result);
                Room.RegisterValidatedResult(result);
                Notes.RegisterValidatedResult(result);
                // UseNotes is only notified of the result rather than validated against it.
                UseNotes.RegisterNotifiedResult(result);

                // Only the success flag goes back; the validation details stay with the fields.
                return result.IsSuccess;
            }
        }
    
}
