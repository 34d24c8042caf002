/*
 * Backs a certificate screen where each of eight device checks (four zero-setting mechanisms,
 * manual entries, sleep mode, tare and floating weight) gets a Pass, Fail or NA selection,
 * alongside six tare-type flags. InitializeViewModel builds the translated option list and, for a
 * run doing both passes, seeds the selections from the stored as-found results. Every selection
 * setter goes through RaiseProperties, which re-notifies the UI and adds or clears a
 * "DeviceConfigurationFailed" error. MoveNext collects the failed checks and asks for confirmation
 * before moving on; confirming runs FailCert, which saves and then advances. Save writes the
 * selections into the as-found or as-left slot and sets the certificate's skip flags for later
 * test groups, while ShouldDisplay uses the certificate's list of registered screen ids to decide
 * which instance shows for which pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.CLV.Models;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

using static NorreRo.CLV.Models.DeviceConfiguration;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Holds the screen's current selections; the stored certificate results change only when Save
    /// runs.
    /// </summary>
    public class DeviceConfigurationViewModel : CLVBaseViewModel
    {
        /// <summary>
        /// Selected option for each check; null means nothing is chosen. MoveNext and
        /// DeviceConfigurationFailed read these fields directly rather than the properties.
        /// </summary>
        private EnumListItem<PassFailNA> _floatingWeight;
        /// <summary>
        /// Backing value for IsFocusValid, which the nested validator requires to be true while
        /// editing.
        /// </summary>
        private bool _isFocusValid;
        private EnumListItem<PassFailNA> _manualEntries;
        private EnumListItem<PassFailNA> _sleepMode;        
        private EnumListItem<PassFailNA> _tareWorking;
        private EnumListItem<PassFailNA> _zeroSettingAuto;
        private EnumListItem<PassFailNA> _zeroSettingInitial;
        private EnumListItem<PassFailNA> _zeroSettingManual;
        private EnumListItem<PassFailNA> _zeroSettingSemiAuto;

        /// <summary>
        /// Parameterless constructor; it sets up no header, footer or option list, so
        /// PassFailNAOptions stays null on an instance built this way.
        /// </summary>
        public DeviceConfigurationViewModel()
        {
        }

        public DeviceConfigurationViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            // Starts empty; UpdateLists fills it during InitializeViewModel, so this must exist
            // before that call.
            PassFailNAOptions = new ObservableCollection<EnumListItem<PassFailNA>>();
        }

        /// <summary>
        /// Always holds three fresh items in the order Pass, Fail, NA. Selections must be items
        /// from this list, and rebuilding it replaces every item instance.
        /// </summary>
        public ObservableCollection<EnumListItem<PassFailNA>> PassFailNAOptions { get; set; }

        /// <summary>
        /// Each selection setter stores the item and calls RaiseProperties. That call re-notifies
        /// all eight selections and re-evaluates the failure error, even when the value assigned is
        /// unchanged.
        /// </summary>
        public EnumListItem<PassFailNA> ZeroSettingManual
        {
            get { return _zeroSettingManual; }
            set
            {
                _zeroSettingManual = value;
                RaiseProperties();
            }
        }

        public EnumListItem<PassFailNA> ZeroSettingSemiAuto
        {
            get { return _zeroSettingSemiAuto; }
            set
            {
                _zeroSettingSemiAuto = value;
                RaiseProperties();
            }
        }

        public EnumListItem<PassFailNA> ZeroSettingAuto
        {
            get { return _zeroSettingAuto; }
            set
            {
                _zeroSettingAuto = value;
                RaiseProperties();
            }
        }

        public EnumListItem<PassFailNA> ZeroSettingInitial
        {
            get { return _zeroSettingInitial; }
            set
            {
                _zeroSettingInitial = value;
                RaiseProperties();
            }
        }

        public EnumListItem<PassFailNA> ManualEntries
        {
            get { return _manualEntries; }
            set
            {
                _manualEntries = value;
                RaiseProperties();
            }
        }

        public EnumListItem<PassFailNA> SleepMode
        {
            get { return _sleepMode; }
            set
            {
                _sleepMode = value;
                RaiseProperties();
            }
        }

        public EnumListItem<PassFailNA> TareWorking
        {
            get { return _tareWorking; }
            set
            {
                _tareWorking = value;
                RaiseProperties();
            }
        }

        /// <summary>
        /// Floating weight is only counted in MoveNext, and only required by the validator, when
        /// IsComputedScale is true.
        /// </summary>
        public EnumListItem<PassFailNA> FloatingWeight
        {
            get { return _floatingWeight; }
            set
            {
                _floatingWeight = value;
                RaiseProperties();
            }
        }

        public override void MoveNext(object obj)
        {
            // With editing disabled there is nothing to confirm, so the screen advances straight
            // away.
            if (IsEditingEnabled)
            {
                // Collects one translated label per failed check; these labels are joined into the
                // confirmation prompt.
                var messages = new List<string>();

                // The four zero-setting failures count here only on initial inspection types.
                // DeviceConfigurationFailed counts them on every type.
                if (_zeroSettingManual != null && _zeroSettingManual.Value == PassFailNA.Fail && IsInitialInspectionType)
                {
                    messages.Add(Translations["MechanismManual"]);
                }

                if (_zeroSettingSemiAuto != null && _zeroSettingSemiAuto.Value == PassFailNA.Fail && IsInitialInspectionType)
                {
                    messages.Add(Translations["MechanismSemiAuto"]);
                }

                if (_zeroSettingAuto != null && _zeroSettingAuto.Value == PassFailNA.Fail && IsInitialInspectionType)
                {
                    messages.Add(Translations["MechanismInitial"]);
                }

                if (_zeroSettingInitial != null && _zeroSettingInitial.Value == PassFailNA.Fail && IsInitialInspectionType)
                {
                    messages.Add(Translations["MechanismInitial"]);
                }

                // Sleep mode, tare and manual entries failures count for every inspection type and
                // device type.
                if (_sleepMode != null && _sleepMode.Value == PassFailNA.Fail)
                {
                    messages.Add(Translations["SleepModeLabel"]);
                }

                if (_tareWorking != null && _tareWorking.Value == PassFailNA.Fail)
                {
                    messages.Add(Translations["TareWorking"]);
                }

                if (_manualEntries != null && _manualEntries.Value == PassFailNA.Fail)
                {
                    messages.Add(Translations["ManualEntries"]);
                }

                // Floating weight counts only for computing scales.
                if (_floatingWeight != null && _floatingWeight.Value == PassFailNA.Fail && IsComputedScale)
                {
                    messages.Add(Translations["FloatingWeight"]);
                }

                // Example: if SleepMode and TareWorking are both Fail on a non-initial inspection,
                // messages holds two labels, and the joined text "label1, label2" is inserted into
                // the translated "VerifyDeviceConfigurationFailed" format string.
                if(messages.Count() > 0)
                {
                    // One callback does nothing and leaves the user on the screen; the other runs
                    // FailCert, which saves the failing selections and then advances.
                    ScreenEventManager.RaiseVerifyChange(string.Format(Translations["VerifyDeviceConfigurationFailed"], string.Join(", ", messages)), () => { }, () => { FailCert(obj); }, false);
                }
                else
                    base.MoveNext(obj);
            }
            else
                base.MoveNext(obj);
        }

        /// <summary>
        /// Saves before calling the base MoveNext, so the failing selections and the skip flags set
        /// in Save are written to the certificate before navigation.
        /// </summary>
        private void FailCert(object obj)
        {
            Save();
            base.MoveNext(obj);
        }

        /// <summary>
        /// Every selection setter calls this, so any change re-notifies all eight bindings
        /// together. The failure error is added or removed to match the current
        /// DeviceConfigurationFailed value.
        /// </summary>
        public void RaiseProperties()
        {
            RaisePropertyChanged(() => ZeroSettingManual);
            RaisePropertyChanged(() => ZeroSettingSemiAuto);
            RaisePropertyChanged(() => ZeroSettingAuto);
            RaisePropertyChanged(() => ZeroSettingInitial);
            RaisePropertyChanged(() => ManualEntries);
            RaisePropertyChanged(() => SleepMode);
            RaisePropertyChanged(() => TareWorking);
            RaisePropertyChanged(() => FloatingWeight);
            if (DeviceConfigurationFailed)
                AddError("DeviceConfigurationFailed");
            else
                RemoveMessage("DeviceConfigurationFailed");
        }

        /// <summary>
        /// Tare-type flags are plain values copied to and from the results in Save, Restore and
        /// InitializeViewModel; no rule checks them.
        /// </summary>
        public bool AdditiveTare { get; set; }
        public bool AutoTare { get; set; }
        public bool KeyboardTare { get; set; }
        public bool PercentageTare { get; set; }
        public bool PlatterTare { get; set; }
        public bool ProgrammedTare { get; set; }

        /// <summary>
        /// A device type with no value counts as not a computing scale. In that case the
        /// floating-weight check is neither counted in MoveNext nor required.
        /// </summary>
        public bool IsComputedScale
        {
            get
            {
                if (CurrentCertificate.Device.DeviceType.HasValue)
                {
                    return CurrentCertificate.Device.DeviceType.Value == DeviceType.ComputingScales_2;
                }
                return false;
            }

        }

        /// <summary>
        /// True only for the two initial inspection types; a missing inspection type gives false.
        /// This gates the zero-setting checks in MoveNext and in the validator.
        /// </summary>
        public bool IsInitialInspectionType
        {
            get
            {
                if (CurrentCertificate.Device.TypeOfInspection.HasValue)
                {
                    return CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.InitialFactory_A1 ||
                        CurrentCertificate.Device.TypeOfInspection.Value == TypeOfInspection.InitialField_A2;
                }                
                return false;
            }
        }

        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                // Validation runs only when the value actually changes, but the change
                // notification is raised on every assignment.
                var old = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);

                if(old != value)
                    ValidateProperty(() => IsFocusValid);
            }
        }

        /// <summary>
        /// Runs the base handling first. The local lists are rebuilt only when a translation
        /// dictionary is present, because UpdateLists indexes into it.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            if (Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        public override void InitializeViewModel()
        {
            // Base initialization runs first, so Translations and CurrentCertificate are usable by
            // the steps below.
            base.InitializeViewModel();

            UpdateTranslationsLocal();

            // Entries changed in place in the dictionary also rebuild the option labels, through
            // TranslationsCollectionChanged.
            Translations.CollectionChanged += TranslationsCollectionChanged;
            // UpdateLists replaces every option item, so the selections that follow are looked up
            // again in the new list.
            UpdateLists();

            // Defaults manual zero setting to NA. The combined-run branch below then replaces it
            // with the stored as-found value, or with null when none is stored.
            ZeroSettingManual = PassFailNAOptions.FirstOrDefault(x => x.Value == PassFailNA.NA);

            // Only applies when the current option is exactly both flags combined and as-found
            // results already exist.
            if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null)
            {
                // A stored null gives a null selection; otherwise the option item with the same
                // enum value is chosen.
                ZeroSettingManual = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingManual != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingManual.Value) : null;
                ZeroSettingSemiAuto = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingSemiAuto != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingSemiAuto.Value) : null;
                ZeroSettingAuto = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingAuto != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingAuto.Value) : null;
                ZeroSettingInitial = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingInitial != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingInitial.Value) : null;
                ManualEntries = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ManualEntries != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ManualEntries.Value) : null;
                SleepMode = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.SleepMode != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.SleepMode.Value) : null;
                FloatingWeight = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.FloatingWeight != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.FloatingWeight.Value) : null;
                TareWorking = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.TareWorking != null
                        ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.TareWorking.Value) : null;

                // The tare flags are copied only in this combined-run branch; otherwise they keep
                // their current values.
                AdditiveTare = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.AdditiveTare;
                AutoTare = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.AutoTare;
                KeyboardTare = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.KeyboardTare;
                PercentageTare = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.PercentageTare;
                PlatterTare = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.PlatterTare;
                ProgrammedTare = CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ProgrammedTare;
            }
        }

        /// <summary>
        /// Keeps option labels and selections in step with live translation edits.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        protected override void Save()
        {
            // The base save runs before the results are built and written to the certificate.
            base.Save();

            // Each unselected check becomes null in the results; a chosen item contributes only
            // its enum value, not its label.
            var results = new DeviceConfigurationResults
            {
                ZeroSettingManual = ZeroSettingManual != null ? (PassFailNA?)ZeroSettingManual.Value : null,
                ZeroSettingSemiAuto = ZeroSettingSemiAuto != null ? (PassFailNA?)ZeroSettingSemiAuto.Value : null,
                ZeroSettingAuto = ZeroSettingAuto != null ? (PassFailNA?)ZeroSettingAuto.Value : null,
                ZeroSettingInitial = ZeroSettingInitial != null ? (PassFailNA?)ZeroSettingInitial.Value : null,
                ManualEntries = ManualEntries != null ? (PassFailNA?)ManualEntries.Value : null,
                SleepMode = SleepMode != null ? (PassFailNA?)SleepMode.Value : null,
                FloatingWeight = FloatingWeight != null ? (PassFailNA?)FloatingWeight.Value : null,
                TareWorking = TareWorking != null ? (PassFailNA?)TareWorking.Value : null,
                AdditiveTare = AdditiveTare,
                AutoTare = AutoTare,
                KeyboardTare = KeyboardTare,
                PercentageTare = PercentageTare,
                PlatterTare = PlatterTare,
                ProgrammedTare = ProgrammedTare
            };

            // A Fail for sleep mode sets the comments flag. Pass, NA or no selection clears it, so
            // re-saving after a correction resets it.
            if (results.SleepMode != null && results.SleepMode == PassFailNA.Fail)
            {
                CurrentCertificate.DeviceCommentsRun.SleepModeNotMeetsReq = true;
            }
            else
            {
                CurrentCertificate.DeviceCommentsRun.SleepModeNotMeetsReq = false;
            }

            // The tare flag follows the same rule: only Fail sets it.
            if (results.TareWorking != null && results.TareWorking == PassFailNA.Fail)
            {
                CurrentCertificate.DeviceCommentsRun.TareWorkingNotMeetsReq = true;
            }
            else
            {
                CurrentCertificate.DeviceCommentsRun.TareWorkingNotMeetsReq = false;
            }

            // The screen's own pass picks the slot: the as-left screen writes as-left, every other
            // one the as-found slot.
            if (StoredOption != Options.AsLeft)
            {
                CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound = results;
                // When the stored results do not report Passed, the as-found test groups are
                // skipped. The chained assignment copies that one value into the three related
                // skip flags.
                CurrentCertificate.SkipAsFoundTests = !CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.Passed;
                CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundErrorOfIndicationStrain = CurrentCertificate.SkipAsFoundTests;
            }
            else
            {
                CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft = results;
                // The as-left skip flags follow the same rule, using the as-left results.
                CurrentCertificate.SkipAsLeftTests = !CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.Passed;
                CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftErrorOfIndicationStrain = CurrentCertificate.SkipAsLeftTests;
            }

            // Keeps a copy of this view model's state as it was when it was saved.
            PreviousCopy = this.Clone();
        }

        public override void FailScreen()
        {
            // Failing the screen always skips the as-left test groups, and the chained assignment
            // copies the value to the three related flags.
            CurrentCertificate.SkipAsLeftTests = true;
            CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftErrorOfIndicationStrain = CurrentCertificate.SkipAsLeftTests;
            // The as-found groups are skipped too only when the current option is exactly AsFound;
            // a combined run keeps them.
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.SkipAsFoundTests = true;
                CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundErrorOfIndicationStrain = CurrentCertificate.SkipAsFoundTests;
            }
        }

        /// <summary>
        /// Selections are matched by value against the current options, from the results of the
        /// screen's own pass. A stored null, or no match, gives a null selection.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);

            // Reads from the same slot Save writes to for this screen's pass. When nothing is
            // stored yet, the current selections and flags are left as they are.
            var stored = StoredOption != Options.AsLeft ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft;
            if (stored != null)
            {
                // Each lambda compares an enum value with a nullable one, so a stored null matches
                // no option and the selection becomes null.
                ZeroSettingManual = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.ZeroSettingManual);
                ZeroSettingSemiAuto = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.ZeroSettingSemiAuto);
                ZeroSettingAuto = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.ZeroSettingAuto);
                ZeroSettingInitial = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.ZeroSettingInitial);
                ManualEntries = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.ManualEntries);
                SleepMode = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.SleepMode);
                FloatingWeight = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.FloatingWeight);
                TareWorking = PassFailNAOptions.FirstOrDefault(x => x.Value == stored.TareWorking);
                AdditiveTare = stored.AdditiveTare;
                AutoTare = stored.AutoTare;
                KeyboardTare = stored.KeyboardTare;
                PercentageTare = stored.PercentageTare;
                PlatterTare = stored.PlatterTare;
                ProgrammedTare = stored.ProgrammedTare;
            }
        }

        private void UpdateLists()
        {
            // Clearing first keeps the list at exactly three items, however many times it is
            // rebuilt.
            PassFailNAOptions.Clear();
            // Each label is looked up in Translations under the enum member's name, for example
            // "Pass".
            PassFailNAOptions.Add(new EnumListItem<PassFailNA>(PassFailNA.Pass, Translations[PassFailNA.Pass.ToString()]));
            PassFailNAOptions.Add(new EnumListItem<PassFailNA>(PassFailNA.Fail, Translations[PassFailNA.Fail.ToString()]));
            PassFailNAOptions.Add(new EnumListItem<PassFailNA>(PassFailNA.NA, Translations[PassFailNA.NA.ToString()]));
        }

        /// <summary>
        /// True as soon as any one of the eight selections is Fail, whatever the inspection type or
        /// device type. The validator uses it to drop all of its rules, and RaiseProperties uses it
        /// to set the screen error.
        /// </summary>
        public bool DeviceConfigurationFailed
        {
            get
            {
                if(_zeroSettingManual != null && _zeroSettingManual.Value == PassFailNA.Fail)
                {
                    return true;
                }
                if (_zeroSettingSemiAuto != null && _zeroSettingSemiAuto.Value == PassFailNA.Fail)
                {
                    return true;
                }
                if (_zeroSettingAuto != null && _zeroSettingAuto.Value == PassFailNA.Fail)
                {
                    return true;
                }
                if (_zeroSettingInitial != null && _zeroSettingInitial.Value == PassFailNA.Fail)
                {
                    return true;
                }
                if (_sleepMode != null && _sleepMode.Value == PassFailNA.Fail)
                {
                    return true;
                }
                if (_tareWorking != null && _tareWorking.Value == PassFailNA.Fail)
                {
                    return true;
                }
                if (_floatingWeight != null && _floatingWeight.Value == PassFailNA.Fail)
                {
                    return true;
                }
                if (_manualEntries != null && _manualEntries.Value == PassFailNA.Fail)
                {
                    return true;
                }
                return false;
            }
        }

        private void UpdateTranslationsLocal()
        {
            // The current values are captured as plain enums before UpdateLists replaces the item
            // instances; the old selected items are not in the rebuilt list.
            PassFailNA? currentZeroSettingManual = null;
            PassFailNA? currentZeroSettingSemiAuto = null;
            PassFailNA? currentZeroSettingAuto = null;
            PassFailNA? currentZeroSettingInitial = null;
            PassFailNA? currentManualEntries = null;
            PassFailNA? currentSleepMode = null;
            PassFailNA? currentTareWorking = null;
            PassFailNA? currentFloatingWeight = null;

            // A single-pass run falls back to the stored as-found value when nothing is selected,
            // and a combined run falls back to the stored as-left value. With any other option
            // every value stays null, so all selections are cleared.
            if (CurrentCertificate.CurrentOption == Options.AsFound || CurrentCertificate.CurrentOption == Options.AsLeft)
            {
                currentZeroSettingManual = ZeroSettingManual != null ? ZeroSettingManual.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingManual : null;
                currentZeroSettingSemiAuto = ZeroSettingSemiAuto != null ? ZeroSettingSemiAuto.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingSemiAuto : null;
                currentZeroSettingAuto = ZeroSettingAuto != null ? ZeroSettingAuto.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingAuto : null;
                currentZeroSettingInitial = ZeroSettingInitial != null ? ZeroSettingInitial.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ZeroSettingInitial : null;
                currentManualEntries = ManualEntries != null ? ManualEntries.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.ManualEntries : null;
                currentSleepMode = SleepMode != null ? SleepMode.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.SleepMode : null;
                currentTareWorking = TareWorking != null ? TareWorking.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.TareWorking : null;
                currentFloatingWeight = FloatingWeight != null ? FloatingWeight.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.FloatingWeight : null;
            }
            else if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft))
            {
                currentZeroSettingManual = ZeroSettingManual != null ? ZeroSettingManual.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.ZeroSettingManual : null;
                currentZeroSettingSemiAuto = ZeroSettingSemiAuto != null ? ZeroSettingSemiAuto.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.ZeroSettingSemiAuto : null;
                currentZeroSettingAuto = ZeroSettingAuto != null ? ZeroSettingAuto.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.ZeroSettingAuto : null;
                currentZeroSettingInitial = ZeroSettingInitial != null ? ZeroSettingInitial.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.ZeroSettingInitial : null;
                currentManualEntries = ManualEntries != null ? ManualEntries.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.ManualEntries : null;
                currentSleepMode = SleepMode != null ? SleepMode.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.SleepMode : null;
                currentTareWorking = TareWorking != null ? TareWorking.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.TareWorking : null;
                currentFloatingWeight = FloatingWeight != null ? FloatingWeight.Value : CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft != null ? CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsLeft.FloatingWeight : null;
            }            

            UpdateLists();            
            // Example: ZeroSettingManual held the old Fail item, so the captured value is Fail and
            // the new Fail item, with its new label, is selected. A null captured value gives a
            // null selection.
            ZeroSettingManual = currentZeroSettingManual != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentZeroSettingManual) : null;
            ZeroSettingSemiAuto = currentZeroSettingSemiAuto != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentZeroSettingSemiAuto) : null;
            ZeroSettingAuto = currentZeroSettingAuto != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentZeroSettingAuto) : null;
            ZeroSettingInitial = currentZeroSettingInitial != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentZeroSettingInitial) : null;
            ManualEntries = currentManualEntries != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentManualEntries) : null;
            SleepMode = currentSleepMode != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentSleepMode) : null;
            TareWorking = currentTareWorking != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentTareWorking) : null;
            FloatingWeight = currentFloatingWeight != null ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentFloatingWeight) : null;
            
        }

        public override bool ShouldDisplay()
        {
            // The screen is hidden when the certificate has failed, when test selection is
            // skipped, or when both device-configuration passes are skipped.
            if (CurrentCertificate.IsCertificateFailed || CurrentCertificate.SkipTestSelection ||
                (CurrentCertificate.SkipAsFoundDeviceConfiguration && CurrentCertificate.SkipAsLeftDeviceConfiguration))
                return false;

            // The first time each screen instance asks, it registers its id. Registration order
            // matters: index 0 is treated as the first pass's screen in the checks below.
            if (CurrentCertificate.DeviceConfigurationRun != null && !CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.Contains(ScreenId))
            {
                CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.Add(ScreenId);
            }            

            // With as-found skipped, a single AsFound run hides the screen. A combined run hides
            // only the first registered screen. Example: screens A then B register in a combined
            // run, so A is hidden and B continues to the later checks.
            if (CurrentCertificate.SkipAsFoundDeviceConfiguration)
            {
                if (CurrentCertificate.CurrentOption == Options.AsFound ||
                   (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.First() == ScreenId))
                {
                    return false;
                }
            }

            // With as-left skipped, every screen except the first registered is hidden on an
            // as-left or combined run. The exception is when the certificate was performed as
            // AsLeftOnly.
            if (CurrentCertificate.SkipAsLeftDeviceConfiguration)
            {
                if ((CurrentCertificate.CurrentOption == Options.AsLeft || CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft)) &&
                   CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly && CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.First() != ScreenId)
                {
                    return false;
                }
            }

            // In a combined run with both screens registered and as-found not skipped, the base
            // decision applies, together with the registration check.
            if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) &&
                CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.Count > 1 &&
                !CurrentCertificate.SkipAsFoundDeviceConfiguration)
            {
                return base.ShouldDisplay() && CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.Contains(ScreenId);
            }

            // For a single pass, when the base hides the screen or as-found is not skipped, the
            // answer is whether this id is registered, which it is after the step above.
            if (CurrentCertificate.CurrentOption == Options.AsFound || CurrentCertificate.CurrentOption == Options.AsLeft)
            {
                if (!base.ShouldDisplay() || !CurrentCertificate.SkipAsFoundDeviceConfiguration)
                    return CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.Contains(ScreenId);

                // Otherwise, meaning the base shows the screen and as-found is skipped, only the
                // second registered screen shows.
                return CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds.Count > 1 &&
                    CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationScreenIds[1] == ScreenId;
            }

            // All remaining cases defer to the base decision.
            return base.ShouldDisplay();
        }

        /// <summary>
        /// Overrides the base with no body, so this screen pushes no errors to a parent.
        /// </summary>
        public override void UpdateParentErrors()
        {

        }

        /// <summary>
        /// Likewise pushes no messages to a parent.
        /// </summary>
        public override void UpdateParentMessages()
        {

        }

        /// <summary>
        /// This screen reports no child messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Rules apply only while editing and only while no check is Fail, so a screen with a
        /// failure does not also need every field completed.
        /// </summary>
        public class DeviceConfigurationViewModelValidator : MiraCalBaseValidator<DeviceConfigurationViewModel>
        {
            public DeviceConfigurationViewModelValidator()
            {
                // The focus flag must be true before the screen counts as valid.
                RuleFor(x => x.IsFocusValid)
                    .Equal(true)
                    .When(y => y.IsEditingEnabled && !y.DeviceConfigurationFailed)
                    .WithMessage("AllFieldsRequireVerification");

                // NotEmpty on these reference selections rejects null. The four zero-setting
                // selections are required only on initial inspection types.
                RuleFor(x => x.ZeroSettingManual)
                    .NotEmpty()
                    .When(x => x.IsInitialInspectionType && x.IsEditingEnabled && !x.DeviceConfigurationFailed)
                    .WithMessage("MechanismManualRequired");

                RuleFor(x => x.ZeroSettingSemiAuto)
                    .NotEmpty()
                    .When(x => x.IsInitialInspectionType && x.IsEditingEnabled && !x.DeviceConfigurationFailed)
                    .WithMessage("MechanismSemiAutoRequired");

                RuleFor(x => x.ZeroSettingAuto)
                    .NotEmpty()
                    .When(x => x.IsInitialInspectionType && x.IsEditingEnabled && !x.DeviceConfigurationFailed)
                    .WithMessage("MechanismAutoRequired");

                RuleFor(x => x.ZeroSettingInitial)
                    .NotEmpty()
                    .When(x => x.IsInitialInspectionType && x.IsEditingEnabled && !x.DeviceConfigurationFailed)
                    .WithMessage("MechanismInitialRequired");

                // Manual entries, sleep mode and tare are required on every inspection type.
                RuleFor(x => x.ManualEntries)
                    .NotEmpty()
                    .When(x => x.IsEditingEnabled && !x.DeviceConfigurationFailed)
                    .WithMessage("ManualEntriesRequired");

                RuleFor(x => x.SleepMode)
                    .NotEmpty()
                    .When(x => x.IsEditingEnabled && !x.DeviceConfigurationFailed)
                    .WithMessage("SleepModeRequired");

                RuleFor(x => x.TareWorking)
                    .NotEmpty()
                    .When(x => x.IsEditingEnabled && !x.DeviceConfigurationFailed)
                    .WithMessage("TareWorkingRequired");

                // Floating weight is required only when the device is a computing scale, matching
                // the check in MoveNext.
                RuleFor(x => x.FloatingWeight)
                    .NotEmpty()
                    .When(x => x.IsEditingEnabled && !x.DeviceConfigurationFailed && x.IsComputedScale)
                    .WithMessage("FloatingWeightRequired");
            }
        }
    }
}
