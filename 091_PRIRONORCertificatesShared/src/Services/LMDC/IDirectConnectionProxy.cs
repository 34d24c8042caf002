/*
 * Declares an asynchronous proxy for direct device connection calls whose results come back in a
 * direct-connection result DTO rather than a Result wrapper. It reads the current indication, the
 * electrical and test-load configuration, the connected device and test order results, and it
 * sends or discards test orders.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;

namespace PRIRONOR.Certificates.Shared.Services.LMDC;

/// <summary>
/// Прокси сервис для работы с LMDC (без обертки в Result)
/// </summary>
public interface IDirectConnectionProxy
{
    /// <summary>
    /// Every call takes a cancellation token with no default value.
    /// </summary>
    Task<DirectConnectionResultDto<IndicationValueDto>> GetCurrentIndication(CancellationToken cancellationToken);
    Task<DirectConnectionResultDto<DeviceElectricalConfigurationDto>> GetDeviceElectricalConfiguration(
        CancellationToken cancellationToken);

    /// <summary>
    /// Only the second type argument sets the returned payload; the first names a reference-type
    /// contract type.
    /// </summary>
    Task<DirectConnectionResultDto<TResultDto>> GetTestOrderResult<TLarsResultContract, TResultDto>(CancellationToken cancellationToken)
        where TLarsResultContract : class
        where TResultDto : class;

    Task<DirectConnectionResultDto<DeviceTestLoadsConfigurationDto>> GetDeviceTestLoadsConfiguration(
        CancellationToken cancellationToken);

    /// <summary>
    /// Отправка готовой команды на испытание
    /// </summary>
    Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrder<TSendDto, TLarsContract>(TSendDto testOrder, CancellationToken cancellationToken)
        where TSendDto : class
        where TLarsContract : class;

    /// <summary>
    /// Works like SendTestOrder but also takes a test name with the order.
    /// </summary>
    Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrderEx<TSendDto, TLarsContract>(string testName, TSendDto testOrder, CancellationToken cancellationToken)
        where TSendDto : class
        where TLarsContract : class;

    /// <summary>
    /// The discard request carries a single string parameter, and the second type argument sets the
    /// result payload type.
    /// </summary>
    Task<DirectConnectionResultDto<TResultDto>> DiscardTestOrder<TLarsResultContract, TResultDto>(
        SingleStringParam stringParam, CancellationToken cancellationToken)
        where TLarsResultContract : class
        where TResultDto : class;


    /// <summary>
    /// Получение данных USB-устройства
    /// </summary>
    Task<DirectConnectionResultDto<ConnectedDeviceDto>> GetConnectedDevice(CancellationToken cancellationToken);
}
