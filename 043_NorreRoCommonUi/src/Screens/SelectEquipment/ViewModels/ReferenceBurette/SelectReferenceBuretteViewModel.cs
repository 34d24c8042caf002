/*
 * Binds the generic selection view model to reference burette rows, and this class adds no
 * behaviour of its own.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.ReferenceBurette
{
    using Castle.Core.Logging;
    using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
    using NorreRo.CommonUi.Screens.SelectEquipment.Options;
    using NorreRo.CommonUi.ScreenElements.Pager;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

    public class SelectReferenceBuretteViewModel : SelectEquipmentViewModel<ReferenceBuretteEquipmentDto>
    {
        /// <summary>
        /// All six dependencies pass to the base constructor unchanged and in the same order, with
        /// no checks here.
        /// </summary>
        public SelectReferenceBuretteViewModel(SelectEquipmentOptions options, ILogger logger, SelectEquipmentTranslations translation, IEquipmentFilter filter, IPager pager, IRequestCourier courier)
            : base(options, logger, translation, filter, pager, courier)
        {
        }
    }
}
