/*
 * Concrete test-equipment step that creates its per-type view models through the factory and
 * presents them grouped by their translated label.
 */
using NorreRo.CommonUi.ScreenElements.WeightsThumbnail;
using NorreRo.CommonUi.Screens.AdditionalEquipment.Factories;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Windows.Data;
using System.ComponentModel;
using System.Linq;
using Castle.Core.Logging;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel
{
    public class TestEquipmentViewModel : TestEquipmentBaseViewModel
    {
        private readonly IEquipmentViewModelFactory _equipmentViewModelFactory;

        public TestEquipmentViewModel(ILogger logger, 
                                      EquipmentTranslations translation,
                                      IRequestCourier courier,
                                      IEquipmentViewModelFactory equipmentViewModelFactory) : base(courier, logger, translation) 
        {
            _equipmentViewModelFactory = equipmentViewModelFactory ?? throw new ArgumentNullException(nameof(equipmentViewModelFactory));
        }

        public override ICollectionView CreateView()
        {
            if (Equipment is null)
            {
                return null;
            }

            // GetDefaultView returns the same view for the same collection instance, so the groups
            // are cleared first; otherwise each read of EquipmentView would stack another
            // grouping.
            var view = CollectionViewSource.GetDefaultView(Equipment);
            var groupBy = nameof(EquipmentViewModel.DefaultLabel);
            view.GroupDescriptions.Clear();
            // View models with the same DefaultLabel appear under one group header.
            view.GroupDescriptions.Add(new PropertyGroupDescription(groupBy));
            return view;
        }

        public override EquipmentViewModel[] CreateEquipments(EquipmentConfigDto config)
        {
            // Creates one view model per allowed type, all sharing the config's selection mode and
            // this instance as observer. A null config yields null instead of an array.
            return config?.AllowedTypes.Select(type => _equipmentViewModelFactory.CreateEquipment(type, config.IsMultiSelection, this)).ToArray();
        }
    }
}
