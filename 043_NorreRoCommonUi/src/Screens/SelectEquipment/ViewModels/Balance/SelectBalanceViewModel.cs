/*
 * Binds the generic selection view model to balance equipment rows, and this class adds no
 * behaviour of its own.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.Balance
{
    using Castle.Core.Logging;
    using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
    using NorreRo.CommonUi.Screens.SelectEquipment.Options;
    using NorreRo.CommonUi.ScreenElements.Pager;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

    public class SelectBalanceViewModel : SelectEquipmentViewModel<BalanceEquipmentDto>
    {
        /// <summary>
        /// All six dependencies pass to the base constructor unchanged and in the same order, with
        /// no checks here.
        /// </summary>
        public SelectBalanceViewModel(SelectEquipmentOptions options, ILogger logger, SelectEquipmentTranslations translation, IEquipmentFilter filter, IPager pager, IRequestCourier courier)
            : base(options, logger, translation, filter, pager, courier)
        {
        }
    }
}
