/*
 * Builds EquipmentViewModel instances, one per call, for a given equipment type. Every instance
 * receives the same logger, equipment translations and selection service that the factory got at
 * construction, so callers only supply the type, the selection mode and the observer.
 */
using System;
using Castle.Core.Logging;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.Factories
{
    public class EquipmentViewModelFactory : IEquipmentViewModelFactory
    {
        private readonly ILogger _logger;
        private readonly EquipmentTranslations _eqTranslations;
        private readonly ISelectEquipmentService _selectEqService;

        public EquipmentViewModelFactory(ILogger logger,
                                         EquipmentTranslations eqTranslations,
                                         ISelectEquipmentService selectEqService)
        {
            // Each dependency is checked once here, so CreateEquipment can pass them on without
            // further checks; the view model still rechecks the observer and the service itself.
            _logger            = logger ?? throw new ArgumentNullException(nameof(logger));
            _eqTranslations    = eqTranslations ?? throw new ArgumentNullException(nameof(eqTranslations));
            _selectEqService   = selectEqService ?? throw new ArgumentNullException(nameof(selectEqService));
        }

        public ViewModel.EquipmentViewModel CreateEquipment(PRIRONOR.Certificates.Common.Models.EquipmentType equipmentType,
                                                            bool isMultiSelection,
                                                            IEquipmentObserver observer)
        {
            // Nothing is cached, so two calls with the same type give two independent selections.
            return new ViewModel.EquipmentViewModel(equipmentType,
                                                    isMultiSelection,
                                                    observer,
                                                    _logger,
                                                    _eqTranslations,
                                                    _selectEqService);
        }
    }
}
