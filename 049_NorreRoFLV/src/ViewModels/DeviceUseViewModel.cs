/*
 * Lets the user record, on a field-verification screen, which uses a weighing device is put to,
 * with every use kept as one bit in a single DeviceUsages flags value that the checkbox properties
 * read and write. Each checkbox setter changes its bit, then refreshes and revalidates the
 * at-least-one-selected check. Ticking non-variable prepackaging opens a yes/no minimum-weight
 * question, and a No answer turns on a required minimum-net-load answer. Values come from the
 * certificate's DeviceUseRun and VisualExamAsFoundRun on initialization of imported certificates
 * and on Restore, and Save writes them back. The nested validator enforces the required answers
 * and raises inspection-frequency warnings from a policy evaluated on a copy of the current
 * selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FluentValidation;
using Severity = PRIRONOR.Certificates.Common.Utils.Severity;
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using DeviceUsages = PRIRONOR.Certificates.FLV.Models.DeviceUsages;
using NorreRo.Core.Models;
using NorreRo.Core;
using NorreRo.Core.Common;

namespace NorreRo.FLV.ViewModels
{
    public class DeviceUseViewModel : FLVBaseViewModel
    {
        private bool _isFocusValid = false;

        private DeviceUsages _deviceUsages;
        /// <summary>
        /// Yes/No answer to the minimum-weight question; null means not answered yet, and it is
        /// cleared when non-variable prepackaging is unticked.
        /// </summary>
        private EnumListItem<YesNo> _minWeightComply;
        /// <summary>
        /// Whether the minimum-weight question is open; while true the validator requires
        /// MinWeightComply, and null counts as not open.
        /// </summary>
        private bool? _weightComplyVisible;

        /// <summary>
        /// Largest maximum capacity of the device in kilograms, computed once in the constructor
        /// and compared against the limit below.
        /// </summary>
        private double _maxCapacityInKg;

        private const double DirectSalesToPublicMaxCapacityInKg = 100.0;
        /// <summary>
        /// Yes/No answer for minimum net load, which is written to VisualExamAsFoundRun on Save
        /// rather than to DeviceUseRun.
        /// </summary>
        private EnumListItem<YesNo> _minimumNetLoad;

        public DeviceUseViewModel()
        {
        }

        public DeviceUseViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);

            Footer = new FooterViewModel(this);

            // Converts from the device's own unit so the 100 kg limit works for any unit; e.g. 60
            // kg stays 60 and allows direct sales, 120 kg does not.
            _maxCapacityInKg = UnitConversionInstance.WeightConverter.Convert(CurrentCertificate.Device.GetBiggestFromMaxCapacity(), CurrentCertificate.Device.UnitOfMeasure, WeightUnit.KilloGram);

            // Builds the only Yes and No items; the answer properties always hold items from this
            // list so lookups and commands can match them.
            YesNo = this.ListItems(PRIRONOR.Certificates.FLV.Models
                .YesNo.Yes, PRIRONOR.Certificates.FLV.Models.YesNo.No);
        }

        public override FLVScreen ScreenType => FLVScreen.FieldVerification;

        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                // Holds the previous value so validation runs only on a real change, while the
                // change notification is raised every time.
                bool isValidChanged = _isFocusValid;

                _isFocusValid = value;

                RaisePropertyChanged(() => IsFocusValid);
                if (isValidChanged != value)
                {
                    ValidateProperty<bool>(() => IsFocusValid);
                }
            }
        }

        public IEnumerable<EnumListItem<YesNo>> YesNo { get; }

        #region FLV

        public bool CommercialTransactions
        {
            // Each checkbox property reads one bit of DeviceUsages, so any change to DeviceUsages
            // is seen by all checkboxes.
            get => DeviceUsages.HasFlag(DeviceUsages.CommercialTransactions);
            set
            {
                // After changing a bit, SelectionValid is refreshed and revalidated, and
                // DirectSalesToPublic is revalidated as well; the other usage setters repeat this
                // pattern.
                SetFlagTo(value, DeviceUsages.CommercialTransactions);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
            }
        }
        /// <summary>
        /// Sets or clears only the given bits through the DeviceUsages property so notifications
        /// fire; e.g. with CommercialTransactions and CalculationOfToll set, clearing
        /// CalculationOfToll leaves just CommercialTransactions.
        /// </summary>
        private void SetFlagTo(bool value, DeviceUsages flags)
        {
            if (value)
            {
                DeviceUsages |= flags;
            }
            else
            {
                DeviceUsages &= ~flags;
            }
        }

        public bool InternetPhoneTransaction
        {
            get => DeviceUsages.HasFlag(DeviceUsages.InternetPhoneTransaction);
            set
            {
                SetFlagTo(value, DeviceUsages.InternetPhoneTransaction);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
            }
        }

        /// <summary>
        /// Direct sales are allowed only when the converted capacity is at most 100 kg, with a
        /// small tolerance so values like 100.0000001 still pass.
        /// </summary>
        public bool DirectSalesToPublicIsEnabled =>
            _maxCapacityInKg.LessThanOrAlmostEqual(DirectSalesToPublicMaxCapacityInKg);

        public bool DirectSalesToPublic
        {
            get => DeviceUsages.HasFlag(DeviceUsages.DirectSalesToPublic);
            set
            {
                SetFlagTo(value, DeviceUsages.DirectSalesToPublic);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
            }
        }

        /// <summary>
        /// Counts one per ticked usage, giving 0 to 9; the validator shows the inspection-frequency
        /// warnings only when this is above zero.
        /// </summary>
        public int SelectionCount()
        {
            int sum = 0;
            if (DirectSalesToPublic) sum++;
            if (InternetPhoneTransaction) sum++;
            if (CommercialTransactions) sum++;
            if (MakingUpPrepackagesWeightVariable) sum++;
            if (MakingUpPrepackagesWeightNotVariable) sum++;
            if (CalculationOfToll) sum++;
            if (ApplicationOfLawsOrRegulations) sum++;
            if (PracticeOfMedicine) sum++;
            if (MakingUpMedicinesInPharmacy) sum++;
            return sum;
        }

        #endregion

        #region Medical

        public bool MakingUpPrepackagesWeightVariable
        {
            get => DeviceUsages.HasFlag(DeviceUsages.MakingUpPrepackagesWeightVariable);
            set
            {
                SetFlagTo(value, DeviceUsages.MakingUpPrepackagesWeightVariable);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
            }
        }

        public bool MakingUpPrepackagesWeightNotVariable
        {
            get => DeviceUsages.HasFlag(DeviceUsages.MakingUpPrepackagesWeightNotVariable);
            set
            {
                SetFlagTo(value, DeviceUsages.MakingUpPrepackagesWeightNotVariable);
                
                // Ticking opens the minimum-weight question; unticking closes it and clears both
                // answers so stale answers are not saved.
                if (MakingUpPrepackagesWeightNotVariable)
                {
                    WeightComplyVisible = true;
                }
                else
                {
                    WeightComplyVisible = false;
                    MinWeightComply = null;
                    MinimumNetLoad = null;
                }
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
                // IsMinNetLoadEnabled depends on this flag, so it is refreshed here because no
                // setter of its own exists.
                RaisePropertyChanged(() => IsMinNetLoadEnabled);
            }
        }

        public bool CalculationOfToll
        {
            get => DeviceUsages.HasFlag(DeviceUsages.CalculationOfToll);
            set
            {
                SetFlagTo(value, DeviceUsages.CalculationOfToll);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
            }
        }

        public bool ApplicationOfLawsOrRegulations
        {
            get => DeviceUsages.HasFlag(DeviceUsages.ApplicationOfLawsOrRegulations);
            set
            {
                SetFlagTo(value, DeviceUsages.ApplicationOfLawsOrRegulations);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
            }
        }

        public bool PracticeOfMedicine
        {
            get => DeviceUsages.HasFlag(DeviceUsages.PracticeOfMedicine);
            set
            {
                SetFlagTo(value, DeviceUsages.PracticeOfMedicine);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
            }
        }

        public bool MakingUpMedicinesInPharmacy
        {
            get => DeviceUsages.HasFlag(DeviceUsages.MakingUpMedicinesInPharmacy);
            set
            {
                SetFlagTo(value, DeviceUsages.MakingUpMedicinesInPharmacy);
                RaisePropertyChanged(() => SelectionValid);
                ValidateProperty(() => SelectionValid);
                ValidateProperty(() => DirectSalesToPublic);
            }
        }

        public EnumListItem<YesNo> MinWeightComply
        {
            get { return _minWeightComply; }
            set
            {
                _minWeightComply = value;
                RaisePropertyChanged(() => MinWeightComply);
                // IsMinNetLoadEnabled depends on this answer, so answering No or clearing the
                // answer refreshes it.
                RaisePropertyChanged(() => IsMinNetLoadEnabled);
            }
        }

        #endregion

        #region Shared

        /// <summary>
        /// True when at least one usage bit is ticked, matching SelectionCount() being above zero.
        /// </summary>
        public bool SelectionValid =>
            CommercialTransactions
            || InternetPhoneTransaction 
            || DirectSalesToPublic
            || MakingUpPrepackagesWeightVariable 
            || MakingUpPrepackagesWeightNotVariable 
            || CalculationOfToll 
            || ApplicationOfLawsOrRegulations 
            || PracticeOfMedicine 
            || MakingUpMedicinesInPharmacy;

        public ICommand WeightComplyYesClicked
        {
            get
            {
                // Each read builds a new command; it picks the Yes item from YesNo and closes the
                // question, which also drops the required-answer rule for MinWeightComply.
                return new DelegateCommand(() =>
                 {
                     MinWeightComply = YesNo.First(x => x.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes);
                     WeightComplyVisible = false;
                 });
            }
        }

        public ICommand WeightComplyNoClicked
        {
            get
            {
                return new DelegateCommand(() =>
                 {
                     // Same as the Yes command but stores the No item, which can turn on the
                     // minimum-net-load answer.
                     MinWeightComply = YesNo.First(x => x.Value == PRIRONOR.Certificates.FLV.Models.YesNo.No);
                     WeightComplyVisible = false;
                 });
            }
        }

        public bool? WeightComplyVisible
        {
            get { return _weightComplyVisible; }
            set
            {
                _weightComplyVisible = value;
                RaisePropertyChanged(() => WeightComplyVisible);
                RaisePropertyChanged(() => IsMinNetLoadEnabled);

                // Revalidates the form-level rules tied to this property so the MinWeightComply
                // requirement appears or disappears with the question.
                ValidateProperty(() => WeightComplyVisible);
            }
        }

        public EnumListItem<YesNo> MinimumNetLoad
        {
            get 
            {
                return _minimumNetLoad;
            }
            set
            {
                _minimumNetLoad = value;
                RaisePropertyChanged(() => MinimumNetLoad);
            }
        }

        public bool IsMinNetLoadEnabled
        {
            get
            {
                // Enabled only when non-variable prepackaging is ticked and the minimum-weight
                // answer is No, and then only if editing is allowed; e.g. ticked and No on a
                // read-only certificate gives false.
                if(MakingUpPrepackagesWeightNotVariable && MinWeightComply?.Value == PRIRONOR.Certificates.FLV.Models.YesNo.No)
                {
                    return IsEditingEnabled;
                }
                return false;
            }
        }

        public DeviceUsages DeviceUsages
        {
            get { return _deviceUsages; }
            set
            {
                // Returns early when nothing changed, so no notifications are raised;
                // SelectionValid and WeightComplyVisible are not refreshed here, only the nine
                // checkbox properties.
                if (_deviceUsages == value)
                {
                    return;
                }
                _deviceUsages = value;
                RaisePropertyChanged(() => CommercialTransactions);
                RaisePropertyChanged(() => InternetPhoneTransaction);

                RaisePropertyChanged(() => DirectSalesToPublic);

                RaisePropertyChanged(() => MakingUpPrepackagesWeightVariable);
                RaisePropertyChanged(() => MakingUpPrepackagesWeightNotVariable);

                RaisePropertyChanged(() => CalculationOfToll);

                RaisePropertyChanged(() => ApplicationOfLawsOrRegulations);
                RaisePropertyChanged(() => PracticeOfMedicine);
                RaisePropertyChanged(() => MakingUpMedicinesInPharmacy);
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            var visualExamRun = CurrentCertificate.VisualExamAsFoundRun;

            // Stored usage and answers are loaded here only for imported certificates; otherwise
            // the fields keep their current values.
            if (CurrentCertificate.ImportedFromOtherCert)
            {
                //DeviceUse
                DeviceUsages = CurrentCertificate.DeviceUseRun.Usage;
                MinWeightComply = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceUseRun.MinWeightComply);
                // visualExamRun is used here without a null check, unlike in Restore.
                MinimumNetLoad = YesNo.FirstOrDefault(y => y.Value == visualExamRun.MinimumNetLoad);
            }

            UpdateTranslationsLocal();
        }

        public override bool ShouldDisplay()
        {
            // Hidden only for imported certificates whose imported data has not been modified.
            return (!CurrentCertificate.ImportedFromOtherCert)
                || (CurrentCertificate.ImportedFromOtherCert
                    && (CurrentCertificate.ImportedDataModified));
        }

        public override void Restore(Options option)
        {
            // Reloads the stored answers and usage before base.Restore runs; a missing
            // VisualExamAsFoundRun leaves MinimumNetLoad null.
            MinWeightComply = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceUseRun.MinWeightComply);
            DeviceUsages = CurrentCertificate.DeviceUseRun.Usage;
            var visualExamRun = CurrentCertificate.VisualExamAsFoundRun;
            MinimumNetLoad = YesNo.FirstOrDefault(x => x.Value == visualExamRun?.MinimumNetLoad);

            base.Restore(option);
        }

        /// <summary>
        /// True only when a minimum-net-load answer exists and it is No.
        /// </summary>
        private bool IsMinimumLoadNetNonConform => (_minimumNetLoad != null) && (_minimumNetLoad.Value == PRIRONOR.Certificates.FLV.Models.YesNo.No);

        #endregion

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            // Retranslates the Yes/No items only once translations are available.
            if (Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }
        
        protected override void Save()
        {
            // Base saving runs first, then the screen's values are copied into DeviceUseRun.
            base.Save();

            SaveToDeviceUse(CurrentCertificate.DeviceUseRun);

            // A temporary option becomes a saved one only when the user could edit this screen.
            if (CurrentCertificate.CurrentOption == Options.Temp && IsEditingEnabled)
            {
                CurrentCertificate.CurrentOption = Options.Save;
            }

            CurrentCertificate.IsPreparedForImport = true;

            // Set VisualExamAsFoundRun.MinimumNetLoad
            CurrentCertificate.VisualExamAsFoundRun.MinimumNetLoad = MinimumNetLoad?.Value;
        }

        /// <summary>
        /// Copies the answer value (null when unanswered) and the whole usage flags value into the
        /// given DeviceUse; the validator also uses it to fill its scratch copy.
        /// </summary>
        private void SaveToDeviceUse(DeviceUse deviceUseRun)
        {
            deviceUseRun.MinWeightComply = MinWeightComply?.Value;
            deviceUseRun.Usage = DeviceUsages;            
        }

        private void UpdateLists()
        {
            this.Retranslate(YesNo);
        }

        private void UpdateTranslationsLocal()
        {
            UpdateLists();
        }
        
        public override void UpdateParentErrors()
        {
            
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            // Header is disposed only on explicit disposal, and only if it implements IDisposable.
            if (!isDisposing)
            {
                return;
            }

            (Header as IDisposable)?.Dispose();
        }

        public class DeviceUseViewModelValidator : MiraCalBaseValidator<DeviceUseViewModel>
        {
            public DeviceUseViewModelValidator()
            {
                // IsFocusValid must be true, so the screen stays invalid until it is set.
                RuleFor(x => x.IsFocusValid)
                    .Must(x => x).WithMessage("AllFieldsRequireVerification");

                // An answer is required only while the minimum-weight question is open.
                RuleFor(x => x.MinWeightComply).NotNull().When(x => x.WeightComplyVisible ?? false).WithMessage("MustSelectWeightComply");

                RuleFor(x => x.SelectionValid).Equal(true).WithMessage("AtLeastOneOptionMustBeSelected");

                #region FLV
                // Both Must checks pass when the policy does not return their frequency, so each
                // warning appears when it does; under FluentValidation's default, the When
                // condition covers both checks, so no warning shows when nothing is ticked.
                RuleFor(x => x)
                    .Must(x => ShowOneYearMessage(x)).WithState(state => Severity.Warning)
                    .WithMessage("FreqOfInspection1Year")
                    .Must(x => ShowTwoYearMessage(x))
                    .When(x => x.SelectionCount() > 0)
                    .WithState(state => Severity.Warning)
                    .WithMessage("FrequencyOfInspection");

                #endregion

                // A minimum-net-load answer is required only while IsMinNetLoadEnabled is true.
                RuleFor(x => x.MinimumNetLoad).NotEmpty().When(x => x.IsMinNetLoadEnabled).WithMessage("MinimumNetLoadReq");
            }

            /// <summary>
            /// One scratch DeviceUse shared by all validator instances; each policy evaluation
            /// overwrites it with the current view model's answers.
            /// </summary>
            private static DeviceUse _deviceUse = new DeviceUse();

            private bool ShowOneYearMessage(DeviceUseViewModel x)
            {
                return !(ConditionForTwoYearMesage(x) == InspectionFrequency.OneYear);
            }

            private bool ShowTwoYearMessage(DeviceUseViewModel x)
            {
                return !(ConditionForTwoYearMesage(x) == InspectionFrequency.TwoYears);
            }
            
            /// <summary>
            /// Copies the view model into the scratch DeviceUse and asks the inspection-frequency
            /// policy from the proxy; it runs once for each of the two warnings, so each validation
            /// evaluates the policy twice.
            /// </summary>
            private InspectionFrequency ConditionForTwoYearMesage(DeviceUseViewModel x)
                {
                    x.SaveToDeviceUse(_deviceUse);

                    var policy = NorreRo.Core.Proxy.Current.Get<IInspectionFrequencyPolicy>();
                    return policy.EvaluatePolicy(x.CurrentCertificate, _deviceUse);
            }
        }
    }
}
