/*
 * Turns a stored device test into a result-wrapped DTO, choosing the data source by component
 * type. MapAsync rejects a null entity. It then sends coulometer board tests to a branch that
 * loads the board, and every other test to a branch that loads the system device by component id
 * and adds its model name and serial number. In both branches a failed lookup passes through the
 * returned Result and no DTO is built. The overload that takes an initial result always throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.TCC.Application.TestProgress.Dtos;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;
using PRIRONOR.TypeMapping;
using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;


namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Mappings
{
    public class DeviceTestEntityToDtoMapping : IAsyncTypeMapper<DeviceTestEntity, Result<DeviceTestDto, IValidationState>>
    {
        private readonly ISystemDevicesRepository _systemDevicesRepository;
        /// <summary>
        /// Each branch of MapAsync uses exactly one of these two repositories.
        /// </summary>
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;

        public DeviceTestEntityToDtoMapping(
            ISystemDevicesRepository systemDevicesRepository,
            ICoulometerBoardRepository coulometerBoardRepository)
        {
            _systemDevicesRepository = systemDevicesRepository.ThrowIfNull(nameof(systemDevicesRepository));
            _coulometerBoardRepository = coulometerBoardRepository.ThrowIfNull(nameof(coulometerBoardRepository));
        }

        public Task<Result<DeviceTestDto, IValidationState>> MapAsync(DeviceTestEntity source, CancellationToken cancellationToken)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Only ComponentType.CoulometerBoard takes the first branch; every other component
            // type is mapped as a system device.
            return source.ComponentType == ComponentType.CoulometerBoard
                ? MapCoulometerBoard(source, cancellationToken)
                : MapSystemDeviceTest(source, cancellationToken);
        }

        private Task<Result<DeviceTestDto, IValidationState>> MapCoulometerBoard(DeviceTestEntity source, CancellationToken cancellationToken)
        {
            // Builds a base DeviceTestDto from the entity's own fields. It is produced only when
            // the board lookup succeeds; otherwise the lookup's failure is returned.
            return _coulometerBoardRepository.GetAsync(cancellationToken)
                .Map(coulometerBoard => new DeviceTestDto(
                        ComponentId: source.ComponentId,
                        State: source.State,
                        Stage: source.Stage,
                        ComponentType: source.ComponentType,
                        RunOptions: source.RunOptions,
                        FinishTestDate: source.FinishTestDate.ToLockable()));
        }

        private Task<Result<DeviceTestDto, IValidationState>> MapSystemDeviceTest(DeviceTestEntity source, CancellationToken cancellationToken)
        {
            // The device is looked up by the component id inside the entity's Id, while the DTO's
            // ComponentId comes from the entity's ComponentId property.
            return _systemDevicesRepository.GetAsync(source.Id.ComponentId.Value, cancellationToken)
                .Map<SystemDevice, DeviceTestDto, IValidationState>(deviceInfo => new SystemDeviceTestDto(
                        ComponentId: source.ComponentId,
                        State: source.State,
                        Stage: source.Stage,
                        ComponentType: source.ComponentType,
                        RunOptions: source.RunOptions,
                        ModelName: deviceInfo.ModelName,
                        SerialNumber: deviceInfo.SerialNumber,
                        FinishTestDate: source.FinishTestDate.ToLockable()));
        }

        public Task<Result<DeviceTestDto, IValidationState>> MapAsync(
            DeviceTestEntity source,
            Result<DeviceTestDto, IValidationState> initial,
            CancellationToken cancellationToken)
        {
            // Mapping onto an existing result is not offered; callers must use the two-argument
            // MapAsync.
            throw new NotSupportedException();
        }
    }
}
