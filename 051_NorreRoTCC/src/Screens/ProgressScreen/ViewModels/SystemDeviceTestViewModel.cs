namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
using System;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.TCC.Workflow.Tests;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.TCC.Application.TestProgress.Dtos;
using Castle.Core.Logging;

/// <summary>
/// Представляет модель представления теста системного устройства.
/// </summary>
public abstract class SystemDeviceTestViewModel : TestViewModel
{
    #region Constructors & Destructors
    /// <summary>
    /// Инициализирует новый экземпляр <see cref="SystemDeviceTestViewModel"/> класса.
    /// </summary>
    /// <param name="dto">
    /// DTO, содержащее информацию о тестируемом объекте.
    /// </param>
    /// <param name="eventSubscriptionManager">
    /// Менеджер подписки на общие события.
    /// </param>
    /// <param name="courier">
    /// Курьер запросов.
    /// </param>
    /// <param name="testWorkflowRunner">
    /// Запускатель процесса выполнения тестов.
    /// </param>
    /// <param name="logger">
    /// Логгер.
    /// </param>
    /// <param name="translation">
    /// Переводы.
    /// </param>
    protected SystemDeviceTestViewModel(
        DeviceTestDto dto,
        IAnyEventSubscriptionManager eventSubscriptionManager,
        IRequestCourier courier,
        ITestWorkflowRunner testWorkflowRunner,
        ILogger logger,
        ProgressScreenTranslations translation)
        : base(dto, eventSubscriptionManager, courier, testWorkflowRunner, logger, translation)
    {
        // Only a SystemDeviceTestDto is accepted. A null dto also fails the type check and lands
        // in this branch.
        if (!(dto is SystemDeviceTestDto))
        {
            throw new ArgumentNullException(nameof(dto));
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Возвращает серийный номер устройства оборудования.
    /// </summary>
    public string SerialNumber => (this.TestDto as SystemDeviceTestDto).SerialNumber;

    /// <summary>
    /// Возвращает модель оборудования.
    /// </summary>
    public string ModelName => (this.TestDto as SystemDeviceTestDto).ModelName;
    #endregion
}
}
