/*
 * Wraps one weight of a weight set for the lookup list and converts its nominal and conventional
 * mass from grams into the test load's unit at construction. IsSelected holds the selection and
 * refuses changes while IsSelectable is false. Each accepted change is reported through
 * SelectionChanged, which LookupWeightSetModel listens to in order to refresh its own
 * IsSelectable.
 */
using System;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.TestLoadLookup.ViewModel
{
    public class LookupWeightModel
    {
        public LookupWeightModel(WeightSetDto weightSet, WeightSetItemDto weight, bool isSelected, MassUnitOfMeasure testLoadUoM, IWeightUnitConversion weightUnitConversion, IPrecisionProvider precisionProvider)
        {
            if (weightUnitConversion == null)
                throw new ArgumentNullException(nameof(weightUnitConversion));

            if (precisionProvider == null)
                throw new ArgumentNullException(nameof(precisionProvider));

            WeightSetDto = weightSet ?? throw new ArgumentNullException(nameof(weightSet));

            Dto = weight ?? throw new ArgumentNullException(nameof(weight));

            NominalInLoadUom = weightUnitConversion.Convert(Dto.NominalInGrams, WeightUnit.Gram, testLoadUoM);
            // A missing CMV stays null rather than being converted.
            ConventionalInLoadUom = Dto.CmvInGrams.HasValue ? weightUnitConversion.Convert(Dto.CmvInGrams.Value, WeightUnit.Gram, testLoadUoM) : (decimal?) null;


            // Both values are rounded to the provider's maximum weight precision and then passed
            // through FractionalTruncateInsignificantDigits. Every reader of these properties
            // therefore gets the processed figure, not the raw conversion result.
            NominalInLoadUom = NominalInLoadUom.RoundToMaxPrecision(precisionProvider.WeightMaxPrecision).FractionalTruncateInsignificantDigits();
            ConventionalInLoadUom = ConventionalInLoadUom?.RoundToMaxPrecision(precisionProvider.WeightMaxPrecision).FractionalTruncateInsignificantDigits();

            // Set before either handler is attached, so the initial value skips the IsSelectable
            // check and raises no SelectionChanged.
            IsSelected.Value = isSelected;

            // Cancelling whenever IsSelectable is false blocks both selecting and deselecting, so
            // a weight that is selected and then made unselectable stays selected.
            IsSelected.BeforeChange += (sender, args) => { args.CancelChange = !IsSelectable.Value; };

            IsSelected.AfterChange += (sender, args) =>
            {
                _selectionChangedEventSource.Raise(this, args);
            };
        }

        public event EventHandler<EventArgs> SelectionChanged
        {
            // Handlers are stored in _selectionChangedEventSource rather than in a delegate field,
            // and AfterChange raises them through it.
            add => _selectionChangedEventSource.Subscribe(value);
            remove => _selectionChangedEventSource.Unsubscribe(value);
        }

        public WeightSetDto WeightSetDto { get; }

        public ViewModelProperty<bool> IsSelected { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);

        public ViewModelProperty<bool> IsSelectable { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.Default);

        public ViewModelProperty<bool> IsEnabled { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.Default);

        public WeightSetItemDto Dto { get; }

        public decimal NominalInLoadUom { get; }

        public decimal? ConventionalInLoadUom { get; }

        public ViewModelProperty<bool> ShowCorrectOnly { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);

        private readonly WeakEventSource<EventArgs> _selectionChangedEventSource = new WeakEventSource<EventArgs>();
    }
}
