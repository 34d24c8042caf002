using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Ответ на запрос о диапазоне устройства
/// </summary>
public record DeviceRangeResponse
{
    /// <summary>
    /// Идентификатор диапазона
    /// </summary>
    public WeighingRangeId RangeId { get; init; }

    /// <summary>
    /// Макс. нагрузка
    /// </summary>
    public Numeric Capacity { get; init; }

    /// <summary>
    /// Дробность
    /// </summary>
    public Numeric D { get; init; }

    /// <summary>
    /// May be null, unlike Capacity and D, so callers must handle a response without this value.
    /// </summary>
    public Numeric? E { get; init; }
}
