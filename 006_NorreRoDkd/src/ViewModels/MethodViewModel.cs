using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorreRo.Core;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// Method screen: the annexes and the tolerance annex of the certificate, the number of error
    /// of indication points, and the process inputs the minimum weight and process tolerances rest
    /// on (required weighing accuracy and safety factor, each a preset or another value, and the
    /// smallest net weight, which may be unknown). A stored specification fills it on entry.
    /// </summary>
    public class MethodViewModel : DkdBaseViewModel
    {
        /// <summary> The presets offered; another value must lie outside them. </summary>
        public static readonly IList<double> WeighingAccuracies = new[] { 0.001, 0.002, 0.005, 0.01, 0.02, 0.05 };
        public static readonly IList<double> SafetyFactors = new double[] { 1, 2, 3, 5, 10 };

        private const int DefaultNumberOfErrorOfIndicationPoints = 5;

        private bool _isMinimumWeightAnnex;
        private bool _isWeightsAnnex;
        private ToleranceType _selectedToleranceAnnex;
        private int _numberOfErrorOfIndicationPoints;
        private double? _weighingAccuracy;
        private bool _useOtherWeighingAccuracy;
        private string _otherWeighingAccuracy;
        private double? _safetyFactor;
        private bool _useOtherSafetyFactor;
        private string _otherSafetyFactor;
        private double? _smallestNetWeight;
        private bool _useUnknownSmallestNetWeight;

        public MethodViewModel()
        {
        }

        public MethodViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            InitializeConstructor(screenName);
        }

        public MethodViewModel(IDkdCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName)
            : base(certificate, proxy, navigation, language, screenName)
        {
            InitializeConstructor(screenName);
        }

        private void InitializeConstructor(string screenName)
        {
            Header = new DkdGenericHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            var specification = CurrentCertificate.Specification;
            if (specification != null && specification.ShouldUse)
            {
                Load(specification.SelectedAnnexes, specification.SelectedToleranceAnnex, specification.NumberOfErrorOfIndicationPoints,
                    specification.RequiredWeighingAccuracy, specification.SafetyFactor, specification.SmallestNetWeight);
            }
            else
            {
                Load(CurrentCertificate.SelectedAnnexes, CurrentCertificate.SelectedToleranceAnnex, CurrentCertificate.NumberOfErrorOfIndicationPoints,
                    CurrentCertificate.RequiredWeighingAccuracy?.Actual, CurrentCertificate.SafetyFactor?.Actual, CurrentCertificate.SmallestNetWeight?.Actual);
            }
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            Load(CurrentCertificate.SelectedAnnexes, CurrentCertificate.SelectedToleranceAnnex, CurrentCertificate.NumberOfErrorOfIndicationPoints,
                CurrentCertificate.RequiredWeighingAccuracy?.Actual, CurrentCertificate.SafetyFactor?.Actual, CurrentCertificate.SmallestNetWeight?.Actual);
        }

        protected override void Save()
        {
            base.Save();

            var annexes = new List<Annex>();
            if (IsMinimumWeightAnnex) annexes.Add(Annex.MinimumWeight);
            if (IsWeightsAnnex) annexes.Add(Annex.Weights);
            if (SelectedToleranceAnnex != ToleranceType.None) annexes.Add(Annex.Tolerance);
            CurrentCertificate.SelectedAnnexes = annexes;
            CurrentCertificate.SelectedToleranceAnnex = SelectedToleranceAnnex;
            CurrentCertificate.NumberOfErrorOfIndicationPoints = NumberOfErrorOfIndicationPoints;

            // Values of a part that is not in use are not kept.
            CurrentCertificate.RequiredWeighingAccuracy = RequiredWeighingAccuracyEnabled ? RequiredWeighingAccuracy : null;
            CurrentCertificate.SafetyFactor = SafetyFactorEnabled ? SafetyFactor : null;
            CurrentCertificate.SmallestNetWeight = RequiredWeighingAccuracyEnabled && !UseUnknownSmallestNetWeight ? SmallestNetWeight : null;
        }

        private void Load(IEnumerable<Annex> annexes, ToleranceType toleranceAnnex, int numberOfPoints, double? accuracy, double? safetyFactor, double? smallestNetWeight)
        {
            var selected = (annexes ?? Enumerable.Empty<Annex>()).ToList();
            IsMinimumWeightAnnex = selected.Contains(Annex.MinimumWeight);
            IsWeightsAnnex = selected.Contains(Annex.Weights);
            SelectedToleranceAnnex = toleranceAnnex;
            NumberOfErrorOfIndicationPoints = numberOfPoints > 0 ? numberOfPoints : DefaultNumberOfErrorOfIndicationPoints;

            // A value that is not a preset is shown as another value, in percent.
            UseOtherWeighingAccuracy = accuracy.HasValue && !WeighingAccuracies.Any(x => x.AlmostEqual(accuracy.Value));
            WeighingAccuracy = UseOtherWeighingAccuracy ? null : accuracy;
            OtherWeighingAccuracy = UseOtherWeighingAccuracy ? (accuracy.Value * 100).ToString(CultureInfo.CurrentCulture) : null;

            UseOtherSafetyFactor = safetyFactor.HasValue && !SafetyFactors.Any(x => x.AlmostEqual(safetyFactor.Value));
            SafetyFactorPreset = UseOtherSafetyFactor ? null : safetyFactor;
            OtherSafetyFactor = UseOtherSafetyFactor ? safetyFactor.Value.ToString(CultureInfo.CurrentCulture) : null;

            UseUnknownSmallestNetWeight = RequiredWeighingAccuracyEnabled && !smallestNetWeight.HasValue;
            SmallestNetWeight = smallestNetWeight;
        }

        #region Annexes

        public bool IsMinimumWeightAnnex
        {
            get { return _isMinimumWeightAnnex; }
            set { _isMinimumWeightAnnex = value; RaisePropertyChanged(() => IsMinimumWeightAnnex); RaiseProcessInputsChanged(); }
        }

        public bool IsWeightsAnnex
        {
            get { return _isWeightsAnnex; }
            set { _isWeightsAnnex = value; RaisePropertyChanged(() => IsWeightsAnnex); }
        }

        public ToleranceType SelectedToleranceAnnex
        {
            get { return _selectedToleranceAnnex; }
            set { _selectedToleranceAnnex = value; RaisePropertyChanged(() => SelectedToleranceAnnex); RaiseProcessInputsChanged(); }
        }

        public int NumberOfErrorOfIndicationPoints
        {
            get { return _numberOfErrorOfIndicationPoints; }
            set { _numberOfErrorOfIndicationPoints = value; RaisePropertyChanged(() => NumberOfErrorOfIndicationPoints); }
        }

        #endregion

        #region Required weighing accuracy

        /// <summary> The minimum weight annex and the process tolerances rest on the weighing accuracy. </summary>
        public bool RequiredWeighingAccuracyEnabled => IsMinimumWeightAnnex || SelectedToleranceAnnex == ToleranceType.Process;

        /// <summary> The preset chosen (a fraction). </summary>
        public double? WeighingAccuracy
        {
            get { return _weighingAccuracy; }
            set { _weighingAccuracy = value; RaisePropertyChanged(() => WeighingAccuracy); }
        }

        public bool UseOtherWeighingAccuracy
        {
            get { return _useOtherWeighingAccuracy; }
            set { _useOtherWeighingAccuracy = value; RaisePropertyChanged(() => UseOtherWeighingAccuracy); }
        }

        /// <summary> Another accuracy as typed, in percent. </summary>
        public string OtherWeighingAccuracy
        {
            get { return _otherWeighingAccuracy; }
            set { _otherWeighingAccuracy = value; RaisePropertyChanged(() => OtherWeighingAccuracy); }
        }

        public double? OtherWeighingAccuracyAsDouble => Parse(OtherWeighingAccuracy);

        public double OtherWeighingAccuracyMin => 0.0001;

        public double OtherWeighingAccuracyMax => 0.1;

        /// <summary> The accuracy the certificate takes (a fraction): the preset, or the other value from percent. </summary>
        public double? RequiredWeighingAccuracy => UseOtherWeighingAccuracy ? OtherWeighingAccuracyAsDouble / 100 : WeighingAccuracy;

        #endregion

        #region Safety factor

        public bool SafetyFactorEnabled => RequiredWeighingAccuracyEnabled;

        public double? SafetyFactorPreset
        {
            get { return _safetyFactor; }
            set { _safetyFactor = value; RaisePropertyChanged(() => SafetyFactorPreset); }
        }

        public bool UseOtherSafetyFactor
        {
            get { return _useOtherSafetyFactor; }
            set { _useOtherSafetyFactor = value; RaisePropertyChanged(() => UseOtherSafetyFactor); }
        }

        public string OtherSafetyFactor
        {
            get { return _otherSafetyFactor; }
            set { _otherSafetyFactor = value; RaisePropertyChanged(() => OtherSafetyFactor); }
        }

        public double? OtherSafetyFactorAsDouble => Parse(OtherSafetyFactor);

        public double OtherSafetyFactorMin => 1;

        public double OtherSafetyFactorMax => 10;

        public double? SafetyFactor => UseOtherSafetyFactor ? OtherSafetyFactorAsDouble : SafetyFactorPreset;

        #endregion

        #region Smallest net weight

        public double? SmallestNetWeight
        {
            get { return _smallestNetWeight; }
            set { _smallestNetWeight = value; RaisePropertyChanged(() => SmallestNetWeight); ValidateProperty(() => SmallestNetWeight); }
        }

        public bool UseUnknownSmallestNetWeight
        {
            get { return _useUnknownSmallestNetWeight; }
            set { _useUnknownSmallestNetWeight = value; RaisePropertyChanged(() => UseUnknownSmallestNetWeight); }
        }

        /// <summary> From the finest readability up to the device's capacity. </summary>
        public double SmallestNetWeightMin => CurrentCertificate.Device.GetReadability(RangeOption.FinestRange);

        public double SmallestNetWeightMax => CurrentCertificate.Device.GetMaxCapacity(RangeOption.CoarsestRange);

        #endregion

        private void RaiseProcessInputsChanged()
        {
            RaisePropertyChanged(() => RequiredWeighingAccuracyEnabled);
            RaisePropertyChanged(() => SafetyFactorEnabled);
        }

        private static double? Parse(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value) ? value : (double?)null;
    }
}
