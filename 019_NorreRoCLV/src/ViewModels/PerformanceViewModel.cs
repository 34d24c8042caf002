/*
 * Drives the performance-check screen of a certificate run. It holds five pass/fail selections:
 * motion detection, disturbance, zero, tare and print. It fills them from stored results or
 * defaults, and writes them back as a PerformanceResults for the as-found or as-left pass. The
 * option lists are rebuilt from Translations whenever those change, and each rebuild re-selects
 * the matching items by enum value so bound controls keep their choice. ShouldDisplay registers
 * the screen's id in the run's PerformanceScreenIds and uses the id's position there to tell the
 * as-found screen from the as-left one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.CLV.Common;
using NorreRo.CLV.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using NorreRo.Core.ViewModels;
using ISFS.WPF.Core.DataModels;
using FluentValidation;
using static NorreRo.CLV.Models.Performance;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;



namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Screen view model for one performance pass; CurrentCertificate, Translations, StoredOption
    /// and the save, restore and display hooks overridden below come from CLVBaseViewModel or its
    /// bases.
    /// </summary>
    public class PerformanceViewModel : CLVBaseViewModel
    {
        /// <summary>
        /// Selected items of the five tests. Null means nothing is selected: IsPerformanceFailed
        /// treats that as not failed, and Save stores it as a null result.
        /// </summary>
        private EnumListItem<PassFailNA> _disturbanceTest;
        /// <summary>
        /// Backing field for IsFocusValid, whose setter validates only when the value changes.
        /// </summary>
        private bool _isFocusValid;
        private EnumListItem<PassFail> _motionDetection;
        private EnumListItem<PassFailNA> _tryToPrint;
        private EnumListItem<PassFailNA> _tryToTare;
        private EnumListItem<PassFailNA> _tryToZero;

        #region Constructor

        /// <summary>
        /// Runs only the base constructor; Header, Footer and both option lists stay null on an
        /// instance built this way.
        /// </summary>
        public PerformanceViewModel()
            :
                base()
        {
        }

        public PerformanceViewModel(ICLVCertificate certificate, string screenName)
            :
                base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            // The option lists start empty and are filled by UpdateLists, which clears and refills
            // them, so they have to exist before InitializeViewModel or a translation change
            // reaches it.
            PassFailOptions = new ObservableCollection<EnumListItem<PassFail>>();
            PassFailNAOptions = new ObservableCollection<EnumListItem<PassFailNA>>();
        }

        #endregion

        #region Lists

        /// <summary>
        /// Choices for MotionDetection, the only test without an N/A option; UpdateLists replaces
        /// its items rather than editing them.
        /// </summary>
        public ObservableCollection<EnumListItem<PassFail>> PassFailOptions { get; set; }

        /// <summary>
        /// Pass, Fail and N/A choices shared by the disturbance, zero, tare and print tests.
        /// </summary>
        public ObservableCollection<EnumListItem<PassFailNA>> PassFailNAOptions { get; set; }

        #endregion

        #region Accessors

        /// <summary>
        /// Computed on every read, and each read also adds or removes the "PerformanceFailed"
        /// error. Reading it, as the validator does in each rule's When, therefore keeps that error
        /// in step with the current selections.
        /// </summary>
        public bool IsPerformanceFailed
        {
            get
            {
                // && binds before ||, so each null check pairs with its own comparison. Any single
                // Fail fails the whole check, while N/A and no selection count as not failed.
                // Example: TryToZero = Fail with the rest Pass gives true.
                var isFailed = _disturbanceTest != null && _disturbanceTest.Value == PassFailNA.Fail ||
                               _motionDetection != null && _motionDetection.Value == PassFail.Fail ||
                               _tryToPrint != null && _tryToPrint.Value == PassFailNA.Fail ||
                               _tryToTare != null && _tryToTare.Value == PassFailNA.Fail ||
                               _tryToZero != null && _tryToZero.Value == PassFailNA.Fail;
                if (isFailed)
                    AddError("PerformanceFailed");
                else
                    RemoveMessage("PerformanceFailed");
                return isFailed;
            }
        }

        /// <summary>
        /// Like the other test setters, it raises PropertyChanged without comparing old and new
        /// values and neither validates nor notifies IsPerformanceFailed.
        /// </summary>
        public EnumListItem<PassFail> MotionDetection
        {
            get { return _motionDetection; }
            set
            {
                _motionDetection = value;
                RaisePropertyChanged(() => MotionDetection);
            }
        }

        public EnumListItem<PassFailNA> DisturbanceTest
        {
            get { return _disturbanceTest; }
            set
            {
                _disturbanceTest = value;
                RaisePropertyChanged(() => DisturbanceTest);
            }
        }

        public EnumListItem<PassFailNA> TryToZero
        {
            get { return _tryToZero; }
            set
            {
                _tryToZero = value;
                RaisePropertyChanged(() => TryToZero);
            }
        }

        public EnumListItem<PassFailNA> TryToTare
        {
            get { return _tryToTare; }
            set
            {
                _tryToTare = value;
                RaisePropertyChanged(() => TryToTare);
            }
        }

        public EnumListItem<PassFailNA> TryToPrint
        {
            get { return _tryToPrint; }
            set
            {
                _tryToPrint = value;
                RaisePropertyChanged(() => TryToPrint);
            }
        }

        /// <summary>
        /// True only for two device type and subtype pairs: ComputingScales_2 with NonAutoPOS_20,
        /// or VehicleScales_9 with NonAutoSingleDeck_30. Because &amp;&amp; binds before ||, each
        /// pair is checked as a unit. InitializeViewModel uses this to decide whether to fill
        /// TryToPrint.
        /// </summary>
        public bool IsTryToPrintVisible
        {
            get
            {
                return
                    CurrentCertificate.Device.DeviceType ==
                    DeviceType.ComputingScales_2 &&
                    CurrentCertificate.Device.DeviceSubType == DeviceSubType.NonAutoPOS_20 ||
                    CurrentCertificate.Device.DeviceType == DeviceType.VehicleScales_9 &&
                    CurrentCertificate.Device.DeviceSubType == DeviceSubType.NonAutoSingleDeck_30;
            }
        }

        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                var previous = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                // PropertyChanged is raised on every set, but ValidateProperty runs only on a real
                // change of value, so setting the same value twice validates once.
                if (previous != value)
                    this.ValidateProperty(() => IsFocusValid);
            }
        }

        #endregion

        #region ViewModel Overrides

        #region Translations

        /// <summary>
        /// The base handles the new dictionary first; then the lists are rebuilt and the current
        /// values re-selected. A null Translations skips the rebuild, since UpdateLists indexes it.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            if (Translations != null)
                UpdateTranslationsLocal();
        }

        /// <summary>
        /// The order is: base initialisation, a rebuild that re-selects from current or stored
        /// values, the subscription so later collection changes repeat that rebuild, then one more
        /// UpdateLists before the selections are set below.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            UpdateTranslationsLocal();
            Translations.CollectionChanged += TranslationsCollectionChanged;
            UpdateLists();
            // With both passes chosen and an as-found result on record, the screen starts from the
            // as-found values, and a null stored field leaves that selection empty. Otherwise the
            // N/A-capable tests default to N/A, while MotionDetection keeps what
            // UpdateTranslationsLocal chose, since its list has no N/A.
            if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) &&
                CurrentCertificate.PerformanceRun.PerformanceAsFound != null)
            {
                DisturbanceTest = CurrentCertificate.PerformanceRun.PerformanceAsFound.DisturbanceTest.HasValue
                                      ? PassFailNAOptions.FirstOrDefault(x => x.Value == CurrentCertificate.PerformanceRun.PerformanceAsFound.DisturbanceTest.Value)
                                      : null;
                MotionDetection = CurrentCertificate.PerformanceRun.PerformanceAsFound.MotionDetection.HasValue
                                      ? PassFailOptions.FirstOrDefault(
                                              x => x.Value == CurrentCertificate.PerformanceRun.PerformanceAsFound.MotionDetection.Value)
                                      : null;
                TryToZero = CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToZero.HasValue
                                ? PassFailNAOptions.FirstOrDefault(
                                        x => x.Value == CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToZero.Value)
                                : null;
                TryToTare = CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToTare.HasValue
                                ? PassFailNAOptions.FirstOrDefault(
                                        x => x.Value == CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToTare.Value)
                                : null;
                // When the print test is hidden the method returns here, so TryToPrint is not
                // taken from the as-found result.
                if (IsTryToPrintVisible == false)
                    return;
                TryToPrint = CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToPrint.HasValue
                                 ? PassFailNAOptions.FirstOrDefault(
                                         x => x.Value == CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToPrint.Value)
                                 : null;
            }
            else
            {
                DisturbanceTest = PassFailNAOptions.FirstOrDefault(x => x.Value == PassFailNA.NA);
                TryToZero = PassFailNAOptions.FirstOrDefault(x => x.Value == PassFailNA.NA);
                TryToTare = PassFailNAOptions.FirstOrDefault(x => x.Value == PassFailNA.NA);
                // TryToPrint gets the N/A default only when the print test is shown.
                if (IsTryToPrintVisible)
                {
                    TryToPrint = PassFailNAOptions.FirstOrDefault(x => x.Value == PassFailNA.NA);
                }
            }
        }

        /// <summary>
        /// Handler for changes inside Translations, so edits to single entries also relabel the
        /// option lists.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        #endregion

        protected override void Save()
        {
            base.Save();
            // Snapshot of the selections: each null item becomes a null field; otherwise its enum
            // value is copied.
            var performance = new PerformanceResults
            {
                MotionDetection = MotionDetection == null
                                      ? (PassFail?) null
                                      : MotionDetection.Value,
                DisturbanceTest = DisturbanceTest == null
                                      ? (PassFailNA?) null
                                      : DisturbanceTest.Value,
                TryToZero = TryToZero == null
                                ? (PassFailNA?) null
                                : TryToZero.Value,
                TryToTare = TryToTare == null
                                ? (PassFailNA?) null
                                : TryToTare.Value,
                TryToPrint = TryToPrint == null
                                 ? (PassFailNA?) null
                                 : TryToPrint.Value
            };
            // PreviousCopy is cloned after the results are built and before they are written to
            // the certificate.
            PreviousCopy = Extensions.Clone(this);
            // The as-found pass writes the as-found result and the as-left pass (the decision's
            // AsLeft, or both) the as-left result. Any other option saves nothing here. A failed
            // result sets the matching skip flag so the later tests of that pass are bypassed.
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.PerformanceRun.PerformanceAsFound = performance;
                CurrentCertificate.SkipAsFoundTests = !CurrentCertificate.PerformanceRun.PerformanceAsFound.Passed;
            }
            else if (CurrentCertificate.CurrentOption == Options.AsLeft || CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft))
            {
                CurrentCertificate.PerformanceRun.PerformanceAsLeft = performance;
                CurrentCertificate.SkipAsLeftTests = !CurrentCertificate.PerformanceRun.PerformanceAsLeft.Passed;
            }
        }

        /// <summary>
        /// Decides visibility and, as a side effect, registers this screen's id in
        /// PerformanceScreenIds the first time it is checked. Registration order matters: the first
        /// id is treated as the as-found screen and later ones as as-left.
        /// </summary>
        public override bool ShouldDisplay()
        {
            // && binds before ||. A failed certificate, skipped test selection, or both
            // performance passes skipped hides the screen before its id is registered.
            if (CurrentCertificate.IsCertificateFailed || CurrentCertificate.SkipTestSelection ||
                CurrentCertificate.SkipAsFoundPerformance && CurrentCertificate.SkipAsLeftPerformance)
                return false;
            if (CurrentCertificate.PerformanceRun != null &&
                !CurrentCertificate.PerformanceRun.PerformanceScreenIds.Contains(ScreenId))
                CurrentCertificate.PerformanceRun.PerformanceScreenIds.Add(ScreenId);
            // && binds before || here too. With option AsFound alone the screen is hidden
            // outright; with both options only the first registered screen is hidden. Example: ids
            // [A, B] with both options, A returns false and B goes on.
            if (CurrentCertificate.SkipAsFoundPerformance)
            {
                if (CurrentCertificate.CurrentOption == Options.AsFound ||
                    CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) &&
                    CurrentCertificate.PerformanceRun.PerformanceScreenIds.First() == ScreenId)
                    return false;
            }
            // With as-left skipped and some option already performed, every screen other than the
            // first registered one is hidden, under AsLeft or both options.
            if (CurrentCertificate.SkipAsLeftPerformance)
            {
                if ((CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) ||
                     CurrentCertificate.CurrentOption == Options.AsLeft) &&
                    CurrentCertificate.OptionsPerformed != UniqueOption.None &&
                    CurrentCertificate.PerformanceRun.PerformanceScreenIds.First() != ScreenId)
                    return false;
            }
            // With both options, at least two registered ids and as-found not skipped, a
            // registered screen follows the base rule. Example: ids [A, B], each is shown when
            // base.ShouldDisplay() is true.
            if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) &&
                CurrentCertificate.PerformanceRun.PerformanceScreenIds.Count > 1 &&
                !CurrentCertificate.SkipAsFoundPerformance)
            {
                return base.ShouldDisplay() && CurrentCertificate.PerformanceRun.PerformanceScreenIds.Contains(ScreenId);
            }
            if (CurrentCertificate.CurrentOption == Options.AsFound || CurrentCertificate.CurrentOption == Options.AsLeft)
            {
                // This parses as (base.ShouldDisplay() && SkipAsFoundPerformance) ? ... : ..., so
                // when the base check is false the screen is still shown if its id is registered.
                // When as-found is skipped it is shown only if it is the second registered screen,
                // so with fewer than two ids it is not shown.
                return base.ShouldDisplay() && CurrentCertificate.SkipAsFoundPerformance
                           ? CurrentCertificate.PerformanceRun.PerformanceScreenIds.Count > 1 && CurrentCertificate.PerformanceRun.PerformanceScreenIds[1] == ScreenId
                           : CurrentCertificate.PerformanceRun.PerformanceScreenIds.Contains(ScreenId);
            }
            // Any other option, or both options with fewer than two ids or as-found skipped, falls
            // back to the base rule.
            return base.ShouldDisplay();
        }

        #endregion

        #region ViewModel Methods

        /// <summary>
        /// The base restore runs first, then the selections are re-read from the stored results.
        /// The option argument is not passed down; RestorePerformance chooses by StoredOption
        /// instead.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            RestorePerformance();
        }

        /// <summary>
        /// This reads the result of the pass the screen runs (as found, or as left on the as-left
        /// screen). A stored null matches no item, since every item carries a value, so that field
        /// is cleared.
        /// </summary>
        private void RestorePerformance()
        {
            // Any StoredOption other than AsLeft, including the combined AsFound | AsLeft, reads
            // the as-found result.
            var stored = StoredOption != Options.AsLeft ? CurrentCertificate.PerformanceRun.PerformanceAsFound : CurrentCertificate.PerformanceRun.PerformanceAsLeft;
            if (stored != null)
            {
                MotionDetection =
                    PassFailOptions.FirstOrDefault(
                            x => x.Value == stored.MotionDetection);
                DisturbanceTest =
                    PassFailNAOptions.FirstOrDefault(
                            x => x.Value == stored.DisturbanceTest);
                TryToZero =
                    PassFailNAOptions.FirstOrDefault(
                            x => x.Value == stored.TryToZero);
                TryToTare =
                    PassFailNAOptions.FirstOrDefault(
                            x => x.Value == stored.TryToTare);
                // TryToPrint is restored whether or not the print test is visible.
                TryToPrint =
                    PassFailNAOptions.FirstOrDefault(
                            x => x.Value == stored.TryToPrint);
            }
        }

        /// <summary>
        /// Replaces every item with a new instance labelled from Translations, keyed by the enum
        /// name, for example "Pass". Items selected before this call are no longer in the lists, so
        /// selections have to be re-matched by value afterwards, as UpdateTranslationsLocal does.
        /// </summary>
        private void UpdateLists()
        {
            PassFailOptions.Clear();
            PassFailOptions.Add(new EnumListItem<PassFail>(PassFail.Pass, Translations[PassFail.Pass.ToString()]));
            PassFailOptions.Add(new EnumListItem<PassFail>(PassFail.Fail, Translations[PassFail.Fail.ToString()]));
            PassFailNAOptions.Clear();
            PassFailNAOptions.Add(new EnumListItem<PassFailNA>(PassFailNA.Pass, Translations[PassFailNA.Pass.ToString()]));
            PassFailNAOptions.Add(new EnumListItem<PassFailNA>(PassFailNA.Fail, Translations[PassFailNA.Fail.ToString()]));
            PassFailNAOptions.Add(new EnumListItem<PassFailNA>(PassFailNA.NA, Translations[PassFailNA.NA.ToString()]));
        }

        /// <summary>
        /// Keeps each selection across a rebuild of the lists. It records the value of the current
        /// item, or the stored result when nothing is selected, rebuilds the lists, then picks the
        /// new item with that value.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            PassFail? currentMotionDetection = null;
            PassFailNA? currentDisturbanceTest = null;
            PassFailNA? currentTryToZero = null;
            PassFailNA? currentTryToTare = null;
            PassFailNA? currentTryToPrint = null;
            // For option AsFound or AsLeft the fallback is the as-found result, and for both
            // options it is the as-left result. Any other option leaves all five values null, so
            // every selection is cleared below.
            if (CurrentCertificate.CurrentOption == Options.AsFound ||
                CurrentCertificate.CurrentOption == Options.AsLeft)
            {
                // Example: MotionDetection shows Pass under the old labels, so the value Pass is
                // kept, UpdateLists adds a new Pass item, and that item becomes the selection.
                // With MotionDetection null and an as-found result holding Fail, the Fail item is
                // chosen.
                currentMotionDetection = MotionDetection == null
                                             ? CurrentCertificate.PerformanceRun.PerformanceAsFound == null
                                                   ? (PassFail?) null
                                                   : CurrentCertificate.PerformanceRun.PerformanceAsFound.MotionDetection
                                             : MotionDetection.Value;
                currentDisturbanceTest = DisturbanceTest == null
                                             ? CurrentCertificate.PerformanceRun.PerformanceAsFound == null
                                                   ? (PassFailNA?) null
                                                   : CurrentCertificate.PerformanceRun.PerformanceAsFound.DisturbanceTest
                                             : DisturbanceTest.Value;
                currentTryToZero = TryToZero == null
                                       ? CurrentCertificate.PerformanceRun.PerformanceAsFound == null
                                             ? (PassFailNA?) null
                                             : CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToZero
                                       : TryToZero.Value;
                currentTryToTare = TryToTare == null
                                       ? CurrentCertificate.PerformanceRun.PerformanceAsFound == null
                                             ? (PassFailNA?) null
                                             : CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToTare
                                       : TryToTare.Value;
                currentTryToPrint = TryToPrint == null
                                        ? CurrentCertificate.PerformanceRun.PerformanceAsFound == null
                                              ? (PassFailNA?) null
                                              : CurrentCertificate.PerformanceRun.PerformanceAsFound.TryToPrint
                                        : TryToPrint.Value;
            }
            else if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft))
            {
                currentMotionDetection = MotionDetection == null
                                             ? CurrentCertificate.PerformanceRun.PerformanceAsLeft == null
                                                   ? (PassFail?) null
                                                   : CurrentCertificate.PerformanceRun.PerformanceAsLeft.MotionDetection
                                             : MotionDetection.Value;
                currentDisturbanceTest = DisturbanceTest == null
                                             ? CurrentCertificate.PerformanceRun.PerformanceAsLeft == null
                                                   ? (PassFailNA?) null
                                                   : CurrentCertificate.PerformanceRun.PerformanceAsLeft.DisturbanceTest
                                             : DisturbanceTest.Value;
                currentTryToZero = TryToZero == null
                                       ? CurrentCertificate.PerformanceRun.PerformanceAsLeft == null
                                             ? (PassFailNA?) null
                                             : CurrentCertificate.PerformanceRun.PerformanceAsLeft.TryToZero
                                       : TryToZero.Value;
                currentTryToTare = TryToTare == null
                                       ? CurrentCertificate.PerformanceRun.PerformanceAsLeft == null
                                             ? (PassFailNA?) null
                                             : CurrentCertificate.PerformanceRun.PerformanceAsLeft.TryToTare
                                       : TryToTare.Value;
                currentTryToPrint = TryToPrint == null
                                        ? CurrentCertificate.PerformanceRun.PerformanceAsLeft == null
                                              ? (PassFailNA?) null
                                              : CurrentCertificate.PerformanceRun.PerformanceAsLeft.TryToPrint
                                        : TryToPrint.Value;
            }
            UpdateLists();
            // HasValue rules out null before the lifted == runs, so a match is found whenever the
            // value is one of the items in the list.
            MotionDetection = currentMotionDetection.HasValue
                                  ? PassFailOptions.FirstOrDefault(x => x.Value == currentMotionDetection)
                                  : null;
            DisturbanceTest = currentDisturbanceTest.HasValue
                                  ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentDisturbanceTest)
                                  : null;
            TryToZero = currentTryToZero.HasValue
                            ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentTryToZero)
                            : null;
            TryToTare = currentTryToTare.HasValue
                            ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentTryToTare)
                            : null;
            TryToPrint = currentTryToPrint.HasValue
                             ? PassFailNAOptions.FirstOrDefault(x => x.Value == currentTryToPrint)
                             : null;
        }

        #region Parent/Child interaction

        /// <summary>
        /// Errors added on this view model, such as "PerformanceFailed", stay on it and are not
        /// passed upward.
        /// </summary>
        public override void UpdateParentErrors()
        {
            //no parent
        }

        public override void UpdateParentMessages()
        {
            //no parent
        }

        /// <summary>
        /// No child view models contribute messages, so an empty sequence is returned rather than
        /// null.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }


        #endregion

        #endregion

        #region Validator

        /// <summary>
        /// FluentValidation rules for the screen. Each runs only while no test has failed, so a
        /// failed check does not also report missing fields or an unconfirmed focus. Each When
        /// reads IsPerformanceFailed, which also refreshes the "PerformanceFailed" error.
        /// </summary>
        public class PerformanceViewModelValidator : MiraCalBaseValidator<PerformanceViewModel>
        {
            public PerformanceViewModelValidator()
            {
                // IsFocusValid must be true, and its setter triggers this rule only when the value
                // changes.
                RuleFor(x => x.IsFocusValid)
                    .Equal(true)
                    .When(x => !x.IsPerformanceFailed)
                    .WithMessage("AllFieldsRequireVerification");
                // NotEmpty fails on a null item, so a selection is required, and N/A counts as a
                // selection for DisturbanceTest. TryToZero, TryToTare and TryToPrint have no rule
                // here.
                RuleFor(x => x.MotionDetection)
                    .NotEmpty()
                    .When(x => !x.IsPerformanceFailed)
                    .WithMessage("MotionDetectionRequired");
                RuleFor(x => x.DisturbanceTest)
                    .NotEmpty()
                    .When(x => !x.IsPerformanceFailed)
                    .WithMessage("DisturbanceTestRequired");
            }
        }

        #endregion
    }
}
