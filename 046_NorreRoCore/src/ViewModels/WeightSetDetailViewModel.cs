using System;
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// One weight of a weight set: its nominal, conventional mass value, uncertainty and
    /// tolerance, validated on its own and saved through the parent set.
    /// </summary>
    public class WeightSetDetailViewModel : BaseDetailViewModel
    {
        private double? _conventional;
        private DelegateCommand _deleteCommand;
        private string _description;
        private bool _isWeightBasket;
        private double _nominal;
        private double? _nominalDisplayValue;
        private string _nominalUom;
        private int _sortOrder;
        private double? _tolerance;
        private double? _uncertainty;

        private WeightSetDetailViewModel(WeightSetViewModel viewModel) : base(viewModel)
        {
            WeightSet = viewModel;
        }

        public WeightSetViewModel WeightSet { get; }

        /// <summary>The nominal in the stored unit; the weights of a set are grouped by it.</summary>
        public double Nominal
        {
            get => _nominal;
            set
            {
                _nominal = value;
                RaisePropertyChanged(() => Nominal);
            }
        }

        /// <summary>The nominal in the unit it is shown in (NominalUom).</summary>
        public double? NominalDisplayValue
        {
            get => _nominalDisplayValue;
            set
            {
                _nominalDisplayValue = value;
                RaisePropertyChanged(() => NominalDisplayValue);
            }
        }

        public string NominalUom
        {
            get => _nominalUom;
            set
            {
                _nominalUom = value;
                RaisePropertyChanged(() => NominalUom);
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
                Validate();
            }
        }

        public double? Conventional
        {
            get => _conventional;
            set
            {
                _conventional = value;
                RaisePropertyChanged(() => Conventional);
                RaisePropertyChanged(() => SelectedConventional);
                Validate();
            }
        }

        /// <summary>The conventional mass value as the screen edits it.</summary>
        public double? SelectedConventional
        {
            get => Conventional;
            set => Conventional = value;
        }

        public double? Uncertainty
        {
            get => _uncertainty;
            set
            {
                _uncertainty = value;
                RaisePropertyChanged(() => Uncertainty);
                RaisePropertyChanged(() => SelectedUncertainty);
                Validate();
            }
        }

        /// <summary>The uncertainty as the screen edits it.</summary>
        public double? SelectedUncertainty
        {
            get => Uncertainty;
            set => Uncertainty = value;
        }

        public double? Tolerance
        {
            get => _tolerance;
            set
            {
                _tolerance = value;
                RaisePropertyChanged(() => Tolerance);
                Validate();
            }
        }

        public bool IsWeightBasket
        {
            get => _isWeightBasket;
            set
            {
                _isWeightBasket = value;
                RaisePropertyChanged(() => IsWeightBasket);
            }
        }

        /// <summary>The position of the weight among the weights of the same nominal, from 1.</summary>
        public int SortOrder
        {
            get => _sortOrder;
            set
            {
                _sortOrder = value;
                RaisePropertyChanged(() => SortOrder);
            }
        }

        public bool IsNominalValid => Nominal > 0;

        public bool IsDescriptionValid => Description == null || Description.Length <= WeightSetViewModel.MaxEqNumberLength;

        public bool IsSelectedUncertaintyValid => !Uncertainty.HasValue || Uncertainty.Value >= 0;

        public bool IsToleranceValid => !Tolerance.HasValue || Tolerance.Value >= 0;

        /// <summary>False when the set's class requires a conventional mass value and none is given.</summary>
        public bool IsConventionalRequired => Conventional.HasValue || WeightSet.CMVValidationSeverity != Severity.Error;

        /// <summary>False when the set's class warns about a missing conventional mass value and none is given.</summary>
        public bool IsConventionalMissing => Conventional.HasValue || WeightSet.CMVValidationSeverity != Severity.Warning;

        /// <summary>False when the conventional mass value is further from the nominal than the tolerance.</summary>
        public bool IsConventionalInRange =>
            !Conventional.HasValue || !Tolerance.HasValue || Math.Abs(Conventional.Value - Nominal) <= Tolerance.Value;

        public DelegateCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand(() => WeightSet.RemoveWeight(this)));

        public static WeightSetDetailViewModel InitializeDetailViewModel(WeightSetViewModel viewModel, WeightEquipment.Detail detail)
        {
            var detailViewModel = new WeightSetDetailViewModel(viewModel)
            {
                _nominal = ((double?)detail.Nominal).GetValueOrDefault(),
                _nominalDisplayValue = (double?)detail.Nominal,
                _nominalUom = detail.NominalUom,
                _description = detail.Description,
                _conventional = (double?)detail.Conventional,
                _uncertainty = (double?)detail.Uncertainty,
                _tolerance = (double?)detail.Tolerance,
                _isWeightBasket = detail.IsWeightBasket,
                _sortOrder = detail.Order
            };
            detailViewModel.Validate();
            return detailViewModel;
        }

        public static WeightSetDetailViewModel AddNewDetailViewModel(WeightSetViewModel viewModel, NominalDisplayViewModel nominal, bool isWeightBasket)
        {
            var detailViewModel = new WeightSetDetailViewModel(viewModel)
            {
                _nominal = nominal.NominalBaseValue ?? 0,
                _nominalDisplayValue = nominal.NominalDisplayValue,
                _nominalUom = nominal.NominalUom,
                _isWeightBasket = isWeightBasket
            };
            detailViewModel.Validate();
            return detailViewModel;
        }

        public WeightEquipment.Detail GetSaveableDetail()
        {
            return new WeightEquipment.Detail(Nominal)
            {
                Order = SortOrder,
                NominalUom = NominalUom,
                Description = Description,
                Conventional = Conventional,
                Uncertainty = Uncertainty,
                Tolerance = Tolerance,
                IsWeightBasket = IsWeightBasket
            };
        }

        public void AttachToParent()
        {
            AddIsValidListener(WeightSet);
        }
    }
}
