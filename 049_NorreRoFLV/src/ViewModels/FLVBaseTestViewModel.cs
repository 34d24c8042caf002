namespace NorreRo.FLV.ViewModels {
    using System;

    using System.Collections.Generic;

    using System.Windows.Input;

    using Core.ViewModels;

    using Core.Common;

    using ISFS.WPF.Core;



    using System.Windows;

    using PRIRONOR.Certificates.Common;
    using PRIRONOR.Certificates.Common.Models;
    using Range = PRIRONOR.Certificates.Common.Models.Range;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.FLV.Models;
    using PRIRONOR.Certificates.FLV.Specification;
    using PRIRONOR.Certificates.Shared;

    using NorreRo.FLV.Common;

    /// <summary>
    /// Base for a single test on an FLV screen; a subclass decides when the test has failed.
    /// </summary>
    public abstract class FLVBaseTestViewModel : BaseTestViewModel<IFLVCertificate>, IFailingCert, IDeviceRangesDependent   {

        public abstract Boolean IsFailed { get; }

        protected FLVBaseTestViewModel(BaseTestRunViewModel<IFLVCertificate> baseViewModel, Int32 position) : base(baseViewModel, position) {
            // Raising Translations again lets bound labels pick up a language change made on the
            // parent screen.
            baseViewModel.TranslationsUpdatedHandler += (s, args) => RaisePropertyChanged(nameof(Translations));
        }


        public override bool IsEditingEnabled {
            get {

                return true;
            }
        }

        public Double TestLoadIncrement {
            get {
                return _testLoadIncrement;
            }
            set {
                _testLoadIncrement = value;
                RaisePropertyChanged<double>(() => TestLoadIncrement);
            }
        }

        public Double TestLoadDecrement {
            get {
                return _testLoadDecrement;
            }
            set {
                _testLoadDecrement = value;
                RaisePropertyChanged<double>(() => TestLoadDecrement);
            }
        }

        protected Nullable<Double> LastLoad { get; set; }

        protected Int32 RangeOffset { get; set; }

        protected Range ReadingRange { get; set; }

        /// <summary>
        /// RangeOffset of -1 or +1 picks the neighbouring device range; with no such neighbour, or
        /// any other offset, the reading range itself is used.
        /// </summary>
        public virtual Range CurrentRange {
            get {
                var currentRange = ReadingRange;
                if (RangeOffset == -1) currentRange = ReadingRange.Previous;
                if (RangeOffset == +1) currentRange = ReadingRange.Next;
                return currentRange ?? ReadingRange;
            }
        }

        public String VerificationFormatString => Verification.GetFormatString();

        /// <summary>
        /// For example a screen named "FLV275" with a test at position 2 gives "FLV275_2".
        /// </summary>
        public String TestScreenName => $"{BaseViewModel.ScreenName}_{Position}";

        public Double Verification {
            get {
                return _verification;
            }
            set {
                _verification = value;
                RaisePropertyChanged<Double>(() => Verification);
                RaisePropertyChanged<String>(() => VerificationFormatString);
            }
        }

        public string UnitOfMeasure {
            get {
                return CurrentCertificate.Device.UnitOfMeasure;
            }
        }

        public virtual Boolean IsFocusValid {
            get {
                return _isFocusValid;
            }
            set {
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
            }
        }

        public ICommand ResetFocusCommand {
            get {
                return _resetFocusCommand;
            }
            set {
                _resetFocusCommand = value;
                RaisePropertyChanged<ICommand>(() => ResetFocusCommand);
            }
        }

        public override List<BaseValidatingViewModel> Children {
            get {
                // A new empty list on every call, so a test has no child view models to validate.
                return new List<BaseValidatingViewModel>();
            }
        }

        public virtual void FailScreen() { }

        /// <summary>
        /// LastLoad must have a value here or Value throws. The increment is the verification of
        /// the range holding the next load, LastLoad plus Verification, shifted by RangeOffset like
        /// CurrentRange; the decrement stays the verification of the current range.
        /// </summary>
        protected virtual void ResetVerificationTestLoad() {
            Verification = CurrentCertificate.Device.GetVerification(CurrentRange);
            var newloadRange = CurrentCertificate.Device.GetRangeByLoad(LastLoad.Value + Verification);
            if (RangeOffset == -1) {
                newloadRange = newloadRange.Previous ?? newloadRange;
            }
            if (RangeOffset == 1) {
                newloadRange = newloadRange.Next ?? newloadRange;
            }

            TestLoadIncrement = CurrentCertificate.Device.GetVerification(newloadRange);
            TestLoadDecrement = Verification;
        }

        protected void ResetFocus() {
            ResetFocusCommand?.Execute(null);
        }

        public void RemoveMessage(string messageKey) {
            // Parent messages are refreshed after each change so the screen shows this test's
            // messages.
            base.RemoveMessage(messageKey);
            this.UpdateParentMessages();
        }

        public void AddInfo(string messageKey) {
            base.AddInfo(messageKey);
            this.UpdateParentMessages();
        }

        protected IEnumerable<EnumListItem<T>> ListItems<T>(params T[] values) {
            return this.EnumListItems(values);
        }

        protected IEnumerable<EnumListItem<T>> EnumListItems<T>(IEnumerable<T> values) {
            return values.EnumListItems(Translations);
        }

        protected void Retranslate<T>(IEnumerable<EnumListItem<T>> items) {
            items.Retranslate(Translations);
        }

        private Double _testLoadDecrement;

        private Double _testLoadIncrement;

        private Double _verification;

        private Boolean _isFocusValid;

        private ICommand _resetFocusCommand;
    }

}
