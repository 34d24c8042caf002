using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// Method screen: the stages performed, the tolerance annex the tests are judged by, the minimum weight inputs
    /// (required weighing accuracy, safety factors, smallest net weight), the number of error of
    /// indication points and the SmartCal test. A stored specification (SCC file) fills it on
    /// entry when it is to be used, which marks its data as imported.
    /// </summary>
    public class MethodViewModel : AccBaseViewModel
    {
        private const int DefaultNumberOfErrorOfIndicationPoints = 5;

        private ToleranceType _selectedToleranceAnnex;
        private double? _requiredWeighingAccuracy;
        private double? _safetyFactorAsFound;
        private double? _safetyFactorAsLeft;
        private double? _smallestNetWeight;
        private bool _useUnknownSmallestNetWeight;
        private int _numberOfErrorOfIndicationPoints;
        private bool _useSmartCalTest;
        private UniqueOption _optionsPerformed;

        public MethodViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
        }

        /// <summary> The screen was filled from the imported specification (SCC) data. </summary>
        public bool ImportSccDataSelected { get; private set; }

        public ToleranceType SelectedToleranceAnnex
        {
            get => _selectedToleranceAnnex;
            set { _selectedToleranceAnnex = value; RaisePropertyChanged(() => SelectedToleranceAnnex); }
        }

        public double? RequiredWeighingAccuracy
        {
            get => _requiredWeighingAccuracy;
            set { _requiredWeighingAccuracy = value; RaisePropertyChanged(() => RequiredWeighingAccuracy); }
        }

        public double? SafetyFactorAsFound
        {
            get => _safetyFactorAsFound;
            set { _safetyFactorAsFound = value; RaisePropertyChanged(() => SafetyFactorAsFound); }
        }

        public double? SafetyFactorAsLeft
        {
            get => _safetyFactorAsLeft;
            set { _safetyFactorAsLeft = value; RaisePropertyChanged(() => SafetyFactorAsLeft); }
        }

        public double? SmallestNetWeight
        {
            get => _smallestNetWeight;
            set { _smallestNetWeight = value; RaisePropertyChanged(() => SmallestNetWeight); }
        }

        public bool UseUnknownSmallestNetWeight
        {
            get => _useUnknownSmallestNetWeight;
            set { _useUnknownSmallestNetWeight = value; RaisePropertyChanged(() => UseUnknownSmallestNetWeight); }
        }

        public int NumberOfErrorOfIndicationPoints
        {
            get => _numberOfErrorOfIndicationPoints;
            set { _numberOfErrorOfIndicationPoints = value; RaisePropertyChanged(() => NumberOfErrorOfIndicationPoints); }
        }

        public bool UseSmartCalTest
        {
            get => _useSmartCalTest;
            set { _useSmartCalTest = value; RaisePropertyChanged(() => UseSmartCalTest); }
        }

        /// <summary> The stages the tests run in: as found, as left, or both. </summary>
        public UniqueOption OptionsPerformed
        {
            get => _optionsPerformed;
            set { _optionsPerformed = value; RaisePropertyChanged(() => OptionsPerformed); }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            OptionsPerformed = CurrentCertificate.OptionsPerformed;
            var specification = CurrentCertificate.Specification;
            ImportSccDataSelected = specification != null && specification.ShouldUse;
            if (ImportSccDataSelected)
            {
                Load(specification.SelectedToleranceAnnex, specification.RequiredWeighingAccuracy, specification.SafetyFactorAsFound,
                    specification.SafetyFactorAsLeft, specification.SmallestNetWeight, specification.UseUnknowkSmallestNetWeight.GetValueOrDefault(),
                    specification.NumberOfErrorOfIndicationPoints, specification.UseSmartCalTest);
            }
            else
            {
                LoadFromCertificate();
            }
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            LoadFromCertificate();
        }

        protected override void Save()
        {
            base.Save();
            CurrentCertificate.SelectedToleranceAnnex = SelectedToleranceAnnex;
            CurrentCertificate.RequiredWeighingAccuracy = RequiredWeighingAccuracy;
            CurrentCertificate.SafetyFactorAsFound = SafetyFactorAsFound;
            CurrentCertificate.SafetyFactorAsLeft = SafetyFactorAsLeft;
            CurrentCertificate.UseUnknownSmallestNetWeight = UseUnknownSmallestNetWeight;
            // An unknown smallest net weight keeps no value.
            CurrentCertificate.SmallestNetWeight = UseUnknownSmallestNetWeight ? null : SmallestNetWeight;
            CurrentCertificate.NumberOfErrorOfIndicationPoints = NumberOfErrorOfIndicationPoints;
            CurrentCertificate.UseSmartCalTest = UseSmartCalTest;
            CurrentCertificate.OptionsPerformed = OptionsPerformed;

            // The tolerance annex is listed among the annexes when one is chosen.
            var annexes = (CurrentCertificate.SelectedAnnexes ?? new List<Annex>()).Where(x => x != Annex.Tolerance).ToList();
            if (SelectedToleranceAnnex != ToleranceType.None)
                annexes.Add(Annex.Tolerance);
            CurrentCertificate.SelectedAnnexes = annexes;
        }

        private void LoadFromCertificate() =>
            Load(CurrentCertificate.SelectedToleranceAnnex, CurrentCertificate.RequiredWeighingAccuracy?.Actual, CurrentCertificate.SafetyFactorAsFound?.Actual,
                CurrentCertificate.SafetyFactorAsLeft?.Actual, CurrentCertificate.SmallestNetWeight?.Actual, CurrentCertificate.UseUnknownSmallestNetWeight,
                CurrentCertificate.NumberOfErrorOfIndicationPoints, CurrentCertificate.UseSmartCalTest);

        private void Load(ToleranceType toleranceAnnex, double? accuracy, double? safetyFactorAsFound, double? safetyFactorAsLeft,
            double? smallestNetWeight, bool unknownSmallestNetWeight, int numberOfPoints, bool useSmartCalTest)
        {
            SelectedToleranceAnnex = toleranceAnnex;
            RequiredWeighingAccuracy = accuracy;
            SafetyFactorAsFound = safetyFactorAsFound;
            SafetyFactorAsLeft = safetyFactorAsLeft;
            SmallestNetWeight = smallestNetWeight;
            UseUnknownSmallestNetWeight = unknownSmallestNetWeight;
            NumberOfErrorOfIndicationPoints = numberOfPoints > 0 ? numberOfPoints : DefaultNumberOfErrorOfIndicationPoints;
            UseSmartCalTest = useSmartCalTest;
        }
    }
}
