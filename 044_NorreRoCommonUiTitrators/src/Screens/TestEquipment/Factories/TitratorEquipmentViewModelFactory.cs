/*
 * Builds the view model for one titrator equipment type, handing each new instance the logger,
 * equipment translations and equipment selection service that the factory received once.
 */
using System.Collections.Generic;
using Castle.Core.Logging;
using NorreRo.CommonUi.Screens.AdditionalEquipment;
using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
using NorreRo.CommonUi.Titrators.Screens.TestEquipment.ViewModels;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using System;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CommonUi.Titrators.Screens.TestEquipment.Factories
{
    public class TitratorEquipmentViewModelFactory : ITitratorEquipmentViewModelFactory
    {
        private readonly ILogger _logger;
        private readonly EquipmentTranslations _eqTranslations;
        private readonly ISelectEquipmentService _selectEqService;

        public TitratorEquipmentViewModelFactory(ILogger logger,
            EquipmentTranslations eqTranslations,
            ISelectEquipmentService selectEqService)
        {
            // Every dependency is checked here, so a missing one fails when the factory is built
            // rather than on the first CreateEquipment call.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eqTranslations = eqTranslations ?? throw new ArgumentNullException(nameof(eqTranslations));
            _selectEqService = selectEqService ?? throw new ArgumentNullException(nameof(selectEqService));
        }

        /// <summary>
        /// Each call returns a new TitratorEquipmentViewModel, and the observer is passed through
        /// to its base. The componentTypes are kept on it as ComponentTypes, which the screen
        /// groups by and from which it derives its sort order.
        /// </summary>
        public EquipmentViewModel CreateEquipment(EquipmentType equipmentType,
            IReadOnlyCollection<ComponentType> componentTypes,
            bool isMultiSelection,
            IEquipmentObserver observer)
        {
            return new TitratorEquipmentViewModel(componentTypes, equipmentType, isMultiSelection, observer,
                _logger, _eqTranslations, _selectEqService);
        }
    }
}
