using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Ответ на запрос GetSelectedWeighingDevicesQuery
/// </summary>
public record GetSelectedWeighingDevicesResponse
{
    /// <summary>
    /// Доступные весовые устройства
    /// </summary>
    public IReadOnlyCollection<Lockable<WeighingDeviceDto>> AvailableDevices { get; init; }

    /// <summary>
    /// Выделенные для предприятия весовые устройства
    /// </summary>
    public IReadOnlyCollection<Lockable<WeighingDeviceDto>> SelectedDevices { get; init; }
}
