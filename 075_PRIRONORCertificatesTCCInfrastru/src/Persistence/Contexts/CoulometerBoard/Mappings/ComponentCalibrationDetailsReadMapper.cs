/*
 * Turns a stored certificate into the read-only list of component calibration details. Read walks
 * the components lazily and keeps only those whose candidate passes the aggregate's Validate. It
 * then builds each kept one with the matching Create, so the filter and the mapping must keep the
 * same three component cases in the same order. A component of any other type makes both steps
 * throw ArgumentException.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using CertificateDeviceDataModel = PRIRONOR.Certificates.TCC.Persistence.Models.Certificate.CertificateDeviceDataModel;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Mappings
{
    public partial class ComponentCalibrationDetailsReadMapper :
        DataModelReader<CertificateDataModel, ReadOnlyCollection<ComponentCalibrationDetailsAggregate>>
    {
        private readonly ILogger _logger;

        public ComponentCalibrationDetailsReadMapper(ILogger logger)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// Filtering before mapping is what lets the Map overloads read .Value without checking: a
        /// component whose details fail validation is left out of the list instead of causing an
        /// error.
        /// </summary>
        public override ReadOnlyCollection<ComponentCalibrationDetailsAggregate> Read(CertificateDataModel source)
        {
            return GetComponents(source)
                .Where(HasDetails)
                .Select(Map)
                .ToReadOnlyCollection();
        }

        /// <summary>
        /// Yields DSens entries, then burette drives, then the coulometer board only when one is
        /// stored, and always the certificate device last. For example, two DSens, one burette
        /// drive and no board give four items, with the certificate device fourth.
        /// </summary>
        private static IEnumerable<ComponentDataModel> GetComponents(CertificateDataModel source)
        {
            foreach (var dSens in source.Devices.DSenses)
            {
                yield return dSens;
            }

            foreach (var buretteDrive in source.Devices.BuretteDrives)
            {
                yield return buretteDrive;
            }

            if (source.Devices.CoulometerBoard != null)
            {
                yield return source.Devices.CoulometerBoard;
            }

            yield return source.CertificateDevice;
        }

        /// <summary>
        /// Runs only the domain validation, not Create, so no aggregate is built for components
        /// that will be dropped.
        /// </summary>
        private static bool HasDetails(ComponentDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            Result<Unit, IValidationState> validationResult;

            // Cases are tried top to bottom, so a type matching more than one pattern takes the
            // first case. Map uses the same order, so both pick the same aggregate kind.
            switch (source)
            {
                case DeviceDataModel device:
                    validationResult = SystemDeviceCalibrationDetailsAggregate.Validate(
                        new SystemDeviceCalibrationDetailsCandidate(device.ComponentId, device.SoftwareVersion));
                    break;
                case CoulometerBoardDataModel device:
                    validationResult = CoulometerBoardCalibrationDetailsAggregate.Validate(
                        new CoulometerBoardCalibrationDetailsCandidate(device.ComponentId, device.SerialNumber,
                            device.SoftwareVersion));
                    break;
                case CertificateDeviceDataModel device:
                    validationResult = TitratorCalibrationDetailsAggregate.Validate(
                        new TitratorCalibrationDetailsCandidate(device.ComponentId, device.SoftwareVersion));
                    break;
                default:
                    throw new global::System.ArgumentException("Unknown component " + source.GetType().Name);
            }

            // A failed validation only returns false; its errors are not logged or passed on.
            return validationResult.IsSuccess;
        }

        private ComponentCalibrationDetailsAggregate Map(ComponentDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            switch (source)
            {
                case DeviceDataModel device:
                    // device is statically typed here, so overload resolution picks the static
                    // Map(DeviceDataModel) rather than calling this method again; the same holds
                    // for the two cases below.
                    return Map(device);
                case CoulometerBoardDataModel device:
                    return Map(device);
                case CertificateDeviceDataModel device:
                    return Map(device);
                default:
                    throw new global::System.ArgumentException("Unknown component " + source.GetType().Name);
            }
        }

        // Each component's details as HasDetails validated them.
        private static ComponentCalibrationDetailsAggregate Map(DeviceDataModel device) =>
            SystemDeviceCalibrationDetailsAggregate.Create(new SystemDeviceCalibrationDetailsCandidate(device.ComponentId, device.SoftwareVersion)).Value;

        private static ComponentCalibrationDetailsAggregate Map(CoulometerBoardDataModel device) =>
            CoulometerBoardCalibrationDetailsAggregate.Create(new CoulometerBoardCalibrationDetailsCandidate(device.ComponentId, device.SerialNumber, device.SoftwareVersion)).Value;

        private static ComponentCalibrationDetailsAggregate Map(CertificateDeviceDataModel device) =>
            TitratorCalibrationDetailsAggregate.Create(new TitratorCalibrationDetailsCandidate(device.ComponentId, device.SoftwareVersion)).Value;
    }
}
