/*
 * Binds the generic selection view model to digital multimeter rows, and this class adds no
 * behaviour of its own.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.DigitalMultimeter
{
    using Castle.Core.Logging;
    using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
    using NorreRo.CommonUi.Screens.SelectEquipment.Options;
    using NorreRo.CommonUi.ScreenElements.Pager;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

    public class SelectDigitalMultimeterViewModel : SelectEquipmentViewModel<DigitalMultimeterEquipmentDto>
    {
        /// <summary>
        /// All six dependencies pass to the base constructor unchanged and in the same order, with
        /// no checks here.
        /// </summary>
        public SelectDigitalMultimeterViewModel(SelectEquipmentOptions options, ILogger logger, SelectEquipmentTranslations translation, IEquipmentFilter filter, IPager pager, IRequestCourier courier)
            : base(options, logger, translation, filter, pager, courier)
        {
        }
    }
}
