using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.ACC.Models;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// An ACC test screen (error of indication, eccentricity, repeatability): its tests, each with
    /// its readings, are built on entry from the certificate and saved into it on leaving.
    /// </summary>
    public abstract class AccBaseTestRunViewModel : BaseTestRunViewModel<IAccCertificate>
    {
        protected AccBaseTestRunViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
            NumberFormatBase = "F";
            Header = new AccGenericHeaderViewModel(this, screenName);
            Footer = new AccGenericFooterViewModel(this);
        }

        /// <summary> The stage the screen stands in (as found or as left). </summary>
        public Options Option => StoredOption ?? CurrentCertificate.CurrentOption;

        /// <summary>
        /// The certificate goes on in the screen's stage (the one it was logged under, else its item's), which the screen
        /// is logged under and its tests' loads, tolerances and readings take.
        /// </summary>
        public override void InitializeViewModel()
        {
            CurrentCertificate.CurrentOption = StoredOption ?? AvailableForOptions.FirstOrDefault();
            base.InitializeViewModel();
            UpdateWaterMark();
            Translations.CollectionChanged += (sender, e) => UpdateWaterMark();
        }

        public override bool GetUserAcceptance() => true;

        private void UpdateWaterMark() =>
            WaterMarkText = CurrentCertificate.IsSample ? Translations["Sample"] : CurrentCertificate.IsWorksheet ? Translations["Worksheet"] : null;
    }

    /// <summary> One test of an ACC test screen. </summary>
    public abstract class AccBaseTestViewModel : BaseTestViewModel<IAccCertificate>
    {
        protected AccBaseTestViewModel(AccBaseTestRunViewModel baseViewModel, int position) : base(baseViewModel, position)
        {
        }

        /// <summary> The test's readings are being built: rules that compare readings wait. </summary>
        public bool IsInitializing { get; protected set; }

        public Options Option => ((AccBaseTestRunViewModel)BaseViewModel).Option;

        /// <summary> Readings stay read-only on worksheets even when editing is otherwise enabled. </summary>
        public bool IsReadingEnabled => !CurrentCertificate.IsWorksheet && IsEditingEnabled;
    }

    /// <summary> A reading row of an ACC test. </summary>
    public abstract class AccWeighingReadingViewModel<TV> : BaseWeighingReadingViewModel<TV, IAccCertificate>
        where TV : BaseTestViewModel<IAccCertificate>
    {
        private bool _hasReading;
        private bool _isEnabled = true;

        protected AccWeighingReadingViewModel(TV testViewModel) : base(testViewModel)
        {
        }

        /// <summary> An indication has been entered (or read from the device). </summary>
        public bool HasReading
        {
            get => _hasReading;
            protected set { _hasReading = value; RaisePropertyChanged(() => HasReading); }
        }

        /// <summary> The row takes input (a direct connection reads it from the device instead). </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set { _isEnabled = value; RaisePropertyChanged(() => IsEnabled); }
        }

        /// <summary> The indication entered. </summary>
        public double? Indication => HasReading ? Reading : null;

        protected override void ReadingUpdated(double load, double tare = 0)
        {
            base.ReadingUpdated(load, tare);
            HasReading = true;
            OnReadingChanged();
        }

        /// <summary> The indication was entered again: results follow it. </summary>
        protected virtual void OnReadingChanged()
        {
        }
    }

    public abstract class AccReadingValidator<TR, TV> : NorreRo.Core.Common.MiraCalBaseReadingValidator<TR, TV, IAccCertificate>
        where TR : BaseReadingViewModel<TV, IAccCertificate>
        where TV : BaseTestViewModel<IAccCertificate>
    {
    }

    public abstract class AccTestValidator<TV> : NorreRo.Core.Common.MiraCalBaseTestValidator<TV, IAccCertificate>
        where TV : BaseTestViewModel<IAccCertificate>
    {
    }
}
