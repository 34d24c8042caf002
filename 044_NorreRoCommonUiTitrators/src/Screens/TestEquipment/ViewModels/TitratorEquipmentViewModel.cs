/*
 * An equipment entry of the titrator test equipment screen that also carries the component types
 * it covers. Its position in the list is derived from those types.
 */
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using NorreRo.Common.Domain.Titrators.Attributes;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;
using NorreRo.CommonUi.Screens.AdditionalEquipment;

namespace NorreRo.CommonUi.Titrators.Screens.TestEquipment.ViewModels
{
    public class TitratorEquipmentViewModel : EquipmentViewModel
    {
        private bool _isDisposed;

        public TitratorEquipmentViewModel(
            IReadOnlyCollection<ComponentType> componentTypes,
            EquipmentType equipmentType,
            bool isMultiSelection,
            IEquipmentObserver observer,
            ILogger logger,
            EquipmentTranslations translation,
            ISelectEquipmentService selectEquipmentService) : base(equipmentType, isMultiSelection, observer, logger, translation, selectEquipmentService)
        {
            ComponentTypes = componentTypes;
        }

        public IReadOnlyCollection<ComponentType> ComponentTypes { get; set; }

        public int Order
        {
            get
            {
                // Order is the lowest StringOrderValueAttribute order among the component types;
                // for types with orders 4 and 2 it is 2. An empty ComponentTypes makes Min throw,
                // since there is no element to return.
                return ComponentTypes.Min(componentType => componentType.GetAttribute<StringOrderValueAttribute>().Order);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag only records that disposal happened; the base Dispose is called on every
            // call, whatever the flag says.
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
