/*
 * Builds the lookup view of one weight set by creating an unselected LookupWeightModel for each
 * item. A selection change on any weight re-raises IsSelectable, and setting ShowCorrectOnly
 * copies the value down to every weight. Dispose removes both kinds of subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.TestLoadLookup.ViewModel
{
    public class LookupWeightSetModel : Engine.ViewModels.ViewModel
    {
        public LookupWeightSetModel(WeightSetDto weightSet, MassUnitOfMeasure testLoadUoM, ILookupWeightModelFactory weightModelFactory)
        {
            if (weightModelFactory == null)
                throw new ArgumentNullException(nameof(weightModelFactory));

            WeightSetDto = weightSet ?? throw new ArgumentNullException(nameof(weightSet));

            // ToArray runs the factory exactly once per item, so each weight model is created and
            // subscribed once. A deferred Select would create and subscribe new models on every
            // enumeration.
            Weights = Array.AsReadOnly(WeightSetDto.Items.Select(w =>
            {
                var weightModel = weightModelFactory.CreateWeightModel(WeightSetDto, w, false, testLoadUoM);
                weightModel.SelectionChanged += WeightSelectionChanged;
                return weightModel;
            }).ToArray());

            RaisePropertyChanged(nameof(IsSelectable));
            ShowCorrectOnly.AfterChange += ShowCorrectOnlyOnAfterChange;
        }

        /// <summary>
        /// True when at least one weight is selectable and false for a set with no items. A change
        /// to a weight's IsSelectable alone raises nothing here, so Refresh must be called to
        /// report it.
        /// </summary>
        public bool IsSelectable => Weights.Any(w => w.IsSelectable);

        public WeightSetDto WeightSetDto { get; }

        public IReadOnlyCollection<LookupWeightModel> Weights { get; }

        public ViewModelProperty<bool> ShowCorrectOnly { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);

        private void ShowCorrectOnlyOnAfterChange(object sender, EventArgs e)
        {
            foreach (var weightModel in Weights)
            {
                weightModel.ShowCorrectOnly.Value = ShowCorrectOnly.Value;
            }
        }

        public void Refresh()
        {
            RaisePropertyChanged(nameof(IsSelectable));
        }

        private void WeightSelectionChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls skip the unsubscribing, while base.Dispose
            // still runs on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (LookupWeightModel weightModel in Weights)
                    {
                        weightModel.SelectionChanged -= WeightSelectionChanged;
                    }

                    ShowCorrectOnly.AfterChange -= ShowCorrectOnlyOnAfterChange;
                }

                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        private bool _isDisposed;
    }
}
