/*
 * Builds the equipment selection view model that matches the equipment type in the given options.
 * Every view model receives the logger, translations, pager and courier held by the factory, plus
 * a new filter view model of its own kind. This means filters are never shared between created
 * instances, while the one pager instance is. Equipment types without a dedicated screen fall back
 * to the default selection view model.
 */
using System;
using Castle.Core.Logging;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
using NorreRo.CommonUi.Screens.SelectEquipment.Options;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.Balance;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.DigitalMultimeter;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.GeneratorInterfaceTester;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.Micrometer;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.ReferenceBurette;
using NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.ResistorBox;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Factories
{
    public class SelectEquipmentViewModelFactory : ISelectEquipmentViewModelFactory
    {
        /// <summary>
        /// These four are checked for null once in the constructor and then handed unchanged to
        /// each view model the factory creates.
        /// </summary>
        private readonly ILogger _logger;
        private readonly SelectEquipmentTranslations _translation;
        private readonly IRequestCourier _courier;
        private readonly IPager _pager;

        public SelectEquipmentViewModelFactory(
            ILogger logger,
            SelectEquipmentTranslations translation,
            IPager pager,
            IRequestCourier courier)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _translation = translation ?? throw new ArgumentNullException(nameof(translation));
            _pager = pager ?? throw new ArgumentNullException(nameof(pager));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
        }

        /// <summary>
        /// Chooses the concrete class from options.EquipmentType and passes the options object
        /// itself to the view model as its first argument. Null options throw ArgumentNullException
        /// before the switch. An equipment type with no case here throws NotImplementedException,
        /// so a new enum value needs a new case.
        /// </summary>
        public ISelectEquipmentViewModel Create(SelectEquipmentOptions options)
        {
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            ISelectEquipmentViewModel result;
            switch (options.EquipmentType)
            {
                // Each dedicated case pairs a selection view model with the filter view model for
                // the same kind of equipment, and all of them take their arguments in the same
                // order.
                case EquipmentType.GeneratorInterfaceTester:
                    result = new SelectGeneratorInterfaceTesterViewModel(
                        options, 
                        _logger, 
                        _translation, 
                        new GeneratorInterfaceTesterFilterViewModel(),
                        _pager,
                        _courier);
                    break;

                case EquipmentType.ReferenceBurette:
                    result = new SelectReferenceBuretteViewModel(
                        options,
                        _logger,
                        _translation,
                        new ReferenceBuretteFilterViewModel(),
                        _pager,
                        _courier);
                    break;

                case EquipmentType.Balance:
                    result = new SelectBalanceViewModel(
                        options,
                        _logger,
                        _translation,
                        new BalanceFilterViewModel(),
                        _pager,
                        _courier);
                    break;

                case EquipmentType.Micrometer:
                    result = new SelectMicrometerViewModel(
                        options,
                        _logger,
                        _translation,
                        new MicrometerFilterViewModel(),
                        _pager,
                        _courier);
                    break;

                case EquipmentType.DigitalMultimeter:
                    result = new SelectDigitalMultimeterViewModel(
                        options,
                        _logger,
                        _translation,
                        new DigitalMultimeterFilterViewModel(),
                        _pager,
                        _courier);
                    break;

                case EquipmentType.ResistorBox:
                    result = new SelectResistorBoxViewModel(
                        options,
                        _logger,
                        _translation,
                        new ResistorBoxFilterViewModel(),
                        _pager,
                        _courier);
                    break;

                // Both thermometer types and the tachometer share the default screen and filter, so
                // they have no screen of their own.
                case EquipmentType.AmbientThermometer:
                // For example, options with EquipmentType Tachometer fall through to this group
                // and get a SelectDefaultEquipmentViewModel with a fresh
                // DefaultEquipmentFilterViewModel.
                case EquipmentType.TemperatureSensor:
                case EquipmentType.Tachometer:
                    result = new SelectDefaultEquipmentViewModel(
                        options,
                        _logger,
                        _translation,
                        new DefaultEquipmentFilterViewModel(),
                        _pager,
                        _courier);
                    break;

                // Any other value ends here, including one that has no name in the enum. Because
                // this path throws, result is assigned on every path that reaches the return.
                default:
                    throw new NotImplementedException();
            }
            return result;
        }
    }
}
