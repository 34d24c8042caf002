/*
 * Drives the weighing performance test screen. It keeps one list of increasing and one list of
 * decreasing reading rows, sized to the point counts, plus an optional list of substitution load
 * makeups. The constructor fills the rows either from specification points or from the saved As
 * Found run. Save writes them back into the certificate's run for the current pass, and Restore
 * reloads the pass being run. Each ReadingItem works out its own deviation, tolerance and result
 * from its substitution load type. A rounded substitution row takes its deviation from the
 * increasing row before it, and the nested validators check every row and makeup.
 */
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using static PRIRONOR.Certificates.Common.Utils.Extensions;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using System.Windows.Threading;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace NorreRo.AlroLia.ViewModels.Tests
{
    /// <summary>
    /// IsInitialized stays false for the whole constructor. The decreasing rows' deviation popup
    /// checks it, so the popup cannot open while saved or specification values are being loaded.
    /// </summary>
    public class WeighingPerformanceTestViewModel : AlroLiaBaseTestViewModel
    {

        /// <summary>
        /// The four bounds come from the certificate. UpdateReadings ignores a point count outside
        /// them and leaves the rows unchanged.
        /// </summary>
        public int MinIncreasingTestPoints
        {
            get { return CurrentCertificate.MinWeighingPerformanceIncreasingTestPoints; }
        }
        public int MaxIncreasingTestPoints
        {
            get { return CurrentCertificate.MaxWeighingPerformanceIncreasingTestPoints; }
        }
        public int MinDecreasingTestPoints
        {
            get { return CurrentCertificate.MinWeighingPerformanceDecreasingTestPoints; }
        }
        public int MaxDecreasingTestPoints
        {
            get { return CurrentCertificate.MaxWeighingPerformanceDecreasingTestPoints; }
        }

        /// <summary>
        /// Once As Found has been performed, the method is locked, even though the as-left
        /// substitution controls stay available through AsLeftSubstitutionEnabled.
        /// </summary>
        public bool CanChangeSubstitutionMethod
        {
            get
            {
                return IsEditingEnabled && UseSubstitutionMethod && !AsFoundPerformed;
            }
        }

        public bool AsLeftSubstitutionEnabled
        {
            get
            {
                return IsEditingEnabled && UseSubstitutionMethod;
            }
        }

        /// <summary>
        /// This is false on the As Found pass. On any other pass it is true when As Found was not
        /// performed, or when the certificate performs both As Found and As Left.
        /// </summary>
        public bool AsLeftChangesEnabled
        {
            get
            {
                return CurrentCertificate.CurrentOption != Options.AsFound && (!AsFoundPerformed || CurrentCertificate.OptionsPerformed == UniqueOption.AsFoundAndAsLeft);
            }
        }

        public bool CanChangeLoadType
        {
            get
            {
                return IsEditingEnabled && UseSubstitutionMethod;
            }
        }

        /// <summary>
        /// Backs UseSubstitutionMethod. The setter below writes the field first, so rows that ask
        /// the parent during the update already see the new value.
        /// </summary>
        bool _useSubstitutionMethod;
        /// <summary>
        /// Turning the method off puts every row back on ActualLoad and rebuilds the rows. Turning
        /// it on gives increasing rows back their last chosen load type (decreasing rows are not
        /// touched). It also restores the remembered SUBLoadsValue, which rebuilds the makeup list.
        /// </summary>
        public bool UseSubstitutionMethod
        {
            get { return _useSubstitutionMethod; }
            set
            {
                _useSubstitutionMethod = value;
                RaisePropertyChanged(() => UseSubstitutionMethod);
                RaisePropertyChanged(() => CanChangeSubstitutionMethod);
                RaisePropertyChanged(() => CanChangeLoadType);
                RaisePropertyChanged(() => AsLeftSubstitutionEnabled);
                if (!UseSubstitutionMethod)
                {
                    // SubstitutionMethodUpdated(false) sets ActualLoad while the field is already
                    // false. Because of that, the row's PreviousLoadType is not overwritten and
                    // can be restored later.
                    IncreasingReadings.ForEach(x => x.SubstitutionMethodUpdated(false));
                    DecreasingReadings.ForEach(y => y.SubstitutionMethodUpdated(false));
                    UpdateReadings();
                }
                else
                {
                    IncreasingReadings.ForEach(x => x.SubstitutionMethodUpdated(true));
                    // This goes through the SUBLoadsValue setter. While the method is on, it
                    // records the value again and resizes SubstitutionLoads, for example to one
                    // row on first use, because the remembered value starts at 1.
                    SUBLoadsValue = _oldSUBLoadsValue;
                }
                ResetFocus();
            }
        }

        /// <summary>
        /// Holds the selected substitution method option. The setter validates it on every change.
        /// </summary>
        EnumListItem<SubstitutionMethodOptions> _substitutionnMethod;
        public EnumListItem<SubstitutionMethodOptions> SubstitutionMethod
        {
            get { return _substitutionnMethod; }
            set
            {
                _substitutionnMethod = value;
                RaisePropertyChanged(() => SubstitutionMethod);
                ValidateProperty(() => SubstitutionMethod);
            }
        }

        public bool IsOIMLCertificate
        {
            get
            {
                return CurrentCertificate.VehicleScaleCertificateType.Value == VehicleScaleCertificateTypes.MasterNTEPAndOIMLCertificates;
            }
        }

        /// <summary>
        /// The makeup count range is 1 to 5 inclusive. SUBLoadsValue resizes the makeup list only
        /// inside it.
        /// </summary>
        public int MinimumSUBLoads
        {
            get { return 1; }
        }

        public int MaximumSUBLoads
        {
            get { return 5; }
        }

        public bool SpecificationUsed { get; set; }

        /// <summary>
        /// Backs SUBLoadsValue. An out-of-range or null value is kept and shown, but the makeup
        /// rows stay as they were.
        /// </summary>
        int? _subLoadsValue;
        /// <summary>
        /// While the method is on, a non-null value is also remembered. For example, set 3, turn
        /// the method off, then on again, and 3 comes back. A null value fails both bound
        /// comparisons, so no resize is attempted.
        /// </summary>
        public int? SUBLoadsValue
        {
            get { return _subLoadsValue; }
            set
            {
                _subLoadsValue = value;
                if (UseSubstitutionMethod && _subLoadsValue.HasValue)
                {
                    _oldSUBLoadsValue = _subLoadsValue.Value;
                }

                RaisePropertyChanged(() => SUBLoadsValue);

                if (SUBLoadsValue >= MinimumSUBLoads && SUBLoadsValue <= MaximumSUBLoads)
                {
                    UpdateSubstitutionLoads();
                }
            }
        }

        /// <summary>
        /// Remembered makeup count. It starts at 1, so switching the method on the first time
        /// yields a single makeup row.
        /// </summary>
        int _oldSUBLoadsValue = 1;

        /// <summary>
        /// Trims from the end, then appends rows numbered Count + 1 onward, so existing rows keep
        /// their descriptions. For example, 4 rows and a value of 2 remove index 2 twice and leave
        /// positions 1 and 2. A later value of 5 adds positions 3, 4 and 5.
        /// </summary>
        private void UpdateSubstitutionLoads()
        {
            while (SubstitutionLoads.Count > SUBLoadsValue.Value)
            {
                SubstitutionLoads.RemoveAt(SUBLoadsValue.Value);
            }

            for (int i = 1; i <= SUBLoadsValue; i++)
            {
                if (i > SubstitutionLoads.Count)
                {
                    SubstitutionLoads.Add(new SubstitutionMakeup(this, i));
                }
            }
        }

        public ObservableCollection<EnumListItem<SubstitutionMethodOptions>> SubstitutionOptions { get; set; }
        public ObservableCollection<SubstitutionMakeup> SubstitutionLoads { get; set; }
        public ObservableCollection<EnumListItem<SubstitutionLoadTypes>> SubstitutionLoadTypes { get; set; }

        /// <summary>
        /// Rebuilds both choice lists with translated labels. It has to run before any ReadingItem
        /// is made, because each new row looks up ActualLoad in SubstitutionLoadTypes. Against an
        /// empty list, that lookup gives null.
        /// </summary>
        void UpdateSubstitutionList()
        {
            SubstitutionOptions.Clear();
            SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.None, Translations[SubstitutionMethodOptions.None.ToString()]));
            SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.AsFoundOption, Translations[SubstitutionMethodOptions.AsFoundOption.ToString()]));
            SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.AsLeftOption, Translations[SubstitutionMethodOptions.AsLeftOption.ToString()]));

            SubstitutionLoadTypes.Clear();
            SubstitutionLoadTypes.Add(new EnumListItem<SubstitutionLoadTypes>(PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.ActualLoad, Translations[PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.ActualLoad.ToString()]));
            SubstitutionLoadTypes.Add(new EnumListItem<SubstitutionLoadTypes>(PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.NoLoad, Translations[PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.NoLoad.ToString()]));
            SubstitutionLoadTypes.Add(new EnumListItem<SubstitutionLoadTypes>(PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution, Translations[PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution.ToString()]));
            SubstitutionLoadTypes.Add(new EnumListItem<SubstitutionLoadTypes>(PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.StraightSubstitution, Translations[PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.StraightSubstitution.ToString()]));
        }

        /// <summary>
        /// The order of steps matters. The collections are created first, then the choice lists,
        /// then the substitution state, then the rows, and only after that the saved or
        /// specification values are copied into the rows.
        /// </summary>
        public WeighingPerformanceTestViewModel(BaseTestRunViewModel<IOVscCertificate> baseViewModel, int position, int increasingTestPoints, bool performDecreasingTest, int decreasingTestPoints)
             : base(baseViewModel, position)
        {
            IsInitialized = false;
            IncreasingReadings = new ObservableCollection<ReadingItem>();
            DecreasingReadings = new ObservableCollection<ReadingItem>();
            SubstitutionLoads = new ObservableCollection<SubstitutionMakeup>();
            SubstitutionLoadTypes = new ObservableCollection<EnumListItem<SubstitutionLoadTypes>>();
            SubstitutionOptions = new ObservableCollection<EnumListItem<SubstitutionMethodOptions>>();

            MinimumWeightOIML = CurrentCertificate.Device.MinimumWeightOIML;
            // The change point values are joined with commas, so points 500 and 2000 give
            // "500,2000".
            MPEChangePoints = string.Join(",", CurrentCertificate.MPEChangePoints.Select(x => x.PointValue));

            // The counts are written to the fields and not through the setters. This keeps
            // UpdateReadings from building rows before the substitution choice lists exist.
            _increasingTestPoints = increasingTestPoints;
            _decreasingTestPoints = decreasingTestPoints;
            // This must be set before UpdateReadings, which uses it to decide the range check and
            // the extra locked decreasing row.
            PerformDecreasingTest = performDecreasingTest;

            UpdateSubstitutionList();

            // The setter runs while no rows exist yet, so its per-row updates do nothing. If the
            // flag is false it already calls UpdateReadings. If it is true it sets the makeup
            // count to the remembered 1.
            UseSubstitutionMethod = CurrentCertificate.WeighingPerformance.UseSubstitutionMethod;
            if (UseSubstitutionMethod)
            {
                // The saved method, count and makeup descriptions are restored. The count is set
                // first so that the makeup rows exist for the loop to match by position number.
                if (CurrentCertificate.WeighingPerformance.SubstitutionMethod.HasValue)
                {
                    SubstitutionMethod = SubstitutionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.WeighingPerformance.Test.SubstitutionMethod);
                    SUBLoadsValue = CurrentCertificate.WeighingPerformance.NumberOfSubPoints;

                    foreach (var subPoint in CurrentCertificate.WeighingPerformance.SubstitutionMakeupPoints)
                    {
                        // A saved makeup whose number is higher than the current count has no row
                        // and is skipped.
                        var makeupPoint = SubstitutionLoads.FirstOrDefault(y => y.PositionNumber == subPoint.Number);
                        if (makeupPoint != null)
                        {
                            makeupPoint.SubMakeupLoadDesc = subPoint.MakeUpLoadDesc;
                        }
                    }
                }
            }

            // Builds the increasing and decreasing rows for the current counts before any values
            // are copied into them.
            UpdateReadings();
            // Specification points are used when this is not the as-left screen and the
            // specification is in use, or whenever the certificate skips the As Found weighing
            // performance. Otherwise the saved As Found run is loaded.
            if ((BaseViewModel.StoredOption != Options.AsLeft && baseViewModel.CurrentCertificate.Specification.ShouldUse) || baseViewModel.CurrentCertificate.SkipAsFoundWeighingPerformance)
            {
                // Declared once and shared by both lambdas below. Each row reassigns it before
                // reading it.
                SubstitutionTestLoad specPoint;
                IncreasingReadings.ForEach(x =>
                {
                    // As Left specification points win whenever there is at least one. Otherwise
                    // As Found specification points are used, matched by test point number.
                    if (baseViewModel.CurrentCertificate.Specification.WeighingPerformanceTestPoints.AsLeftPoints.Count > 0)
                    {
                        specPoint = baseViewModel.CurrentCertificate.Specification.WeighingPerformanceTestPoints.AsLeftPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    }
                    else
                    {
                        specPoint = baseViewModel.CurrentCertificate.Specification.WeighingPerformanceTestPoints.AsFoundPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    }

                    if (specPoint != null)
                    {
                        SubstitutionLoadTypes loadType;
                        // A load type name that does not parse leaves the row's current type,
                        // which is ActualLoad by default.
                        if (Enum.TryParse(specPoint.SubstitutionLoadType, out loadType))
                        {
                            x.SelectedSubstitutionType = SubstitutionLoadTypes.FirstOrDefault(y => y.Value == loadType);
                        }

                        // Only the load and its makeup come from the specification. The reading is
                        // left for the operator.
                        x.TestLoad = specPoint.TestLoad;
                        x.MakeUpOfLoad = specPoint.MakeUpLoad;
                        // This becomes true as soon as any row, increasing or decreasing, finds a
                        // matching specification point.
                        SpecificationUsed = true;

                    }
                });
                // Decreasing rows are numbered after the increasing ones, so they match
                // specification points numbered that way. With 5 increasing points, the first
                // decreasing row looks for point 6.
                DecreasingReadings.ForEach(x =>
                {
                    if (baseViewModel.CurrentCertificate.Specification.WeighingPerformanceTestPoints.AsLeftPoints.Count > 0)
                    {
                        specPoint = baseViewModel.CurrentCertificate.Specification.WeighingPerformanceTestPoints.AsLeftPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    }
                    else
                    {
                        specPoint = baseViewModel.CurrentCertificate.Specification.WeighingPerformanceTestPoints.AsFoundPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    }

                    if (specPoint != null)
                    {
                        SubstitutionLoadTypes loadType;
                        if (Enum.TryParse(specPoint.SubstitutionLoadType, out loadType))
                        {
                            x.SelectedSubstitutionType = SubstitutionLoadTypes.FirstOrDefault(y => y.Value == loadType);
                        }

                        x.TestLoad = specPoint.TestLoad;
                        x.MakeUpOfLoad = specPoint.MakeUpLoad;
                        SpecificationUsed = true;

                    }
                });


                // Makeup descriptions come from the specification only when the saved certificate
                // uses the substitution method. The count is set first so the rows exist to be
                // matched.
                if (baseViewModel.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod)
                {
                    SUBLoadsValue = baseViewModel.CurrentCertificate.Specification.NumberOfSubPoints;

                    SubstitutionLoads.ForEach(y =>
                    {
                        var makeupPoint = baseViewModel.CurrentCertificate.Specification.SubstitutionMakeupSpecPoints.FirstOrDefault(x => x.Number == y.PositionNumber);
                        if (makeupPoint != null)
                        {
                            y.SubMakeupLoadDesc = makeupPoint.MakeUpLoadDesc;
                        }
                    });
                }


            }
            else
            {
                // Each row takes the saved run point with the same test point number. Rows with no
                // saved point, or with no As Found half, keep their defaults.
                IncreasingReadings.ForEach(x =>
                {
                    var runPoint = CurrentCertificate.WeighingPerformance.Test.TestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    if (runPoint != null)
                    {
                        if (runPoint.AsFound != null)
                        {
                            SubstitutionLoadTypes loadType;
                            if (Enum.TryParse(runPoint.AsFound.SubstitutionLoadType, out loadType))
                            {
                                x.SelectedSubstitutionType = SubstitutionLoadTypes.FirstOrDefault(y => y.Value == loadType);
                            }

                            // Only the As Found half of a saved point is loaded here, even when As
                            // Left data also exists. The load goes first: a new load resets the reading.
                            x.TestLoad = (double)runPoint.AsFound.TestLoad;
                            x.Reading = (double)runPoint.AsFound.Reading;
                            x.DeltaL = (double?)runPoint.AsFound.DeltaL;
                            x.Tolerance = (double)runPoint.AsFound.Tolerance;
                            x.MakeUpOfLoad = runPoint.AsFound.MakeUpLoadDesc;

                            // The substitution loads are copied only when a saved substitution
                            // load value is present.
                            if (runPoint.AsFound.SubstitutionLoad.HasValue())
                            {
                                x.SubstitutionLoad = (double?)runPoint.AsFound.SubstitutionLoad;
                                x.SubstitutionLoadRounded = (double?)runPoint.AsFound.SubstitutionLoadRounded;
                            }

                            // For a rounded substitution row, the reading is assigned again after
                            // the substitution loads are set, so the reading setter runs once more
                            // with them in place. Decreasing rows skip this step.
                            if (x.SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution)
                            {
                                x.Reading = (double)runPoint.AsFound.Reading;
                            }
                        }
                        
                    }

                });
                DecreasingReadings.ForEach(x =>
                {
                    var runPoint = CurrentCertificate.WeighingPerformance.Test.TestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    if (runPoint != null)
                    {
                        if (runPoint.AsFound != null)
                        {
                            SubstitutionLoadTypes loadType;
                            if (Enum.TryParse(runPoint.AsFound.SubstitutionLoadType, out loadType))
                            {
                                x.SelectedSubstitutionType = SubstitutionLoadTypes.FirstOrDefault(y => y.Value == loadType);
                            }

                            x.TestLoad = (double)runPoint.AsFound.TestLoad;
                            x.Reading = (double)runPoint.AsFound.Reading;
                            x.DeltaL = (double?)runPoint.AsFound.DeltaL;
                            x.Tolerance = (double)runPoint.AsFound.Tolerance;
                            x.MakeUpOfLoad = runPoint.AsFound.MakeUpLoadDesc;

                            if (runPoint.AsFound.SubstitutionLoad.HasValue())
                            {
                                x.SubstitutionLoad = (double?)runPoint.AsFound.SubstitutionLoad;
                                x.SubstitutionLoadRounded = (double?)runPoint.AsFound.SubstitutionLoadRounded;
                            }
                        }
                        
                    }

                });
            }

            // Both row collections are validated once after they are filled, so errors from loaded
            // values appear right away.
            ValidateReadings();

            // From here on, the decreasing rows may open the deviation popup.
            IsInitialized = true;
        }

        /// <summary>
        /// Also called by every ReadingItem.UpdateTolerance, so a tolerance change on any row
        /// revalidates both lists.
        /// </summary>
        private void ValidateReadings()
        {
            ValidateProperty(() => IncreasingReadings);
            ValidateProperty(() => DecreasingReadings);
        }

        /// <summary>
        /// Resizes the rows to the current counts. A count outside its certificate bounds returns
        /// before that list is changed. The later steps also skip the focus reset.
        /// </summary>
        void UpdateReadings()
        {
            if (!(IncreasingTestPoints <= MaxIncreasingTestPoints && IncreasingTestPoints >= MinIncreasingTestPoints))
                return;

            // Trims from the end, so the remaining rows keep their test point numbers 1..count.
            while (IncreasingReadings.Count > IncreasingTestPoints)
            {
                IncreasingReadings.RemoveAt(IncreasingTestPoints);
            }

            // Existing rows are refreshed after the count has changed. A row that was the last
            // point loses its 105% capacity when new rows follow it. For example, going from 3 to
            // 5 points makes row 3 an ordinary point.
            foreach (var item in IncreasingReadings)
            {
                item.ReadingsUpdated();
            }

            while (IncreasingTestPoints > IncreasingReadings.Count)
            {
                int testPosition = IncreasingReadings.Count + 1;
                // TestPoint is set in the initializer before AssignMaxCapacity, which depends on
                // it through IsMaxReading. Only the new last point gets the raised capacity.
                var newTestPoint = new ReadingItem(this) { TestPoint = testPosition };
                newTestPoint.AssignMaxCapacity();
                IncreasingReadings.Add(newTestPoint);
            }




            // The decreasing bounds are checked only when a decreasing test is performed. Without
            // one, the list is still sized to DecreasingTestPoints.
            if (PerformDecreasingTest && !(DecreasingTestPoints <= MaxDecreasingTestPoints && DecreasingTestPoints >= MinDecreasingTestPoints))
                return;

            // This also removes the extra locked row added at the end of the previous call. That
            // row sits past DecreasingTestPoints whenever the count did not change.
            while (DecreasingReadings.Count > DecreasingTestPoints)
            {
                DecreasingReadings.RemoveAt(DecreasingTestPoints);
            }

            // Decreasing rows are renumbered to follow the increasing ones and unlocked. With 5
            // increasing and 3 decreasing points, they become 6, 7 and 8.
            for (int i = 0; i < DecreasingReadings.Count; i++)
            {
                DecreasingReadings[i].TestPoint = IncreasingTestPoints + i + 1;
                DecreasingReadings[i].IsDecreasingEnabled = true;
                DecreasingReadings[i].ReadingsUpdated();
            }

            while (DecreasingTestPoints > DecreasingReadings.Count)
            {
                int testPosition = DecreasingReadings.Count + 1;
                // New counted decreasing rows are created unlocked. Their tolerance is computed
                // right after they are added, because it depends on the increasing rows' largest
                // load.
                var newTestPoint = new ReadingItem(this, true, true) { TestPoint = testPosition + IncreasingTestPoints };
                newTestPoint.AssignMaxCapacity();
                DecreasingReadings.Add(newTestPoint);
                newTestPoint.UpdateTolerance();
            }




            // With a decreasing test, one locked row always follows the counted ones. With 5
            // increasing and 3 decreasing points it is point 9. Its tolerance is a quarter of its
            // verification value.
            if (PerformDecreasingTest)
            {
                int testPosition = DecreasingReadings.Count + 1;
                var newTestPoint = new ReadingItem(this, true, false) { TestPoint = testPosition + IncreasingTestPoints };
                newTestPoint.AssignMaxCapacity();
                DecreasingReadings.Add(newTestPoint);
                newTestPoint.UpdateTolerance();
            }

            ResetFocus();
        }

        public ObservableCollection<ReadingItem> IncreasingReadings { get; set; }

        /// <summary>
        /// Largest load over the increasing rows. Max throws on an empty list, so at least one
        /// increasing row must exist before decreasing tolerances are computed.
        /// </summary>
        public double MaxIncreasingTestLoad
        {
            get
            {
                return IncreasingReadings.Max(ir => ir.TestLoad);
            }
        }

        /// <summary>
        /// The device range holding the largest increasing load. Its verification value sets the
        /// tolerance of the unlocked decreasing rows.
        /// </summary>
        public Range MaxIncreasingTestLoadRange
        {
            get
            {
                return CurrentCertificate.Device.GetRangeByLoad(MaxIncreasingTestLoad);
            }
        }

        int _increasingTestPoints;
        /// <summary>
        /// Any change rebuilds the rows through UpdateReadings. A value outside the bounds is
        /// stored, but no rows change.
        /// </summary>
        public int IncreasingTestPoints
        {
            get { return _increasingTestPoints; }
            set
            {
                _increasingTestPoints = value;
                RaisePropertyChanged(() => IncreasingTestPoints);
                UpdateReadings();
            }
        }

        /// <summary>
        /// A plain property: changing it alone does not rebuild the rows until a point count
        /// changes.
        /// </summary>
        public bool PerformDecreasingTest { get; set; }

        public ObservableCollection<ReadingItem> DecreasingReadings { get; set; }

        int _decreasingTestPoints;
        /// <summary>
        /// Works like IncreasingTestPoints. The new value is stored, then UpdateReadings resizes
        /// the decreasing rows.
        /// </summary>
        public int DecreasingTestPoints
        {
            get { return _decreasingTestPoints; }
            set
            {
                _decreasingTestPoints = value;
                RaisePropertyChanged(() => DecreasingTestPoints);
                UpdateReadings();
            }
        }

        /// <summary>
        /// Writes the counts and the substitution flag first. ReadingItem.Save reads that flag from
        /// the certificate to decide whether to clear its substitution fields.
        /// </summary>
        public override void Save()
        {
            CurrentCertificate.WeighingPerformance.IncreasingTestPoints = IncreasingTestPoints;
            CurrentCertificate.WeighingPerformance.PerformDecreasing = PerformDecreasingTest;
            CurrentCertificate.WeighingPerformance.DecreasingTestPoints = DecreasingTestPoints;
            CurrentCertificate.WeighingPerformance.UseSubstitutionMethod = UseSubstitutionMethod;

            // With the method on, SubstitutionMethod and SUBLoadsValue are expected to be set,
            // since their values are read directly.
            if (UseSubstitutionMethod)
            {
                CurrentCertificate.WeighingPerformance.Test.SubstitutionMethod = SubstitutionMethod.Value;
                CurrentCertificate.WeighingPerformance.NumberOfSubPoints = SUBLoadsValue.Value;
                // Each makeup row writes to the As Found or As Left makeup list, depending on the
                // current option.
                SubstitutionLoads.ForEach(x => x.Save(CurrentCertificate.WeighingPerformance));
            }

            // Increasing rows are saved before decreasing ones. Each decreasing row finds its
            // first-decreasing flag from the largest saved increasing point number.
            IncreasingReadings.ForEach(x => x.Save(CurrentCertificate.WeighingPerformance.Test));
            DecreasingReadings.ForEach(x => x.Save(CurrentCertificate.WeighingPerformance.Test));

            // The flag recording that the deviation popup was shown is stored for the pass being
            // run.
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.WeighingPerformance.Test.DisplayNITPStatementAsFound = MPEStatementDisplayed;
            }
            else
            {
                CurrentCertificate.WeighingPerformance.Test.DisplayNITPStatementAsLeft = MPEStatementDisplayed;
            }
        }

        /// <summary>
        /// Rounded substitution rows are left out of the increasing check. Decreasing rows count
        /// only with a decreasing test, and that includes the locked extra row. The test passes
        /// when every counted row passes, fails when any fails, and is otherwise NotSet. For
        /// example, all rows Pass except one decreasing NotSet gives NotSet.
        /// </summary>
        public IndicationResult Result
        {
            get
            {
                if (IncreasingReadings.Where(y => y.SelectedSubstitutionType.Value != PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution).All(x => x.Result == IndicationResult.Pass)
                     && (!PerformDecreasingTest || DecreasingReadings.All(y => y.Result == IndicationResult.Pass)))
                    return IndicationResult.Pass;

                if (IncreasingReadings.Where(y => y.SelectedSubstitutionType.Value != PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution).Any(x => x.Result == IndicationResult.Fail)
                     || (PerformDecreasingTest && DecreasingReadings.Any(y => y.Result == IndicationResult.Fail)))
                    return IndicationResult.Fail;

                return IndicationResult.NotSet;
            }
        }

        public override void Restore()
        {
            base.Restore();
            // The readings of the pass the screen runs (as found, or as left on the as-left screen).
            var asLeft = BaseViewModel.StoredOption == Options.AsLeft;

            // The load is restored before the reading, and the manual result before the reading as
            // well. The reading setter then recomputes with those already in place.
            IncreasingReadings.ForEach(x =>
            {
                var runPoint = CurrentCertificate.WeighingPerformance.Test.TestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                var stored = runPoint == null ? null : asLeft ? runPoint.AsLeft : runPoint.AsFound;
                if (stored != null)
                {
                    x.TestLoad = (double)stored.TestLoad;
                    x.ManualResult = stored.ManualResult;
                    x.Reading = (double)stored.Reading;
                    x.Tolerance = (double)stored.Tolerance;
                    x.DeltaL = (double?)stored.DeltaL;
                }
            });
            // Decreasing rows get the same values, apart from DeltaL.
            DecreasingReadings.ForEach(x =>
            {
                var runPoint = CurrentCertificate.WeighingPerformance.Test.TestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                var stored = runPoint == null ? null : asLeft ? runPoint.AsLeft : runPoint.AsFound;
                if (stored != null)
                {
                    x.TestLoad = (double)stored.TestLoad;
                    x.ManualResult = stored.ManualResult;
                    x.Reading = (double)stored.Reading;
                    x.Tolerance = (double)stored.Tolerance;
                }
            });


            // The saved count is applied even when the method is off. Through the setter it
            // resizes the makeup rows when it is in range.
            SUBLoadsValue = CurrentCertificate.WeighingPerformance.NumberOfSubPoints;

            if (UseSubstitutionMethod)
            {
                // Descriptions are read from the As Found makeup list, the one Save fills on the
                // As Found pass.
                foreach (var makeupPoint in SubstitutionLoads)
                {
                    var criPoint = CurrentCertificate.WeighingPerformance.SubstitutionMakeupPoints
                    .FirstOrDefault(y => y.Number == makeupPoint.PositionNumber);

                    if (criPoint != null)
                    {
                        makeupPoint.SubMakeupLoadDesc = criPoint.MakeUpLoadDesc;
                    }
                }
            }
        }

        /// <summary>
        /// Copied from the device when the view model is built.
        /// </summary>
        public double? MinimumWeightOIML { get; set; }

        /// <summary>
        /// Decreasing rows count as children only when a decreasing test is performed. Makeup rows
        /// are never children, and IsValid checks them separately.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                var toReturn = new List<BaseValidatingViewModel>();
                toReturn.AddRange(IncreasingReadings.ToList());

                if (PerformDecreasingTest)
                {
                    toReturn.AddRange(DecreasingReadings.ToList());
                }

                return toReturn;
            }
        }

        /// <summary>
        /// The test is valid only when its points and its substitution load makeups are (their own rules, such as a load
        /// within the capacity, a makeup's description length).
        /// </summary>
        public override bool IsValid => base.IsValid && Children.All(x => x.IsValid) && SubstitutionLoads.All(x => x.IsValid);

        /// <summary>
        /// The certificate's change point values as one comma-separated string, built in the
        /// constructor.
        /// </summary>
        public string MPEChangePoints { get; set; }


        /// <summary>
        /// Collects the messages of the makeups, then the increasing rows, then the decreasing
        /// rows. Decreasing messages are included even without a decreasing test, unlike in
        /// Children.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            var toReturn = new List<Message>();

            if (SubstitutionLoads != null && SubstitutionLoads.Count > 0)
            {
                toReturn.AddRange(SubstitutionLoads.SelectMany(x => x.Messages));
            }

            if (IncreasingReadings != null && IncreasingReadings.Count > 0)
            {
                toReturn.AddRange(IncreasingReadings.SelectMany(y => y.Messages));
            }

            if (DecreasingReadings != null && DecreasingReadings.Count > 0)
            {
                toReturn.AddRange(DecreasingReadings.SelectMany(z => z.Messages));
            }


            return toReturn;
        }

        /// <summary>
        /// Both notifications only re-raise Messages, so the screen picks up the messages the
        /// children have just produced.
        /// </summary>
        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        /// <summary>
        /// One makeup row per substitution position, numbered 1 up to SUBLoadsValue, holding the
        /// free-text description of that load.
        /// </summary>
        public class SubstitutionMakeup : BaseValidatingViewModel
        {
            public int PositionNumber { get; set; }

            string _subMakeupLoadDesc;
            /// <summary>
            /// Every change is validated at once against the 40-character limit in
            /// SubstitutionMakeupValidator.
            /// </summary>
            public string SubMakeupLoadDesc
            {
                get { return _subMakeupLoadDesc; }
                set
                {
                    _subMakeupLoadDesc = value;
                    RaisePropertyChanged(() => SubMakeupLoadDesc);
                    ValidateProperty(() => SubMakeupLoadDesc);
                }
            }

            /// <summary>
            /// Back reference used for the translations and the certificate's current option.
            /// </summary>
            WeighingPerformanceTestViewModel TestViewModel { get; set; }

            /// <summary>
            /// The translated "SUB" text, a space and the position. Position 3 ends in " 3".
            /// </summary>
            public string SUBLabel
            {
                get
                {
                    return TestViewModel.Translations["SUB"] + " " + PositionNumber;
                }
            }

            public SubstitutionMakeup(WeighingPerformanceTestViewModel testVm, int position)
            {
                this.PositionNumber = position;
                this.TestViewModel = testVm;
                AddIsValidListener(testVm);
            }

            public override void UpdateParentErrors()
            {
                RaisePropertyChanged(() => Messages);
            }

            public override void UpdateParentMessages()
            {
                RaisePropertyChanged(() => Messages);
            }

            public override IEnumerable<Message> GetChildMessages()
            {
                return Enumerable.Empty<Message>();
            }

            /// <summary>
            /// Only the As Found and As Left options write anything. For any other option, Save
            /// leaves the run unchanged.
            /// </summary>
            internal void Save(WeighingPerformanceRun test)
            {

                if (TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound)
                {
                    // A makeup row is added only when its position number is missing. A row that
                    // already exists for that number has its description updated.
                    var testPoint = test.SubstitutionMakeupPoints.FirstOrDefault(x => x.Number == PositionNumber);
                    if (testPoint == null)
                    {
                        testPoint = AssignSubstitutionMakeupValues(testPoint);

                        test.SubstitutionMakeupPoints.Add(testPoint);
                    }
                    else
                    {
                        testPoint.MakeUpLoadDesc = SubMakeupLoadDesc;
                    }
                }
                else if (TestViewModel.CurrentCertificate.CurrentOption == Options.AsLeft)
                {
                    // Same upsert as above, but into the As Left makeup list.
                    var testPoint = test.SubstitutionMakeupPointsAsLeft.FirstOrDefault(x => x.Number == PositionNumber);
                    if (testPoint == null)
                    {
                        testPoint = AssignSubstitutionMakeupValues(testPoint);

                        test.SubstitutionMakeupPointsAsLeft.Add(testPoint);
                    }
                    else
                    {
                        testPoint.MakeUpLoadDesc = SubMakeupLoadDesc;
                    }
                }
            }

            /// <summary>
            /// The argument is always overwritten, so this returns a new spec holding this row's
            /// number and description.
            /// </summary>
            private SubstitutionMakeupSpec AssignSubstitutionMakeupValues(SubstitutionMakeupSpec testPoint)
            {
                {
                    testPoint = new SubstitutionMakeupSpec();
                    testPoint.Number = PositionNumber;
                    testPoint.MakeUpLoadDesc = SubMakeupLoadDesc;
                }

                return testPoint;
            }
        }

        /// <summary>
        /// Limits a makeup description to 0 to 40 characters and reports the message key
        /// "SUBLoadLength".
        /// </summary>
        public class SubstitutionMakeupValidator : BaseValidator<SubstitutionMakeup>
        {
            public SubstitutionMakeupValidator()
            {
                DefaultValidatorOptions.WithMessage(RuleFor(x => x.SubMakeupLoadDesc).Length(0, 40), "SUBLoadLength");
            }
        }

        /// <summary>
        /// One test point. It turns the chosen substitution load type, load, reading and DeltaL
        /// into a deviation, tolerance and result. Decreasing rows replace the base rules for
        /// increment, tolerance check and result.
        /// </summary>
        public class ReadingItem : AlroLiaWeighingSubstitutionReadingViewModel<WeighingPerformanceTestViewModel>
        {
            /// <summary>
            /// The last non-null load type name. A null selection is mapped back to the type with
            /// this name.
            /// </summary>
            string substiutionTypeName;

            double _maxCapacity;

            /// <summary>
            /// Decreasing rows start with a load step of a tenth of the first range's verification
            /// value, so a value of 20 gives 2. The unlocked flag decides whether the row uses the
            /// counted-row tolerance or the quarter-verification one.
            /// </summary>
            public ReadingItem(WeighingPerformanceTestViewModel testViewModel, bool isDecreasing, bool unlocked = true)
                : base(testViewModel)
            {
                ResetSubstitutionMethod();
                AddIsValidListener(testViewModel);
                IsDecreasing = isDecreasing;
                TestLoadIncrement = TestLoadDecrement = (double)CurrentCertificate.Device.GetRange(PRIRONOR.Certificates.Common.Models.RangeOption.First).Verification * 0.1;

                IsDecreasingEnabled = unlocked;
            }

            /// <summary>
            /// Used for increasing rows. IsDecreasing stays false, and the increment is left to the
            /// base class.
            /// </summary>
            public ReadingItem(WeighingPerformanceTestViewModel testViewModel)
                : base(testViewModel)
            {
                ResetSubstitutionMethod();
                AddIsValidListener(testViewModel);
            }


            /// <summary>
            /// The last increasing point, provided it is not point 1, may go 5% over the first
            /// range's maximum capacity. A capacity of 60000 gives 63000 for that point. Every
            /// other row is capped at the capacity itself.
            /// </summary>
            public void AssignMaxCapacity()
            {
                if (!IsDecreasing && IsMaxReading)
                {
                    MaxCapacity = CurrentCertificate.Device.GetMaxCapacity(PRIRONOR.Certificates.Common.Models.RangeOption.First) * 1.05;
                }
                else
                {
                    MaxCapacity = CurrentCertificate.Device.GetMaxCapacity(PRIRONOR.Certificates.Common.Models.RangeOption.First);
                }
            }

            public double MaxCapacity
            {
                get { return _maxCapacity; }
                set
                {
                    _maxCapacity = value;
                    RaisePropertyChanged(() => MaxCapacity);
                }
            }

            /// <summary>
            /// Hidden for rounded substitution rows, whose result is always stored as Pass.
            /// </summary>
            public bool IsToleranceVisible
            {
                get
                {
                    return SelectedSubstitutionType != null && SelectedSubstitutionType.Value != PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution;
                }
            }

            /// <summary>
            /// Setting a load revalidates the increasing readings expression and refreshes DeltaL,
            /// which depends on the load.
            /// </summary>
            public override double TestLoad
            {
                get
                {
                    return base.TestLoad;
                }
                set
                {
                    base.TestLoad = value;
                    ValidateProperty(() => TestViewModel.IncreasingReadings);
                    RaisePropertyChanged(() => DeltaL);
                }
            }

            /// <summary>
            /// When this reading is now the highest increasing reading, every unlocked decreasing
            /// row recomputes its steps. For example, with readings 100, 500 and 1000, entering
            /// 1200 triggers that refresh. A reading change on a decreasing row always refreshes
            /// them.
            /// </summary>
            public override double Reading
            {
                get
                {
                    return base.Reading;
                }
                set
                {
                    base.Reading = value;

                    if (TestViewModel.IncreasingReadings.Count > 0)
                    {
                        var maxReading = TestViewModel.IncreasingReadings.Max(y => y.Reading);
                        if (Reading >= maxReading && TestViewModel.DecreasingReadings.Count > 0)
                        {
                            TestViewModel.DecreasingReadings.Where(y => y.IsDecreasingEnabled).ForEach(y => y.AssignIncrementDecrement());
                        }
                    }

                    if (IsDecreasing)
                    {
                        TestViewModel.DecreasingReadings.Where(y => y.IsDecreasingEnabled).ForEach(y => y.AssignIncrementDecrement());
                    }
                }
            }

            /// <summary>
            /// Decreasing rows do not take the base reset. Unlocked ones recompute their steps from
            /// the current highest reading, and locked ones do nothing.
            /// </summary>
            protected override void ResetVerificationTestLoad()
            {
                if (!IsDecreasing)
                {
                    base.ResetVerificationTestLoad();
                }
                else
                {
                    if (IsDecreasing && IsDecreasingEnabled)
                    {
                        AssignIncrementDecrement();
                    }
                }
            }

            /// <summary>
            /// For decreasing rows, the popup opens only when all of these hold: there is no manual
            /// result yet, the type is ActualLoad, the view model is initialized, and |tolerance|
            /// equals |increment| while |deviation| equals |tolerance|. With increment 2 and
            /// tolerance 2, a deviation of -2 opens it and a deviation of 1.5 does not.
            /// </summary>
            protected override void CheckToleranceDeviation()
            {
                if (!IsDecreasing)
                {
                    base.CheckToleranceDeviation();
                }
                else
                {
                    if (ManualResult == null && Tolerance != 0 && TestLoadIncrement != 0 && Deviation != 0 && DisplayToleranceDeviationPopup && (Math.Abs(Tolerance)).AlmostEqual(Math.Abs(TestLoadIncrement)) && (Math.Abs(Deviation)).AlmostEqual(Math.Abs(Tolerance)) && TestViewModel.IsInitialized)
                    {
                        // Posted at background priority, so the popup runs after the current
                        // change is done. Its answer becomes the manual result, and the parent
                        // records that the statement was shown.
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, () =>
                        {
                            var toleranceDeviation = new MPEErrorPopupViewModel();
                            TestViewModel.BaseViewModel.ShowPopup(toleranceDeviation);
                            ManualResult = toleranceDeviation.Result;
                            TestViewModel.MPEStatementDisplayed = true;
                            RaisePropertyChanged(() => Result);
                        });
                    }
                }

            }

            /// <summary>
            /// A decreasing row uses its manual result only in the same boundary case the popup
            /// covers. Otherwise it compares |deviation| with the tolerance. With a tolerance of 2,
            /// 2.5 fails, 2 gives NotSet and 1 passes.
            /// </summary>
            public override IndicationResult Result
            {
                get
                {
                    if (IsDecreasing)
                    {
                        if (ManualResult.HasValue && (Math.Abs(Tolerance)).AlmostEqual(Math.Abs(TestLoadIncrement)) && (Math.Abs(Deviation)).AlmostEqual(Math.Abs(Tolerance)))
                        {
                            return ManualResult.Value;
                        }
                        else
                        {
                            if (AbsDeviation.AlmostCompare(Tolerance) > 0)
                            {
                                return IndicationResult.Fail;
                            }
                            else if (AbsDeviation.AlmostEqual(Tolerance))
                            {
                                return IndicationResult.NotSet;
                            }
                            return IndicationResult.Pass;
                        }
                    }

                    return base.Result;
                }
            }

            /// <summary>
            /// Recomputes a decreasing row's steps and tolerance from the highest reading in both
            /// lists.
            /// </summary>
            public void AssignIncrementDecrement()
            {
                var maxReading = TestViewModel.IncreasingReadings.Concat(TestViewModel.DecreasingReadings).Max(y => y.Reading);
                // This first increment is overwritten below, but it is used on the next lines to
                // choose the range when this row's load equals the highest reading.
                TestLoadIncrement = (double)CurrentCertificate.Device.GetRange(maxReading, 0d, false).Verification * 0.1;
                Verification = CurrentCertificate.Device.GetVerification(Reading);

                // Uses the range of the highest reading, unless this row's load equals it. In that
                // case it uses the range of the last indication plus one increment.
                Range range = !maxReading.AlmostEqual(TestLoad)
                    ? CurrentCertificate.Device.GetRange(maxReading, 0d, false)
                    : CurrentCertificate.Device.GetRange(LastIndicationLoad + TestLoadIncrement, 0d, false);

                // A range offset of -1 or 1 moves to the previous or next range, if there is one.
                if (RangeOffset == -1)
                {
                    range = range.Previous ?? range;
                }

                if (RangeOffset == 1)
                {
                    range = range.Next ?? range;
                }

                // The final step is a tenth of the chosen range's verification, so 20 gives 2 for
                // both load and reading.
                TestLoadIncrement = CurrentCertificate.Device.GetVerification(range) * 0.1;
                Increment = CurrentCertificate.Device.GetVerification(range) * 0.1;

                // The decreasing row holding the highest decreasing reading, when that reading is
                // also the overall highest, steps down by a tenth of its own verification. Every
                // other row steps down by the increment.
                if (IsDecreasing && Reading == TestViewModel.DecreasingReadings.Max(y => y.Reading) && Reading >= maxReading)
                {
                    TestLoadDecrement = VerificationDividedByTen;
                    Decrement = VerificationDividedByTen;
                }
                else
                {
                    TestLoadDecrement = TestLoadIncrement;
                    Decrement = TestLoadIncrement;
                }

                UpdateTolerance();
            }

            /// <summary>
            /// A decreasing row resets its verification only when its load is the largest load in
            /// both lists.
            /// </summary>
            protected override void ResetVerification()
            {
                if (!IsDecreasing || (IsDecreasing && TestLoad >= TestViewModel.IncreasingReadings.Concat(TestViewModel.DecreasingReadings).Max(x => x.TestLoad)))
                {
                    base.ResetVerification();
                }
            }

            /// <summary>
            /// Starts from FormatString. When the tolerance has more decimals than the verification
            /// value, the tolerance's own format is used. That verification value is a tenth for
            /// increasing rows with substitution, and the full value otherwise.
            /// </summary>
            public string MPEFormatString
            {
                get
                {
                    string toReturn = FormatString;
                    int decimalPlacesToCompare = TestViewModel.UseSubstitutionMethod && !IsDecreasing
                        ? (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad) * 0.1).GetFullDecimalCount()
                        : (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad)).GetFullDecimalCount();

                    if (Tolerance.GetFullDecimalCount() > decimalPlacesToCompare)
                        toReturn = Tolerance.GetFullFormatString();

                    return toReturn;
                }
            }

            /// <summary>
            /// Every branch returns the format of a tenth of the verification value at the row's
            /// load. The setter also refreshes MPEFormatString, which is built on it.
            /// </summary>
            public override string FormatString
            {
                get
                {

                    if (TestViewModel.UseSubstitutionMethod)
                    {
                        if (IsDecreasing)
                        {
                            return (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad) * 0.1).GetFullFormatString();
                        }
                        else
                        {
                            return (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad) * 0.1).GetFullFormatString();
                        }
                    }
                    else
                    {
                        return (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad) * 0.1).GetFullFormatString();
                    }
                }

                set
                {
                    base.FormatString = value;
                    RaisePropertyChanged(() => MPEFormatString);
                }
            }

            /// <summary>
            /// Pairs a value with a format for saving. A value-specific format is used only when
            /// requested and when the value has more decimals than a tenth of the verification.
            /// Save requests this only for the tolerance.
            /// </summary>
            internal NumberDisplay GetReadingPoint(double value, bool customFormatString = false)
            {
                string toReturn = FormatString;
                int decimalPlacesToCompare = TestViewModel.UseSubstitutionMethod && !IsDecreasing
                    ? (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad) * 0.1).GetFullDecimalCount()
                    : (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad) * 0.1).GetFullDecimalCount();


                if (customFormatString && value.GetFullDecimalCount() > decimalPlacesToCompare)
                    toReturn = value.GetFullFormatString();

                return new NumberDisplay
                {
                    Format = toReturn,
                    ActualValue = value
                };
            }

            /// <summary>
            /// Backs IsDecreasingEnabled. It is not the same as IsDecreasing: it holds whether a
            /// decreasing row is unlocked.
            /// </summary>
            bool _isDecreasing;
            /// <summary>
            /// Also false whenever editing is disabled, even for an unlocked row. UpdateTolerance
            /// then gives such a row the quarter-verification tolerance.
            /// </summary>
            public bool IsDecreasingEnabled
            {
                get { return _isDecreasing && IsEditingEnabled; }
                set
                {
                    _isDecreasing = value;
                    RaisePropertyChanged(() => IsDecreasingEnabled);
                }
            }

            /// <summary>
            /// The popup applies only to ActualLoad rows.
            /// </summary>
            public override bool DisplayToleranceDeviationPopup
            {
                get
                {
                    return SelectedSubstitutionType != null && SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.ActualLoad;
                }
            }

            /// <summary>
            /// The load type chosen while the substitution method was on.
            /// SubstitutionMethodUpdated(true) puts it back.
            /// </summary>
            public EnumListItem<SubstitutionLoadTypes> PreviousLoadType { get; set; }
            /// <summary>
            /// Besides storing the type, the setter refreshes every type-dependent display flag and
            /// revalidates DeltaL. For a rounded substitution row, it also copies the deviation of
            /// the previous increasing point.
            /// </summary>
            public override EnumListItem<SubstitutionLoadTypes> SelectedSubstitutionType
            {
                get
                {
                    return base.SelectedSubstitutionType;
                }
                set
                {
                    // A null selection is replaced by the type named last, or stays null if no
                    // name was stored or it is not in the parent's list.
                    if (value == null)
                    {
                        value = AssingSubstitutionLoadType();
                    }
                    else
                    {
                        this.substiutionTypeName = value.Value.ToString();
                    }

                    base.SelectedSubstitutionType = value;

                    // Recorded only while the method is on, so the forced ActualLoad reset that
                    // comes with switching it off does not overwrite the user's choice.
                    if (TestViewModel.UseSubstitutionMethod)
                    {

                        PreviousLoadType = value;
                    }


                    RaisePropertyChanged(() => SelectedSubstitutionType);
                    RaisePropertyChanged(() => IsLoadAppliedVisible);
                    RaisePropertyChanged(() => IsDeltaLVisible);
                    RaisePropertyChanged(() => IsToleranceVisible);
                    RaisePropertyChanged(() => IsSubstitutionLoadVisible);
                    RaisePropertyChanged(() => IsSubstitutionLoadEnabled);
                    RaisePropertyChanged(() => IsResultVisible);



                    ValidateProperty(() => DeltaL);
                    RaisePropertyChanged(() => DeltaL);

                    if (value != null && value.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution)
                    {
                        SUBPointDeviation = GetPrecedingPointError();
                        RaisePropertyChanged(() => Deviation);
                    }
                }
            }

            /// <summary>
            /// True for point 1 and for the last counted decreasing point. With 5 increasing and 3
            /// decreasing points, that is point 8, not the locked point 9.
            /// </summary>
            public bool IsFirstOrLastReading
            {
                get
                {
                    return (!IsDecreasing && TestPoint == 1) || (IsDecreasing && TestPoint == TestViewModel.IncreasingTestPoints + TestViewModel.DecreasingTestPoints);
                }
            }

            /// <summary>
            /// The last increasing point, unless the test has only one point. With 5 points it is
            /// point 5, and this row gets the 105% capacity.
            /// </summary>
            public bool IsMaxReading
            {
                get
                {
                    return !IsDecreasing && TestPoint != 1 && TestPoint == TestViewModel.IncreasingTestPoints;
                }
            }

            /// <summary>
            /// The substitution load is editable only on rounded substitution rows. It also needs a
            /// certificate that performs both passes, or one that performs only As Left while As
            /// Left, not As Found, is being run.
            /// </summary>
            public bool IsSubstitutionLoadEnabled
            {
                get
                {
                    return SelectedSubstitutionType != null && SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution && (CurrentCertificate.OptionsPerformed == UniqueOption.AsFoundAndAsLeft || (CurrentCertificate.OptionsPerformed == UniqueOption.AsLeftOnly && IsAsLeftPerforming && !IsAsFoundPerforming));
                }
            }

            public bool IsDecreasing { get; set; }

            /// <summary>
            /// The deviation depends on the load type. ActualLoad uses reading minus load. NoLoad
            /// and straight substitution use reading + verification/2 - DeltaL - load, so reading
            /// 1000, verification 20, DeltaL 4 and load 1000 give 6. Rounded substitution uses the
            /// stored deviation of the previous point. A missing DeltaL or type falls back to
            /// reading minus load.
            /// </summary>
            public override double Deviation
            {
                get
                {
                    if (SelectedSubstitutionType != null)
                    {
                        if (SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.ActualLoad)
                        {
                            return Reading - TestLoad;
                        }
                        if (SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.NoLoad)
                        {
                            if (DeltaL.HasValue)
                            {
                                return Reading + Verification / 2 - DeltaL.Value - TestLoad;
                            }
                        }
                        if (SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution)
                        {
                            return SUBPointDeviation;
                        }
                        if (SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.StraightSubstitution)
                        {
                            if (DeltaL.HasValue)
                            {
                                return Reading + Verification / 2 - DeltaL.Value - TestLoad;
                            }
                        }
                    }
                    return Reading - TestLoad;
                }
            }

            /// <summary>
            /// The result column shows only for rounded substitution rows or rows with no type.
            /// </summary>
            public bool IsResultVisible
            {
                get { return SelectedSubstitutionType == null || SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution; }
            }

            /// <summary>
            /// Looks the stored type name up in the parent's list. It returns null when no name was
            /// stored or the name is not in the list.
            /// </summary>
            private EnumListItem<SubstitutionLoadTypes> AssingSubstitutionLoadType()
            {


                SubstitutionLoadTypes loadType;
                EnumListItem<SubstitutionLoadTypes> toReturn = null;

                if (Enum.TryParse(substiutionTypeName, out loadType))
                {
                    toReturn = TestViewModel.SubstitutionLoadTypes.FirstOrDefault(y => y.Value == loadType);
                }
                return toReturn;
            }

            /// <summary>
            /// A locked decreasing row gets a quarter of its verification value, so 20 gives 5. An
            /// unlocked decreasing row gets the certificate tolerance at its load, using the
            /// verification of the largest increasing load's range. Increasing rows use the
            /// certificate tolerance at their load.
            /// </summary>
            public override void UpdateTolerance()
            {
                if (IsDecreasing && !IsDecreasingEnabled)
                {
                    Tolerance = Verification / 4;
                }
                else if (IsDecreasing)
                {
                    Tolerance = TestViewModel.CurrentCertificate.GetTolerance(TestLoad, (double)TestViewModel.MaxIncreasingTestLoadRange.Verification);
                }
                else
                {
                    Tolerance = TestViewModel.CurrentCertificate.GetTolerance(TestLoad);
                }

                if (IsDecreasing)
                {
                    RaisePropertyChanged(() => MPEFormatString);
                }

                // Revalidates both lists on the parent, since rules there depend on the
                // tolerances.
                TestViewModel.ValidateReadings();
            }

            /// <summary>
            /// Returns the deviation of the increasing row numbered one below this one, or 0 for
            /// point 1. As a side effect it also recomputes this row's substitution load.
            /// </summary>
            private double GetPrecedingPointError()
            {
                var toReturn = 0d;

                var precedingPoint = TestViewModel.IncreasingReadings.FirstOrDefault(x => x.TestPoint == TestPoint - 1);
                if (precedingPoint != null)
                {
                    toReturn = precedingPoint.Deviation;
                }

                UpdateSubstitutionLoad();


                return toReturn;
            }

            /// <summary>
            /// After this row's deviation is recomputed, a rounded substitution row directly after
            /// it gets that deviation and a new substitution load. The validator forbids two
            /// rounded rows in a row, so this chain stays one step long.
            /// </summary>
            protected override void RefreshDeviation()
            {
                base.RefreshDeviation();

                var nextPoint = TestViewModel.IncreasingReadings.FirstOrDefault(x => x.TestPoint == TestPoint + 1 && x.SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution);
                if (nextPoint != null)
                {
                    nextPoint.UpdateSUBReadingDeviation(Deviation);
                    nextPoint.UpdateSubstitutionLoad();
                }

            }

            /// <summary>
            /// Any reading change refreshes the deviation. A rounded substitution row also
            /// recomputes its own substitution load.
            /// </summary>
            protected override void ReadingUpdated()
            {
                RefreshDeviation();
                if (SelectedSubstitutionType != null && SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution)
                {
                    UpdateSubstitutionLoad();
                }
            }

            /// <summary>
            /// Reading plus half the current load's verification, minus the deviation. Reading
            /// 2000, verification 20 and deviation 6 give 2004.
            /// </summary>
            private void UpdateSubstitutionLoad()
            {
                SubstitutionLoad = Reading + CurrentLoadVerification / 2 - Deviation;
            }

            /// <summary>
            /// Called for rows that remain after a point count change. Capacity and tolerance are
            /// recomputed, because whether the row is the last point may have changed.
            /// </summary>
            internal void ReadingsUpdated()
            {
                AssignMaxCapacity();
                UpdateTolerance();
                RaisePropertyChanged(() => TestLoad);
                RaisePropertyChanged(() => IsMaxReading);
                RaisePropertyChanged(() => IsFirstOrLastReading);
            }

            public void Save(WeighingPerformanceTest test)
            {
                // Reads the flag the parent has just written. With substitution off, the row's own
                // substitution fields are cleared before the reading is built.
                if (!CurrentCertificate.WeighingPerformance.UseSubstitutionMethod)
                {
                    SubstitutionLoad = SubstitutionLoadRounded = DeltaL = null;
                }

                // Updates or adds the run point with this row's number. The As Found and As Left
                // halves of one point share that entry.
                var testPoint = test.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (testPoint == null)
                {
                    testPoint = new WeighingPerformanceTestPoint { TestPoint = TestPoint };
                    test.TestPoints.Add(testPoint);
                }

                // Rounded substitution rows are always stored as Pass. Only the tolerance may get
                // a format of its own.
                var readingPoint = new WeighingPerformanceReading
                {
                    MakeUpLoadDesc = MakeUpOfLoad,
                    TestLoad = GetReadingPoint(TestLoad),
                    Reading = GetReadingPoint(Reading),
                    Deviation = GetReadingPoint(Deviation),
                    Tolerance = GetReadingPoint(Tolerance, true),
                    Result = SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution ? IndicationResult.Pass : Result,
                    SubstitutionLoadType = SelectedSubstitutionType.Value.ToString(),
                    IsDecreasing = IsDecreasing
                };

                // DeltaL is stored only for NoLoad and straight substitution rows.
                if ( DeltaL.HasValue)
                {
                    if (SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.NoLoad
                     || SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.StraightSubstitution)
                    {
                        readingPoint.DeltaL = GetReadingPoint(DeltaL.Value);
                    }
                }


                // Both substitution load values are stored only for rounded substitution rows.
                if (SubstitutionLoad.HasValue && SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution)
                {
                    readingPoint.SubstitutionLoad = GetReadingPoint(SubstitutionLoad.Value);
                }

                if (SubstitutionLoadRounded.HasValue && SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution)
                {
                    readingPoint.SubstitutionLoadRounded = GetReadingPoint(SubstitutionLoadRounded.Value);
                }

                if (ManualResult.HasValue)
                {
                    readingPoint.ManualResult = ManualResult.Value;
                }

                // The reading goes into the half of the pass being run. A decreasing row is marked
                // as the first decreasing load when its number is one past the highest saved
                // increasing point, so with increasing points 1 to 5, point 6 is marked.
                if (TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound)
                {
                    testPoint.AsFound = readingPoint;
                    readingPoint.IsFirstDecreasingLoad = IsDecreasing && test.TestPoints.Where(y => y.AsFound != null && !y.AsFound.IsDecreasing).Max(x => x.TestPoint) + 1 == TestPoint;
                }
                else
                {
                    testPoint.AsLeft = readingPoint;
                    readingPoint.IsFirstDecreasingLoad = IsDecreasing && test.TestPoints.Where(y => y.AsLeft != null && !y.AsLeft.IsDecreasing ).Max(x => x.TestPoint) + 1 == TestPoint;
                }
            }

            /// <summary>
            /// Every new row starts as ActualLoad, which requires the parent's load type list to be
            /// filled already.
            /// </summary>
            void ResetSubstitutionMethod()
            {
                SelectedSubstitutionType = TestViewModel.SubstitutionLoadTypes.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.ActualLoad);
            }

            /// <summary>
            /// Switching off forces ActualLoad. Switching on brings back the type recorded while
            /// the method was last on, if there is one.
            /// </summary>
            internal void SubstitutionMethodUpdated(bool isUsingSubstitution)
            {
                if (!isUsingSubstitution)
                {
                    SelectedSubstitutionType = TestViewModel.SubstitutionLoadTypes.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.ActualLoad);
                }
                else
                {
                    if (PreviousLoadType != null)
                        SelectedSubstitutionType = TestViewModel.SubstitutionLoadTypes.FirstOrDefault(y => y.Value == PreviousLoadType.Value);
                }
            }
        }

        /// <summary>
        /// Rules for one reading row. Each failure reports the message key given with its rule.
        /// </summary>
        public class ReadingItemValidator : BaseValidator<ReadingItem>
        {
            public ReadingItemValidator()
            {
                // A rounded substitution row must not follow another rounded one. For example,
                // point 3 rounded after a rounded point 2 reports "SubstitutionLoadInARow". The
                // previous row is looked up among increasing rows by number.
                DefaultValidatorOptions.WithMessage(RuleFor(x => x.SelectedSubstitutionType).Must((vm, p) =>
                {
                    var previousPoint = vm.TestViewModel.IncreasingReadings.FirstOrDefault(x => x.TestPoint == vm.TestPoint - 1);
                    return
                    previousPoint == null || previousPoint.SelectedSubstitutionType.Value != PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution;
                }).When(y => y.SelectedSubstitutionType != null && y.SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.RoundedSubtitution), "SubstitutionLoadInARow");

                // A load must lie between 0 and the row's capacity, allowing for near-equality.
                // The last increasing point's capacity is already raised by 5%.
                DefaultValidatorOptions.WithMessage(RuleFor(x => x.TestLoad).Must((vm, x) =>
                {
                    return vm.TestLoad.GreaterThanOrAlmostEqual(0) && vm.TestLoad.LessThanOrAlmostEqual(vm.MaxCapacity);
                }), "ValueMustBeInReadabilityOfDevice");


                // The same range check for the last increasing point, reported under its own
                // message key.
                DefaultValidatorOptions.WithMessage(RuleFor(x => x.TestLoad).Must((vm, x) =>
                {
                    return vm.TestLoad.GreaterThanOrAlmostEqual(0) && vm.TestLoad.LessThanOrAlmostEqual(vm.MaxCapacity);
                }).When(y => !y.IsDecreasing && y.IsMaxReading), "LastPointLoadApplied");

                // The makeup description of a row may hold at most 40 characters.
                DefaultValidatorOptions.WithMessage(RuleFor(x => x.MakeUpOfLoad).Length(0, 40), "MakeupLoadLength");

                // With the substitution method on and DeltaL shown, DeltaL must lie between 0 and
                // the row's verification value.
                DefaultValidatorOptions.WithMessage(RuleFor(x => x.DeltaL).Must((vm, t) => t >= 0 && t <= vm.Verification).When(y => y.TestViewModel.UseSubstitutionMethod && y.IsDeltaLVisible), "DeltaLRange");

            }
        }



    }
}
