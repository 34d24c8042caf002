/*
 * Runs an error-of-indication test as two observable lists of reading items, one for the
 * increasing series and one for the decreasing series, each sized from a point count. Each count
 * setter calls UpdateReadings, which trims or extends the lists and renumbers the decreasing
 * points so they continue after the increasing ones. The constructor seeds each item's load and
 * tolerance from the certificate's specification or from stored test points, and Restore reloads
 * stored values. Save writes the counts and then each item's point into the certificate, under
 * as-found or as-left. The validator at the end checks both counts against the certificate's
 * limits.
 */
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Device;
using PRIRONOR.Certificates.VSC.Models.ErrorOfIndication;
using NorreRo.Core.ViewModels;
using ISFS.WPF.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NorreRo.Vsc.ViewModels.Tests
{
    public class ErrorOfIndicationTestViewModel : VsBaseTestViewModel
    {
        #region Fields (2)

        /// <summary>
        /// The backing fields are written directly in the constructor, so UpdateReadings runs once
        /// there instead of once per setter.
        /// </summary>
        private int _increasingTestPoints;
        private int _decreasingTestPoints;

        #endregion Fields

        #region Properties (2)

        /// <summary>
        /// The certificate supplies both bounds, which UpdateReadings and the validator use to
        /// accept or ignore a count.
        /// </summary>
        public int MinTestPoints => CurrentCertificate.MinErrorOfIndicationTestPoints;

        public int MaxTestPoints => CurrentCertificate.MaxErrorOfIndicationTestPoints;

        #endregion Properties

        #region Constructors (1)

        public ErrorOfIndicationTestViewModel(
            BaseTestRunViewModel<IVsCertificate> baseViewModel,
            int position,
            int increasingTestPoints,
            bool performDecreasingTest,
            int decreasingTestPoints
            )
            : base(baseViewModel, position)
        {
            IncreasingReadings = new ObservableCollection<ReadingItem>();
            DecreasingReadings = new ObservableCollection<ReadingItem>();
            
            _increasingTestPoints = increasingTestPoints;

            _decreasingTestPoints = decreasingTestPoints;

            // This must be set before UpdateReadings, because that method reads it to decide
            // whether to range-check the decreasing count.
            PerformDecreasingTest = performDecreasingTest;

            UpdateReadings();

            // Specification values win unless the stored option is AsLeft. Items are matched by
            // TestPoint number, and tolerance is copied only for a customer specification. The
            // return skips the stored-point seeding below.
            if (BaseViewModel.StoredOption != Options.AsLeft && baseViewModel.CurrentCertificate.Specification.ShouldUse)
            {
                IncreasingReadings.ToList().ForEach(x =>
                {
                    var bySpec = baseViewModel.CurrentCertificate.Specification.ErrorOfIndicationPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);

                    if (bySpec != null)
                    {
                        x.TestLoad = bySpec.TestLoad;

                        if (IsCustomerSpecification)
                        {
                            x.Tolerance = bySpec.Tolerance;
                        }
                    }
                });

                DecreasingReadings.ToList().ForEach(x =>
                {
                    var bySpec = baseViewModel
                                    .CurrentCertificate
                                    .Specification
                                    .ErrorOfIndicationPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);

                    if (bySpec != null)
                    {
                        x.TestLoad = bySpec.TestLoad;

                        if (IsCustomerSpecification)
                        {
                            x.Tolerance = bySpec.Tolerance;
                        }
                    }
                });

                return;
            }

            // Items are seeded from points saved on the certificate. Decreasing items match by
            // their continued numbers, so with 5 increasing points the decreasing items look for
            // points 6, 7 and so on. Tolerance is copied only when an as-found reading exists.
            IncreasingReadings.ToList().ForEach(x =>
            {
                var bySpec = baseViewModel
                                .CurrentCertificate
                                .ErrorOfIndication
                                .Test
                                .TestPoints
                                .FirstOrDefault(y => y.TestPoint == x.TestPoint);

                if (bySpec != null)
                {
                    x.TestLoad = bySpec.TestLoad;

                    if (bySpec.AsFound != null)
                    {
                        x.Tolerance = bySpec.AsFound.Tolerance;
                    }
                }
            });

            DecreasingReadings.ToList().ForEach(x =>
            {
                var bySpec = baseViewModel
                                .CurrentCertificate
                                .ErrorOfIndication
                                .Test
                                .TestPoints
                                .FirstOrDefault(y => y.TestPoint == x.TestPoint);

                if (bySpec != null)
                {
                    x.TestLoad = bySpec.TestLoad;

                    if (bySpec.AsFound != null)
                    {
                        x.Tolerance = bySpec.AsFound.Tolerance;
                    }
                }
            });
        }

        private void UpdateReadings()
        {
            // Each while loop ends in return, so it acts as an if. An out-of-range count leaves
            // both lists unchanged, and the validator reports the bad value instead.
            while (IncreasingTestPoints > MaxTestPoints || IncreasingTestPoints < MinTestPoints)
            {
                return;
            }

            // Trimming removes from the end. For example, with 7 items and a count of 5, index 5
            // is removed twice, leaving points 1 to 5.
            while (IncreasingReadings.Count > IncreasingTestPoints)
            {
                IncreasingReadings.RemoveAt(IncreasingTestPoints);
            }

            // The kept items re-announce their first, last and max flags, because the max point
            // moves when the count changes.
            foreach (var t in IncreasingReadings)
            {
                t.ReadingsUpdated();
            }

            // New items continue the 1-based numbering, so the increasing points stay contiguous.
            while (IncreasingTestPoints > IncreasingReadings.Count)
            {
                var tp = IncreasingReadings.Count + 1;
                IncreasingReadings.Add(new ReadingItem(this) {TestPoint = tp});
            }

            // The decreasing count is range-checked only when the decreasing test is on. If it
            // fails, the method returns after the increasing list has been updated and without
            // calling ResetFocus.
            while (PerformDecreasingTest && (DecreasingTestPoints > MaxTestPoints || DecreasingTestPoints < MinTestPoints))
            {
                return;
            }

            while (DecreasingReadings.Count > DecreasingTestPoints)
            {
                DecreasingReadings.RemoveAt(DecreasingTestPoints);
            }

            // Existing decreasing items are renumbered after the increasing ones. With 5
            // increasing and 3 decreasing points they become 6, 7 and 8, and if the increasing
            // count drops to 4 they become 5, 6 and 7.
            for (var t = 0; t < DecreasingReadings.Count; t++)
            {
                DecreasingReadings[t].TestPoint = IncreasingTestPoints + t + 1;
                DecreasingReadings[t].ReadingsUpdated();
            }
            while (DecreasingTestPoints > DecreasingReadings.Count)
            {
                var tp = DecreasingReadings.Count + 1;
                // Only new items get IsDecreasing set here. Items kept from earlier already carry
                // the flag.
                DecreasingReadings.Add(new ReadingItem(this) {TestPoint = tp + IncreasingTestPoints, IsDecreasing = true});
            }

            // This is reached only when both counts pass their checks.
            ResetFocus();
        }

        #endregion Constructors

        #region Properties (6)

        /// <summary>
        /// Decreasing readings count as children only while the decreasing test is on. When it is
        /// off, they do not affect validity.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                var listChildren = new List<BaseValidatingViewModel>();
                listChildren.AddRange(IncreasingReadings.ToList());
                if (PerformDecreasingTest)
                {
                    listChildren.AddRange(DecreasingReadings.ToList());
                }

                return listChildren;
            }
        }

        /// <summary> The test is valid only when its points are (a point's own rules, such as its load within the capacity). </summary>
        public override bool IsValid => base.IsValid && Children.All(x => x.IsValid);

        /// <summary>
        ///     Gets or sets the increasing readings.
        /// </summary>
        public ObservableCollection<ReadingItem> IncreasingReadings { get; set; }

        /// <summary>
        ///     Gets or sets the increasing test points.
        /// </summary>
        public int IncreasingTestPoints
        {
            get { return _increasingTestPoints; }
            set
            {
                // The value is stored and announced even when it is out of range. UpdateReadings
                // then leaves the lists as they were.
                _increasingTestPoints = value;
                RaisePropertyChanged(() => IncreasingTestPoints);
                UpdateReadings();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [perform decreasing test].
        /// </summary>
        public bool PerformDecreasingTest { get; set; }

        /// <summary>
        ///     Gets or sets the decreasing readings.
        /// </summary>
        public ObservableCollection<ReadingItem> DecreasingReadings { get; set; }

        /// <summary>
        ///     Gets or sets the decreasing test points.
        /// </summary>
        public int DecreasingTestPoints
        {
            get { return _decreasingTestPoints; }
            set
            {
                // Changing this count renumbers the decreasing items and adds or removes them from
                // the end.
                _decreasingTestPoints = value;
                RaisePropertyChanged(() => DecreasingTestPoints);
                UpdateReadings();
            }
        }

        #endregion Properties

        #region Methods (2)

        // Public Methods (2) 

        public override void Save()
        {
            // The counts are stored on the certificate before the points, so a later load can
            // rebuild lists of the same size.
            this.CurrentCertificate.ErrorOfIndication.IncreasingTestPoints = this.IncreasingTestPoints;
            this.CurrentCertificate.ErrorOfIndication.PerformDecreasing = this.PerformDecreasingTest;
            this.CurrentCertificate.ErrorOfIndication.DecreasingTestPoints = this.DecreasingTestPoints;

            // Stored points that no reading holds any more (after a count was lowered) are dropped.
            this.CurrentCertificate.ErrorOfIndication.Test.TestPoints.RemoveAll(p => !this.IncreasingReadings.Concat(this.DecreasingReadings).Any(x => x.TestPoint == p.TestPoint));
            // Each item finds its stored point by number or creates one. Both lists are saved
            // whether or not the decreasing test is on.
            this.IncreasingReadings.ToList().ForEach(x => x.Save(this.CurrentCertificate.ErrorOfIndication.Test));
            this.DecreasingReadings.ToList().ForEach(x => x.Save(this.CurrentCertificate.ErrorOfIndication.Test));
        }

        public override void Restore()
        {
            // The base state is restored first. Each item then reloads its load and, from the
            // as-found reading only, its reading and tolerance. Points without an as-found reading
            // get back only their load.
            base.Restore();
            this.IncreasingReadings.ToList().ForEach(x =>
            {
                var bySpec = this.CurrentCertificate.ErrorOfIndication
                    .Test.TestPoints
                    .FirstOrDefault(y => y.TestPoint == x.TestPoint);

                if (bySpec != null)
                {
                    x.TestLoad = bySpec.TestLoad;

                    if (bySpec.AsFound != null)
                    {
                        x.Reading = bySpec.AsFound.Reading;
                        x.Tolerance = bySpec.AsFound.Tolerance;
                    }
                }
            });

            this.DecreasingReadings.ToList().ForEach(x =>
            {
                var bySpec = this.CurrentCertificate.ErrorOfIndication
                    .Test.TestPoints
                    .FirstOrDefault(y => y.TestPoint == x.TestPoint);

                if (bySpec != null)
                {
                    x.TestLoad = bySpec.TestLoad;

                    if (bySpec.AsFound != null)
                    {
                        x.Reading = bySpec.AsFound.Reading;
                        x.Tolerance = bySpec.AsFound.Tolerance;
                    }
                }
            });
        }

        #endregion Methods

        /// <summary>
        /// Class ReadingItem.
        /// </summary>
        public class ReadingItem : VsWeighingReadingViewModel<ErrorOfIndicationTestViewModel>
        {
            #region Constructors (1)

            public ReadingItem(ErrorOfIndicationTestViewModel testViewModel) : base(testViewModel)
            {
            }

            #endregion Constructors

            #region Properties (3)

            /// <summary>
            /// This marks the first increasing point and the last decreasing point. With 5
            /// increasing and 3 decreasing points, these are points 1 and 8.
            /// </summary>
            public bool IsFirstOrLastReading =>
                (!IsDecreasing && TestPoint == 1) ||
                (IsDecreasing && TestPoint == TestViewModel.IncreasingTestPoints + TestViewModel.DecreasingTestPoints);

            /// <summary>
            /// This marks the last increasing point. Point 1 is excluded, so a one-point series has
            /// no max reading, only a first one.
            /// </summary>
            public bool IsMaxReading =>
                !IsDecreasing && TestPoint != 1 &&
                TestPoint == TestViewModel.IncreasingTestPoints;

            public bool IsDecreasing { get; set; }

            #endregion Properties

            #region Methods (1)

            // Internal Methods (1) 


            internal NumberDisplay GetReadingPoint(double value, bool customFormatString = false)
            {
                // The item's own format is used by default. When customFormatString is set and the
                // value has more decimals than the verification interval at this load, the value's
                // full format is used so the extra digits still show. Only the tolerance passes
                // true.
                var formatString = FormatString;
                var verificationDecimals = TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad).GetFullDecimalCount();

                if (customFormatString && value.GetFullDecimalCount() > verificationDecimals)
                {
                    formatString = value.GetFullFormatString();
                }

                return new NumberDisplay()
                {
                    Format = formatString,
                    ActualValue = value
                };
            }

            #endregion Methods

            /// <summary>
            /// This hides the base member, so calls made through a ReadingItem reference, as in
            /// UpdateReadings, run this version. It raises change notifications only for the two
            /// position flags.
            /// </summary>
            internal new void ReadingsUpdated()
            {
                RaisePropertyChanged(() => IsMaxReading);
                RaisePropertyChanged(() => IsFirstOrLastReading);
            }


            public void Save(ErrorOfIndicationTest test)
            {
                // The point is looked up by number and created if missing, so repeated saves
                // update one entry instead of adding duplicates.
                var point = test.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (point == null)
                {
                    point = new ErrorOfIndicationTestPoint()
                    {
                        TestPoint = TestPoint
                    };

                    test.TestPoints.Add(point);
                }

                // A renumbered point may land on a number the other series stored, so the falling
                // flag is written on every save.
                point.IsDecreasing = IsDecreasing;

                // The load is stored with the item's default format.
                point.TestLoad = GetReadingPoint(TestLoad);
                var reading = new ErrorOfIndicationReading()
                {
                    Reading = GetReadingPoint(Reading),
                    Deviation = GetReadingPoint(Deviation),
                    Tolerance = GetReadingPoint(Tolerance, true),
                    Result = Result
                };

                // The reading goes to as-found only when the certificate's current option is
                // AsFound, and to as-left otherwise. The other slot on the point is left as it
                // was.
                if (TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound)
                {
                    point.AsFound = reading;
                }
                else
                {
                    point.AsLeft = reading;
                }
            }
        }
    }

    /// <summary>
    /// The count limits come from the certificate's minimum and maximum rather than from fixed
    /// numbers. The decreasing count is checked only while the decreasing test is on.
    /// </summary>
    public class ErrorOfIndicationTestViewModelValidator : VscTestValidator<ErrorOfIndicationTestViewModel>
    {
        public ErrorOfIndicationTestViewModelValidator()
        {
            DefaultValidatorOptions.WithMessage<ErrorOfIndicationTestViewModel, bool>(this.RuleFor(x => x.IsFocusValid).Equal(true), "AllFieldsRequireVerification");
            DefaultValidatorOptions.WithMessage<ErrorOfIndicationTestViewModel, int>(this.RuleFor(x => x.IncreasingTestPoints).Must((vm, value) => value >= vm.MinTestPoints && value <= vm.MaxTestPoints), "IncreasingTestPointsBetween1And20");
            DefaultValidatorOptions.WithMessage<ErrorOfIndicationTestViewModel, int>(this.RuleFor(x => x.DecreasingTestPoints).Must((vm, value) => value >= vm.MinTestPoints && value <= vm.MaxTestPoints).When(x => x.PerformDecreasingTest), "DecreasingTestPointsBetween1And20");
        }
    }
}
