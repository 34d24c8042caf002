/*
 * Builds a validated system device aggregate from a SystemDeviceCandidate. Create checks the
 * candidate with the specification factory, turns its raw component ID, device ID and component
 * type into value objects, and passes them to the private constructor together with the
 * candidate's text fields. It then applies the candidate's test selection, or the default one,
 * through SetTestSelection, so a successfully created device has a TestSelection; the same method
 * can replace it later.
 */
using System;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates
{
    public sealed class SystemDevice : 
        AggregateRoot<ComponentId>
    {
        private SystemDevice(
            ComponentId id,
            DeviceId deviceId,
            SystemDeviceBase model,
            string serialNumber,
            string modelName,
            string manufacturer,
            string assetNumber = null)
        {
            // Every argument except assetNumber is required. A null throws here instead of
            // producing a validation failure, so a null text field on the candidate surfaces as an
            // exception from Create.
            Id = id ?? throw new ArgumentNullException(nameof(id));
            DeviceId = deviceId ?? throw new ArgumentNullException(nameof(deviceId));
            SystemModel = model ?? throw new ArgumentNullException(nameof(model));
            SerialNumber = serialNumber ?? throw new ArgumentNullException(nameof(serialNumber));
            ModelName = modelName ?? throw new ArgumentNullException(nameof(modelName));
            Manufacturer = manufacturer ?? throw new ArgumentNullException(nameof(manufacturer));
            AssetNumber = assetNumber;
        }

        public DeviceId DeviceId { get; }

        public SystemDeviceBase SystemModel { get; } = default!;

        public string SerialNumber { get; }

        public string ModelName { get; }

        public string Manufacturer { get; }

        public string AssetNumber { get; }
        /// <summary>
        /// Set only through SetTestSelection, which Create calls right after construction.
        /// </summary>
        public SystemDeviceTestSelection TestSelection { get; private set; } = default!;

        /// <summary>
        /// If SetTestSelection fails, Check replaces the success with its validation state, so no
        /// device is returned without a TestSelection. A null TestSelection on the candidate falls
        /// back to DefaultCandidate.
        /// </summary>
        public static Result<SystemDevice, IValidationState> Create(
            SystemDeviceCandidate candidate,
            ISpecificationFactory specFactory)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // The arguments to each Combine are evaluated when that call runs, so DeviceId.Create
            // and TccSecondaryDevices.Create execute even if the specification or ComponentId step
            // failed. Flatten is the combining function for each pair of results, and Map receives
            // the three value objects as separate arguments.
            return specFactory    
                .IsSatisfiedBy(candidate)
                .Bind(_ => ComponentId.Create(candidate.ComponentId))
                .Combine(
                    DeviceId.Create((int)candidate.DeviceId),
                    ValidationStateBuilder.Flatten<ComponentId, DeviceId>)
                .Combine(
                    TccSecondaryDevices.Create(candidate.ComponentType),
                    ValidationStateBuilder.Flatten<ComponentId, DeviceId, SystemDeviceBase>)
                .Map(
                    (titratorDeviceId, deviceId, systemModel) =>
                        new SystemDevice(
                            titratorDeviceId,
                            deviceId,
                            systemModel,
                            candidate.SerialNumber,
                            candidate.ModelName,
                            candidate.Manufacturer,
                            candidate.AssetNumber))
                .Check(data => data.SetTestSelection(candidate.TestSelection ?? SystemDeviceTestSelection.DefaultCandidate));
        }

        /// <summary>
        /// Last call wins.
        /// </summary>
        public Result<Unit, IValidationState> SetTestSelection(SetTestSelectionCandidate candidate)
        {
            // On failure the Tap step is skipped and the current TestSelection stays unchanged. On
            // success the new value replaces it, and only Unit is returned.
            return SystemDeviceTestSelection.Create(candidate)
                .Tap(testSelection => TestSelection = testSelection)
                .AsUnit();
        }
    }
}
