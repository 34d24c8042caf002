/*
 * Holds the state of a dimensioning performance test that has two parts: a minimum-object
 * assessment and a maximum-object assessment. The base view model is built from MinimumObjectTest,
 * and its TestValue, Tolerance and SelectedBox serve the minimum assessment; this class adds the
 * matching maximum-assessment state from MaximumObjectTest. The constructor builds the yes/no
 * option list, the maximum tolerance and test value view models and the maximum box, then loads
 * both assessments' settings. Changing an already-set custom-box option or maximum box asks the
 * user to confirm first, and SaveCollectedData writes both assessments back through
 * TestProcedure.UpdateValues. A generic validator then requires at least one of the two
 * assessments to be set to Yes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using PRIRONOR.Certificates.Common.Utils;
using System.Collections.ObjectModel;
using NorreRo.Core.Common;
using System.Windows.Threading;

namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance
{
    /// <summary>
    /// We implement here the base class for any dimension test itemViewModel
    /// </summary>
    public abstract class BasePerformanceTestProcedureViewModel : BaseTestProcedureViewModel
    {
        #region Private fields

        /// <summary>
        /// The custom-box options are nullable: null means the option has not been set yet, so the
        /// first assignment skips the confirmation prompt in the setters.
        /// </summary>
        private YesNoNaOption  _performMaxObjectAssessmentSelectedOption;
        private YesNoNaOption _performMinObjectAssessmentSelectedOption;
        private YesNoNaOption? _useCustomBoxForMaxAssessmentSelectedOption;
        private YesNoNaOption? _useCustomBoxForMinAssessmentSelectedOption;
        private DimensioningBoxEquipment _maxAssessmentSelectedBox;

        #endregion

        /// <summary>
        /// Order matters here. TestProcedure is used by the later steps. MaxAssessmentSelectedBox
        /// and MaxAssessmentTestValue must exist before InitializeMaxAssessmentTestSettings,
        /// because the custom-box setter reads the box's dimension and writes the test value.
        /// </summary>
        protected BasePerformanceTestProcedureViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            int position, string screenName, bool isAsLeft, PerformanceTestProcedure testProcedure) : base(baseViewModel,
            position, screenName, isAsLeft, testProcedure.MinimumObjectTest.Tolerance,
            testProcedure.MinimumObjectTest.SelectedEquipment, true)
        {
            TestProcedure = testProcedure;

            // Builds the combo list from the YesNoNaOption string values and drops Na, so only Yes
            // and No are offered; the cast through object turns each key back into the enum.
            YesNoCollection = new ObservableCollection<EnumListItem<YesNoNaOption>>(PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(YesNoNaOption))
                .Select(x => new EnumListItem<YesNoNaOption>((YesNoNaOption) (object) x.Key, x.Value)).Where(x => x.Value != YesNoNaOption.Na));

            MaxAssessmentTolerance = ExtendedDimensionViewModel.CreateDimensionViewModel(this, TestProcedure.MaximumObjectTest.Tolerance);

            //Selecting one of the box not equals but it contains the same dimension => Solution choose same equipment instance
            //like that when doing Verify on device it will select the line instead of the specific instance
            //and the specific instance will not be highlighted
            MaxAssessmentSelectedBox = AvailableEquipment.FirstOrDefault(x =>
                                       x.EquipmentNumber.Equals(TestProcedure.MaximumObjectTest.SelectedEquipment
                                           ?.EquipmentNumber,
                                           StringComparison.InvariantCultureIgnoreCase)) ??
                                       TestProcedure.MaximumObjectTest.SelectedEquipment;

            #region Initialize test value viewmodel specific for this test

            // The device configuration supplies the unit of measure, the per-axis readability
            // formats and the minimum and maximum object sizes used below.
            DimensioningConfiguration deviceConfiguration = CurrentCertificate.Device.Configuration;

            // The predefined maximum box's dimension, in the device's unit, becomes the starting
            // value of the maximum test value; each axis gets the readability format of the same
            // axis and is bounded by the device's object size limits.
            var maxAssessmentDimensionValue = TestProcedure
                .MaximumObjectTest.SelectedEquipment.GetDimension(deviceConfiguration.UnitOfMeasure);

            MaxAssessmentTestValue = ExtendedDimensionViewModel.CreateDimensionViewModel(this,
                maxAssessmentDimensionValue.Height,
                deviceConfiguration.Readability.Height.GetFullFormatString(),
                maxAssessmentDimensionValue.Length,
                deviceConfiguration.Readability.Length.GetFullFormatString(),
                maxAssessmentDimensionValue.Width,
                deviceConfiguration.Readability.Width.GetFullFormatString(),
                deviceConfiguration.MinObjectSize,
                deviceConfiguration.MaxObjectSize);

            #endregion

            // Each initializer assigns options whose backing fields are still null, so no prompt
            // appears; a stored custom box then overwrites the test value that the option setter
            // has just cleared.
            InitializeMinAssessmentTestSettings(testProcedure, deviceConfiguration);
            InitializeMaxAssessmentTestSettings(testProcedure, deviceConfiguration);

            // Derives, for each axis, the smallest value that the tolerance's display format can
            // express; these values become the step size for custom box input.
            var minAssessmentWidthTolerance =
                Tolerance.Width.Value.GetFullFormatString().GetMinValueFromStringFormat();
            var minAssessmentHeightTolerance =
                Tolerance.Height.Value.GetFullFormatString().GetMinValueFromStringFormat();
            var minAssessmentLengthTolerance =
                Tolerance.Length.Value.GetFullFormatString().GetMinValueFromStringFormat();

            // The arguments are passed as height, width, length, matching the local variable
            // names.
            CustomBoxIncrement = Dimension.CreateDimension(minAssessmentHeightTolerance,
                minAssessmentWidthTolerance, minAssessmentLengthTolerance);

            // Any edit to either the minimum or the maximum test value resets focus.
            TestValue.TestDimensionValueUpdated += (type, value) => { ResetFocus(); };
            MaxAssessmentTestValue.TestDimensionValueUpdated += (type, value) => { ResetFocus(); };
        }

        #region Public properties

        /// <summary>
        /// Both views filter the same readings collection: the minimum view keeps items flagged
        /// IsReadingForMinAssessment, and the maximum view keeps every other item.
        /// </summary>
        public ICollectionView MinAssessmentReadings { get; set; }
        public ICollectionView MaxAssessmentReadings { get; set; }

        /// <summary>
        /// Adds the maximum-assessment view models to the base children, so that validation over
        /// Children also covers them when they exist.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                var children = base.Children;

                if (MaxAssessmentTestValue != null)
                {
                    children.Add(MaxAssessmentTestValue);
                }

                if (MaxAssessmentTolerance != null)
                {
                    children.Add(MaxAssessmentTolerance);
                }

                return children;
            }
        }

        /// <summary>
        /// The per-axis step for custom box input is computed once in the constructor from the
        /// minimum tolerance formats.
        /// </summary>
        public Dimension CustomBoxIncrement { get; }

        /// <summary>
        /// The custom box bounds are read from the device configuration each time, so they follow
        /// any change to that configuration.
        /// </summary>
        public Dimension CustomBoxMaxDimension => CurrentCertificate.Device.Configuration.MaxObjectSize;

        public Dimension CustomBoxMinDimension => CurrentCertificate.Device.Configuration.MinObjectSize;

        /// <summary>
        /// The assessment's inputs are editable only while the screen allows editing and the
        /// assessment is set to Yes.
        /// </summary>
        public bool IsMaxAssessmentEnabled => EnableForEditing && PerformMaxAssessment;

        public bool IsMinAssessmentEnabled => EnableForEditing && PerformMinAssessment;

        public YesNoNaOption PerformMaxObjectAssessmentSelectedOption
        {
            get => _performMaxObjectAssessmentSelectedOption;
            // Both Perform options are notified on each change, because the validator checks each
            // option against the pair, and either option's error can appear or clear when the
            // other changes.
            set
            {
                //We only need to reset the focus when we enable the assessment test (Yes selected)
                //because we have to perform the test on the big box
                if (PerformMaxObjectAssessmentSelectedOption != value && value == YesNoNaOption.Yes)
                {
                    ResetFocus();
                }
                _performMaxObjectAssessmentSelectedOption = value;
                RaisePropertyChangeForPerformMaxAssessmentChange();
            }
        }

        public YesNoNaOption PerformMinObjectAssessmentSelectedOption
        {
            get => _performMinObjectAssessmentSelectedOption;
            set
            {
                //We only need to reset the focus when we enable the assessment test (Yes selected)
                if (PerformMinObjectAssessmentSelectedOption != value && value == YesNoNaOption.Yes)
                {
                    ResetFocus();
                }
                _performMinObjectAssessmentSelectedOption = value;
                RaisePropertyChangeForPerformMinAssessmentChange();
            }
        }

        public PerformanceTestProcedure TestProcedure { get; set; }

        /// <summary>
        /// Null and No both give false.
        /// </summary>
        public bool UseCustomBoxForMaxAssessment => UseCustomBoxForMaxAssessmentSelectedOption == YesNoNaOption.Yes;

        /// <summary>
        /// When a set value changes, the new value is committed only inside the confirmation
        /// callback. The idle-priority notification makes the bound control read back the field,
        /// which holds the old value until the callback runs; so if the user cancels, the selection
        /// shown on screen returns to the stored one. Example: the stored value is No and the user
        /// picks Yes; the field stays No until the change is confirmed.
        /// </summary>
        public YesNoNaOption? UseCustomBoxForMaxAssessmentSelectedOption
        {
            get => _useCustomBoxForMaxAssessmentSelectedOption;
            set
            {
                if (UseCustomBoxForMaxAssessmentSelectedOption != null &&
                    UseCustomBoxForMaxAssessmentSelectedOption != value)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyBoxChange"],
                        () =>
                    {
                        _useCustomBoxForMaxAssessmentSelectedOption = value;
                        RaisePropertyChangeForUseMaxCustomBoxChange();
                    }, null, false);

                    Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.ContextIdle,
                        () => RaisePropertyChanged(nameof(UseCustomBoxForMaxAssessmentSelectedOption)));
                }
                else
                {
                    _useCustomBoxForMaxAssessmentSelectedOption = value;
                    RaisePropertyChangeForUseMaxCustomBoxChange();
                }
            }
        }

        /// <summary>
        /// The confirmation prompt appears only when a box is already set, the new box differs by
        /// Equals, and the new box is not null. A confirmed change also loads the new box's
        /// dimension into MaxAssessmentTestValue, while the direct branch only stores the box and
        /// notifies.
        /// </summary>
        public DimensioningBoxEquipment MaxAssessmentSelectedBox
        {
            get => _maxAssessmentSelectedBox;
            set
            {
                if (MaxAssessmentSelectedBox != null && !MaxAssessmentSelectedBox.Equals(value) && value != null)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyBoxChange"],
                        () =>
                        {
                            _maxAssessmentSelectedBox = value;
                            OnMaxAssessmentTestValueUpdated(value.GetDimension(CurrentCertificate.Device.Configuration.UnitOfMeasure));
                        }, null, false);

                    // This is the same deferred re-read as in the option setters, so a cancelled
                    // change shows the previous box again.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        RaisePropertyChanged("MaxAssessmentSelectedBox");
                    }, DispatcherPriority.ContextIdle);
                }
                else
                {
                    _maxAssessmentSelectedBox = value;
                    RaisePropertyChanged("MaxAssessmentSelectedBox");
                }
            }
        }

        /// <summary>
        /// Created once in the constructor; both are also returned by Children.
        /// </summary>
        public ExtendedDimensionViewModel MaxAssessmentTestValue { get; }

        public ExtendedDimensionViewModel MaxAssessmentTolerance { get; }

        public bool PerformMaxAssessment => PerformMaxObjectAssessmentSelectedOption == YesNoNaOption.Yes;

        public bool PerformMinAssessment => PerformMinObjectAssessmentSelectedOption == YesNoNaOption.Yes;

        /// <summary>
        /// Null and No both give false.
        /// </summary>
        public bool UseCustomBoxForMinAssessment => UseCustomBoxForMinAssessmentSelectedOption == YesNoNaOption.Yes;

        /// <summary>
        /// Mirrors the maximum setter; a confirmed change refreshes the base TestValue from
        /// SelectedBox instead.
        /// </summary>
        public YesNoNaOption? UseCustomBoxForMinAssessmentSelectedOption
        {
            get => _useCustomBoxForMinAssessmentSelectedOption;
            set
            {
                if (UseCustomBoxForMinAssessmentSelectedOption != null &&
                    UseCustomBoxForMinAssessmentSelectedOption != value)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyBoxChange"],
                        () =>
                        {
                            _useCustomBoxForMinAssessmentSelectedOption = value;
                            RaisePropertyChangeForUseMinCustomBoxChange();
                        }, null, false);

                    Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.ContextIdle,
                        () => RaisePropertyChanged(nameof(UseCustomBoxForMinAssessmentSelectedOption)));
                }
                else
                {
                    _useCustomBoxForMinAssessmentSelectedOption = value;
                    RaisePropertyChangeForUseMinCustomBoxChange();
                }
            }
        }

        /// <summary>
        /// The labels are refreshed in TranslationsUpdated.
        /// </summary>
        public ObservableCollection<EnumListItem<YesNoNaOption>> YesNoCollection { get; set; }

        #endregion
        #region Protected methods

        /// <summary>
        /// With a custom box, builds new equipment from the typed height, width and length in the
        /// device unit, tagged with the given order number; otherwise returns the predefined
        /// equipment unchanged and ignores the order number.
        /// </summary>
        protected DimensioningBoxEquipment GetUsedEquipmentForAssessment(bool useCustom, int customBoxOrderNumber, 
            DimensioningBoxEquipment predefinedEquipment, ExtendedDimensionViewModel customBoxDimension)
        {
            if (useCustom)
            {
                return CustomDimensioningBoxEquipment.CreateCustomBoxEquipment(customBoxOrderNumber,
                    customBoxDimension.Height, customBoxDimension.Width, customBoxDimension.Length, CurrentCertificate.Device.Configuration.UnitOfMeasure);
            }

            return predefinedEquipment;
        }

        /// <summary>
        /// The filter is set inside DeferRefresh, so the view refreshes once when the block ends.
        /// An item that is not a BasePerformanceTestReadingItemViewModel yields false, which is
        /// negated to true, so such items appear in the maximum view.
        /// </summary>
        protected virtual void InitializeMaxAssessmentCollectionView(ObservableCollection<BaseTestReadingItemViewModel> readings)
        {
            MaxAssessmentReadings = new CollectionViewSource {Source = readings}.View;
            MaxAssessmentReadings.CollectionChanged += (sender, e) => { };
            using (MaxAssessmentReadings.DeferRefresh())
            {
                MaxAssessmentReadings.Filter =
                    o => !((o as BasePerformanceTestReadingItemViewModel)?.IsReadingForMinAssessment ?? false);
            }

        }

        /// <summary>
        /// Turns the stored flags into Yes/No options. For a custom box, the as-left pass loads
        /// AsLeftEquipment and the as-found pass loads SelectedEquipment into the maximum test
        /// value.
        /// </summary>
        protected void InitializeMaxAssessmentTestSettings(PerformanceTestProcedure testProcedure, DimensioningConfiguration deviceConfiguration)
        {
            PerformMaxObjectAssessmentSelectedOption = testProcedure.MaximumObjectAssessmentPerformed ? YesNoNaOption.Yes : YesNoNaOption.No;
            UseCustomBoxForMaxAssessmentSelectedOption = testProcedure.MaximumObjectTest.CustomBoxUsed ? YesNoNaOption.Yes : YesNoNaOption.No;

            if (testProcedure.MaximumObjectTest.CustomBoxUsed)
            {
                DimensioningBoxEquipment equipment = IsAsLeft ? testProcedure.MaximumObjectTest.AsLeftEquipment :testProcedure.MaximumObjectTest.SelectedEquipment;
                OnMaxAssessmentTestValueUpdated(equipment.GetDimension(deviceConfiguration.UnitOfMeasure));
            }
        }


        /// <summary>
        /// The minimum-view counterpart: items that are not BasePerformanceTestReadingItemViewModel
        /// fall back to false and are hidden here.
        /// </summary>
        protected virtual void InitializeMinAssessmentCollectionView(ObservableCollection<BaseTestReadingItemViewModel> readings)
        {
            MinAssessmentReadings = new CollectionViewSource {Source = readings}.View;
            MinAssessmentReadings.CollectionChanged += (sender, e) => { };
            using (MinAssessmentReadings.DeferRefresh())
            {
                MinAssessmentReadings.Filter =
                    o => (o as BasePerformanceTestReadingItemViewModel)?.IsReadingForMinAssessment ?? false;
            }
        }

        /// <summary>
        /// The same as the maximum initializer, but a stored custom box is loaded into the base
        /// TestValue through OnTestValueUpdated.
        /// </summary>
        protected void InitializeMinAssessmentTestSettings(PerformanceTestProcedure testProcedure, DimensioningConfiguration deviceConfiguration)
        {
            PerformMinObjectAssessmentSelectedOption = testProcedure.MinimumObjectAssessmentPerformed ? YesNoNaOption.Yes : YesNoNaOption.No;
            UseCustomBoxForMinAssessmentSelectedOption = testProcedure.MinimumObjectTest.CustomBoxUsed ? YesNoNaOption.Yes : YesNoNaOption.No;

            if (testProcedure.MinimumObjectTest.CustomBoxUsed)
            {
                DimensioningBoxEquipment equipment = IsAsLeft ? testProcedure.MinimumObjectTest.AsLeftEquipment :
                    testProcedure.MinimumObjectTest.SelectedEquipment;
                OnTestValueUpdated(equipment.GetDimension(deviceConfiguration.UnitOfMeasure));
            }
        }

        /// <summary>
        /// Passes !IsAsLeft as the first argument. The minimum custom box always gets order number
        /// 1, and the maximum one gets the count of custom boxes in use. Example: both custom gives
        /// 1 + 1 = 2; only the maximum custom gives 0 + 1 = 1; when the maximum uses a predefined
        /// box, the number is ignored.
        /// </summary>
        protected virtual void SaveCollectedData(IEnumerable<TestPoint<LocationOption>> minAssessmentTestPoints,
            IEnumerable<TestPoint<LocationOption>> maxAssessmentTestPoints)
        {
            TestProcedure.UpdateValues(!IsAsLeft, 
                PerformMinAssessment, minAssessmentTestPoints,
                GetUsedEquipmentForAssessment(UseCustomBoxForMinAssessment, 1, SelectedBox, TestValue),
                PerformMaxAssessment, maxAssessmentTestPoints,
                GetUsedEquipmentForAssessment(
                    UseCustomBoxForMaxAssessment, Convert.ToInt32(UseCustomBoxForMinAssessment) + 
                                                      Convert.ToInt32(UseCustomBoxForMaxAssessment), 
                    MaxAssessmentSelectedBox, MaxAssessmentTestValue));
        }

        /// <summary>
        /// The base handles its own translations first, then the yes/no items are relabelled with
        /// the current translations.
        /// </summary>
        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);

            YesNoCollection.UpdateEnumListTranslations(Translations);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns without any change when TestValue is null. Otherwise it resets focus, copies the
        /// dimension into MaxAssessmentTestValue and notifies the view.
        /// </summary>
        private void OnMaxAssessmentTestValueUpdated(Dimension testValue)
        {
            if (TestValue == null)
            {
                return;
            }

            ResetFocus();
            MaxAssessmentTestValue.Update(testValue);
            RaisePropertyChanged("MaxAssessmentTestValue");
        }

        /// <summary>
        /// Raises PerformMaxObjectAssessmentSelectedOption,
        /// PerformMinObjectAssessmentSelectedOption, PerformMaxAssessment and
        /// IsMaxAssessmentEnabled.
        /// </summary>
        private void RaisePropertyChangeForPerformMaxAssessmentChange()
        {
            RaisePropertyChanged(nameof(PerformMaxObjectAssessmentSelectedOption));
            RaisePropertyChanged(nameof(PerformMinObjectAssessmentSelectedOption));
            RaisePropertyChanged(nameof(PerformMaxAssessment));
            RaisePropertyChanged(nameof(IsMaxAssessmentEnabled));
        }

        /// <summary>
        /// Raises the same four notifications for the minimum side.
        /// </summary>
        private void RaisePropertyChangeForPerformMinAssessmentChange()
        {
            RaisePropertyChanged(nameof(PerformMinObjectAssessmentSelectedOption));
            RaisePropertyChanged(nameof(PerformMaxObjectAssessmentSelectedOption));
            RaisePropertyChanged(nameof(PerformMinAssessment));
            RaisePropertyChanged(nameof(IsMinAssessmentEnabled));
        }

        /// <summary>
        /// MaxAssessmentSelectedBox must be set before this runs, because its dimension is read
        /// whether or not a custom box is chosen.
        /// </summary>
        private void RaisePropertyChangeForUseMaxCustomBoxChange()
        {
            RaisePropertyChanged(nameof(UseCustomBoxForMaxAssessmentSelectedOption));
            RaisePropertyChanged(nameof(UseCustomBoxForMaxAssessment));
            UpdateAssessmentTestValue(UseCustomBoxForMaxAssessment, MaxAssessmentSelectedBox.GetDimension(
                    CurrentCertificate.Device.Configuration.UnitOfMeasure),  MaxAssessmentTestValue);
            RaisePropertyChanged(nameof(MaxAssessmentTestValue));
        }

        /// <summary>
        /// Uses the base SelectedBox and TestValue, which serve the minimum assessment; SelectedBox
        /// must be set before this runs.
        /// </summary>
        private void RaisePropertyChangeForUseMinCustomBoxChange()
        {
            RaisePropertyChanged(nameof(UseCustomBoxForMinAssessmentSelectedOption));
            RaisePropertyChanged(nameof(UseCustomBoxForMinAssessment));
            UpdateAssessmentTestValue(UseCustomBoxForMinAssessment, SelectedBox.GetDimension(CurrentCertificate.Device.Configuration.UnitOfMeasure), TestValue);
            RaisePropertyChanged(nameof(TestValue));
        }

        /// <summary>
        /// Choosing a custom box clears the test value so the user can type dimensions; choosing a
        /// predefined box refills the test value from that box's dimension.
        /// </summary>
        private static void UpdateAssessmentTestValue(bool useCustom, Dimension selectedBoxDimension, ExtendedDimensionViewModel testValueToUpdate)
        {
            if (useCustom)
            {
                testValueToUpdate.Clear();
            }
            else
            {
                testValueToUpdate.Update(selectedBoxDimension);
            }
        }

        #endregion
    }

    /// <summary>
    /// Both rules use the same predicate, so when neither assessment is Yes the error appears on
    /// both option fields. The message is looked up in the view model's translations each time
    /// validation runs.
    /// </summary>
    public abstract class BasePerformanceTestProcedureViewModelValidator<T> : DimensioningBaseTestValidator<T>
        where T : BasePerformanceTestProcedureViewModel
    {
        public BasePerformanceTestProcedureViewModelValidator()
        {
            RuleFor(x => x.PerformMaxObjectAssessmentSelectedOption)
                .Must((vm, p) => vm.PerformMinAssessment || vm.PerformMaxAssessment)
                .WithMessage(x => x.Translations["AssessmentValidation"]);

            RuleFor(x => x.PerformMinObjectAssessmentSelectedOption)
                .Must((vm, p) => vm.PerformMinAssessment || vm.PerformMaxAssessment)
                .WithMessage(x => x.Translations["AssessmentValidation"]);
        }
    }
}
