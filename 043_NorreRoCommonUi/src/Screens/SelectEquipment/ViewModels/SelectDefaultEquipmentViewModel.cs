/*
 * Fixes the equipment selector to the plain equipment DTO type and passes every dependency
 * unchanged to the generic base, which does the loading, filtering, paging and selection.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;

using Castle.Core.Logging;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
using NorreRo.CommonUi.Screens.SelectEquipment.Options;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

public class SelectDefaultEquipmentViewModel : SelectEquipmentViewModel<EquipmentDto>
{
  public SelectDefaultEquipmentViewModel(
    SelectEquipmentOptions options,
    ILogger logger,
    SelectEquipmentTranslations translation,
    IEquipmentFilter filter,
    IPager pager,
    IRequestCourier courier)
    : base(options, logger, translation, filter, pager, courier)
  {
  }
}
