using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using FluentValidation;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Repeatability;
using PRIRONOR.Certificates.VSC.Models.StrainLoad;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.VSC.Models.Device;
using NotifyPropertyBase = ISFS.WPF.Core.DataModels.NotifyPropertyBase;

namespace NorreRo.Vsc.ViewModels.Tests
{
    #region Settings View Models

    /// <summary>
    /// This class implements rules around both the Base Test ViewModel and the
    /// custom rules setup for the EOI. 
    /// 
    /// Rules include all Base Test rules, with the addition of:
    /// - Check Load - Overloaded if greater than the max capacity.
    /// </summary>
    public class ErrorOfIndicationTestViewModelReadingItemValidator : VscReadingValidator<ErrorOfIndicationTestViewModel.ReadingItem, ErrorOfIndicationTestViewModel>
    {  
        public ErrorOfIndicationTestViewModelReadingItemValidator()
        {
            // Test loads must lie from zero up to the device's maximum capacity, each bound
            // checked with floating point tolerance.
            DefaultValidatorOptions.WithMessage<ErrorOfIndicationTestViewModel.ReadingItem, double>(
                RuleFor(x => x.TestLoad).Must( (vm, x) =>
                    vm.TestLoad.GreaterThanOrAlmostEqual(0.0) &&  
                    vm.TestLoad.LessThanOrAlmostEqual(vm.CurrentCertificate.Device.GetMaxCapacity()) 
                ), "ValueMustBeInReadabilityOfDevice");
        }   
    }
    #endregion

    #region Repeatability Test VM

    /// <summary>
    /// The Repeatability Test class.
    /// </summary>
    public class RepeatabilityTestViewModel : VsTestLoadBaseTestViewModel
    {
        #region Fields

        /// <summary>
        /// The _test points.
        /// </summary>
        private int _testPoints;

        /// <summary>
        /// The _tolerance.
        /// </summary>
        private double _tolerance;

        /// <summary>
        /// The _test load.
        /// </summary>
        private double _testLoad;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the min test points.
        /// </summary>
        public int MinTestPoints
        {
            get { return CurrentCertificate.MinRepeatabilityTestPoints; }
        }

        /// <summary>
        /// Gets the max test points.
        /// </summary>
        public int MaxTestPoints
        {
            get { return CurrentCertificate.MaxRepeatabilityTestPoints; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The class constructor.
        /// </summary>
        /// <param name="baseViewModel">The base view model.</param>
        /// <param name="position">The position.</param>
        /// <param name="testPoints">The test points.</param>
        public RepeatabilityTestViewModel(
            BaseTestRunViewModel<PRIRONOR.Certificates.VSC.Models.IVsCertificate> baseViewModel, 
            int position,
            int testPoints)
            : base(baseViewModel, position)
        {
            Readings = new ObservableCollection<ReadingItem>();
            var specData = baseViewModel.CurrentCertificate.Specification;
            
            // With a customer specification the tolerance comes from the specification or is 0.0;
            // otherwise the TestLoad setter below derives it from the certificate.
            if (IsCustomerSpecification)
            {
                //If we have a Customer defined Tolerance, we use it, otherwise we default to 0
                Tolerance = specData.ShouldUse && specData.RepeatabilityTolerance.HasValue 
                    ? specData.RepeatabilityTolerance.Value
                    : 0.0;
            }

            // With a strain-load section the repeatability load is the largest weights-applied
            // value of the strain-load points, ignoring any specified repeatability load;
            // otherwise the specified load is used, or 0.0. Max throws if the strain-load test has
            // no points.
            TestLoad = baseViewModel.CurrentCertificate.StrainLoad == null
                ? (specData.ShouldUse && specData.RepeatabilityTestLoad.HasValue ? 
                    specData.RepeatabilityTestLoad.Value : 0.0) 
                : baseViewModel.CurrentCertificate.StrainLoad.Test.TestPoints.Max(x => x.WeightsApplied.ActualValue);

            // Assigned to the field directly, so readings are built once by the explicit call
            // below rather than by the setter.
            _testPoints = testPoints;
            UpdateReadings();          
        }

        #endregion

        #region Readings

        /// <summary>
        /// Updates the Readings based on the number of Test Points
        /// </summary>
        protected sealed override void UpdateReadings()
        {
            // Out-of-range counts leave the readings untouched; the validator reports the range to
            // the user instead.
            if (TestPoints > MaxTestPoints || TestPoints < 1) return;

            //Remove more than TestPoints
            while (Readings.Count > TestPoints)
            {
                // Removing at index TestPoints drops trailing readings one at a time, keeping the
                // lowest test point numbers. For example, 8 readings and TestPoints 5 removes
                // indexes 5, 6 and 7.
                Readings.RemoveAt(TestPoints);
            }

            //First check if any existing record needs to change
            foreach (var readingItem in Readings)
            {
                // Existing readings are updated only on a real change, so the readings' own change
                // handlers do not run for no reason.
                if (!readingItem.Tolerance.AlmostEqual(Tolerance))
                {
                    readingItem.Tolerance = Tolerance;
                }

                if (!readingItem.TestLoad.AlmostEqual(TestLoad))
                {
                    readingItem.TestLoad = TestLoad;
                }
            }

            //Add any missing
            while (TestPoints > Readings.Count)
            {
                // Test points are numbered from 1, matching the position in the list, which Save
                // uses to find the stored point.
                var testPoint = Readings.Count + 1;
                Readings.Add(
                    new ReadingItem(this)
                    {
                        TestPoint = testPoint
                    });
            }

            ResetFocus();
        }

        #endregion

        #region Properties - NotifyAndValidate

        /// <summary>
        /// Gets or sets the readings.
        /// </summary>
        public ObservableCollection<ReadingItem> Readings { get; set; }

        /// <summary>
        /// The test points.
        /// </summary>
        public int TestPoints
        {
            get { return _testPoints; }
            set
            {
                _testPoints = value;
                RaisePropertyChanged(() => TestPoints);
                UpdateReadings();
            }
        }

        /// <summary>
        /// The tolerance.
        /// </summary>
        public override double Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                UpdateReadings();
                RaisePropertyChanged(() => Tolerance);
            }
        }

        /// <summary>
        /// The test load.
        /// </summary>
        public override double TestLoad
        {
            get { return _testLoad; }
            set
            {
                _testLoad = value;
                RaisePropertyChanged(() => TestLoad);
                // Readability is taken at this load, and Save uses it to format the maximum error.
                Readability = CurrentCertificate.Device.GetReadability(_testLoad);

                if (!IsCustomerSpecification)
                {
                    // Setting Tolerance here already calls UpdateReadings, so with a device
                    // tolerance the readings update twice per load change.
                    Tolerance = CurrentCertificate.GetTolerence(_testLoad, default(CurrentTest)); 
                }

                UpdateReadings();
            }
        }

        /// <summary>
        /// The save.
        /// </summary>
        public override void Save()
        {
            CurrentCertificate.Repeatability.TestPoints = TestPoints;
            var repeatTest = CurrentCertificate.Repeatability.Test;
            repeatTest.TestLoad = TestLoad;
            repeatTest.Tolerance = Tolerance;
            // The maximum error is the spread between the highest and lowest reading. For example,
            // readings 10.02, 9.98 and 10.01 give 0.04. Max and Min throw if there are no
            // readings.
            repeatTest.MaximumError = new NumberDisplay()
            {
                Format = Readability.GetFormatString(),
                ActualValue = Readings.Max(x => x.Reading) - Readings.Min(x => x.Reading)
            };
            // Each reading updates or adds its stored point by test point number; stored points
            // beyond the current count are not removed here.
            Readings.ToList().ForEach(x => x.Save(repeatTest));
        }

        /// <summary>
        /// Reloads the load, tolerance and readings Save stored, readings matched by test point number.
        /// </summary>
        public override void Restore()
        {
            base.Restore();
            var repeatTest = CurrentCertificate.Repeatability.Test;
            if (repeatTest.TestLoad == null)
            {
                return;
            }

            TestLoad = repeatTest.TestLoad;
            Tolerance = repeatTest.Tolerance;
            foreach (var x in Readings)
            {
                var point = repeatTest.TestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                if (point != null)
                {
                    x.Reading = point.Reading;
                }
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// The children.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get { return Readings.ToList().OfType<BaseValidatingViewModel>().ToList(); }
        }

        #endregion

        /// <summary>
        /// The reading item.
        /// </summary>
        public class ReadingItem : VsWeighingReadingViewModel<RepeatabilityTestViewModel>
        {
            /// <summary>
            /// The update tolerance.
            /// </summary>
            protected override void UpdateTolerance()
            {
                // Customer-specified tolerances are never overwritten by the certificate's
                // computed tolerance.
                if (!TestViewModel.IsCustomerSpecification)
                {
                    Tolerance = TestViewModel.CurrentCertificate.GetTolerence(TestLoad, default(CurrentTest));
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ReadingItem"/> class.
            /// </summary>
            /// <param name="testViewModel">The test view model.</param>
            public ReadingItem(RepeatabilityTestViewModel testViewModel)
                : base(testViewModel)
            {
                // With a customer specification the tolerance is copied from the parent; otherwise
                // UpdateTolerance derives it from the test load.
                if (testViewModel.IsCustomerSpecification)
                {
                    Tolerance = testViewModel.Tolerance;
                }

                TestLoad = testViewModel.TestLoad;
            }

            /// <summary>
            /// Saves this instance.
            /// </summary>
            public void Save(RepeatabilityTest repeatabilityTest)
            {
                // Matching by test point number lets a saved certificate be updated in place
                // rather than getting duplicate points.
                var point = repeatabilityTest.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (point == null)
                {
                    point = new RepeatabilityTestPoint()
                    {
                        TestPoint = TestPoint
                    };
                    repeatabilityTest.TestPoints.Add(point);
                }

                point.Reading = GetReadingPoint(Reading);
                point.Deviation = GetReadingPoint(Deviation);
                point.Tolerance = GetReadingPoint(Tolerance);
                point.Result = Result;
            }
        }
    }
    #endregion

    #region Repeatablility Validation VMs

    /// <summary>
    /// The Repeatability Test View Model validator.
    /// </summary>
    public class RepeatabilityTestViewModelValidator : VscTestValidator<RepeatabilityTestViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatabilityTestViewModelValidator"/> class.
        /// </summary>
        public RepeatabilityTestViewModelValidator()
        {
            DefaultValidatorOptions.WithMessage<RepeatabilityTestViewModel, bool>(
                RuleFor(x => x.IsFocusValid).Equal(true), "AllFieldsRequireVerification");
            
            // The allowed count comes from the certificate and is checked for each view model.
            DefaultValidatorOptions.WithMessage<RepeatabilityTestViewModel, int>(
                RuleFor(x => x.TestPoints).Must((vm, value)
                    => (value >= vm.MinTestPoints) && (value <= vm.MaxTestPoints)),
                "TestPointsBetween3And10");

            // Both limits use almost-equal comparison, so a load just over capacity by rounding
            // error still passes.
            DefaultValidatorOptions.WithMessage<RepeatabilityTestViewModel, double>(
                RuleFor(x => x.TestLoad).Must((vm, x) => vm.TestLoad.GreaterThanOrAlmostEqual(0.0) && 
                    vm.TestLoad.LessThanOrAlmostEqual(vm.MaxCapacity)),
                "TestLoadBetweenZeroAndCapacity");
        }
    }

    /// <summary>
    /// The Repeatability Reading Item validator.
    /// </summary>
    public class RepeatabilityTestViewModelReadingItemValidator : VscReadingValidator<RepeatabilityTestViewModel.ReadingItem, RepeatabilityTestViewModel>
    { 
        public RepeatabilityTestViewModelReadingItemValidator()
        {
            
        }
    }
    #endregion

    #region Strain Load ViewModels

    public class StrainLoadTestViewModel : VsBaseTestViewModel
    {
        #region Fields

        /// <summary>
        /// The _test points.
        /// </summary>
        private int _testPoints;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the min test points.
        /// </summary>
        public int MinTestPoints
        {
            get { return CurrentCertificate.MinStrainLoadTestPoints; }
        }

        /// <summary>
        /// Gets the max test points.
        /// </summary>
        public int MaxTestPoints
        {
            get { return CurrentCertificate.MaxStrainLoadTestPoints; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StrainLoadTestViewModel"/> class.
        /// </summary>
        /// <param name="baseViewModel">The base view model.</param>
        /// <param name="position">The position.</param>
        /// <param name="numberOfTestPoints">The test points.</param>
        public StrainLoadTestViewModel(
            BaseTestRunViewModel<PRIRONOR.Certificates.VSC.Models.IVsCertificate> baseViewModel, 
            int position,
            int numberOfTestPoints)
            : base(baseViewModel, position)
        {
            // Readings must exist before UpdateReadings runs, and the specification data below is
            // applied only to readings that already exist.
            Readings = new ObservableCollection<ReadingItem>();
            _testPoints = numberOfTestPoints;
            UpdateReadings();

            //If User supplied strain load test points, then utilize them to populate the view model.
            if (baseViewModel.CurrentCertificate.Specification.ShouldUse)
            {
                Readings.ToList().ForEach(x =>
                {
                    var specificationData = baseViewModel.CurrentCertificate
                        .Specification.StrainLoadTestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);

                    if (specificationData != null)
                    {
                        // Setting WeightsApplied also sets the combined TestLoad.
                        x.WeightsApplied = specificationData.TestLoad;

                        if (IsCustomerSpecification)
                        {
                            x.Tolerance = specificationData.Tolerance;
                        }
                    }
                });
            }
        }

        #endregion

        #region Readings

        /// <summary>
        /// The update readings.
        /// </summary>
        private void UpdateReadings()
        {
            // This upper limit is fixed at 10 rather than taken from MaxTestPoints, so a
            // certificate limit above 10 still builds at most 10 readings.
            if (TestPoints > 10 || TestPoints < 1)
            {
                return;
            }

            //Remove greater than the test points
            while (Readings.Count > TestPoints)
            {
                Readings.RemoveAt(TestPoints);
            }

            while (TestPoints > Readings.Count)
            {
                var testPoint = Readings.Count + 1;
                Readings.Add(GetReadingItem(testPoint));
            }

            ResetFocus();
        }

        /// <summary>
        /// The get reading item.
        /// </summary>
        /// <param name="testPoint">The test point.</param>
        /// <returns>The <see cref="ReadingItem"/>.</returns>
        private ReadingItem GetReadingItem(int testPoint)
        {
            var rtrn = new ReadingItem(this)
            {
                TestPoint = testPoint
            };
            // Every new reading is attached to this parent before it is added to the list.
            rtrn.AttachToParent();
            return rtrn;
        }

        #endregion

        #region Properties - NotifyAndValidate

        /// <summary>
        /// Gets or sets the readings.
        /// </summary>
        public ObservableCollection<ReadingItem> Readings { get; set; }

        /// <summary>
        /// The test points.
        /// </summary>
        public int TestPoints
        {
            get { return _testPoints; }
            set
            {
                _testPoints = value;
                RaisePropertyChanged(() => TestPoints);
                UpdateReadings();
            }
        }

        /// <summary>
        /// The save.
        /// </summary>
        public override void Save()
        {
            CurrentCertificate.StrainLoad.TestPoints = TestPoints;
            var strainLoadTest = CurrentCertificate.StrainLoad.Test;
            Readings.ToList().ForEach(x => x.Save(strainLoadTest));
        }

        /// <summary>
        /// Reloads each point's loads, reading and tolerance that Save stored, matched by test point number.
        /// </summary>
        public override void Restore()
        {
            base.Restore();
            foreach (var x in Readings)
            {
                var point = CurrentCertificate.StrainLoad.Test.TestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                if (point != null)
                {
                    x.WeightsApplied = point.WeightsApplied;
                    x.ReferenceTestLoad = point.ReferenceLoad;
                    x.Reading = point.Reading;
                    x.Tolerance = point.Tolerance;
                }
            }
        }

        /// <summary>
        /// The reference test load updated.
        /// </summary>
        /// <param name="load">The load.</param>
        private void ReferenceTestLoadUpdated(double load)
        {
            // A zero reference load is never propagated, so clearing one point does not clear the
            // others.
            if (load.AlmostEqual(0.0)) return;

            // Only points still at zero are filled; points that already have their own reference
            // load keep it.
            foreach (var x in Readings.Where(readingItem => readingItem.ReferenceTestLoad.AlmostEqual(0.0)))
            {
                x.ReferenceTestLoad = load;
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// The children.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get { return Readings.ToList().OfType<BaseValidatingViewModel>().ToList(); }
        }

        #endregion

        public class ReadingItem : VsWeighingReadingViewModel<StrainLoadTestViewModel>
        {
            #region Fields

            /// <summary>
            /// The _reference test load.
            /// </summary>
            private double _referenceTestLoad;

            /// <summary>
            /// The _weights applied.
            /// </summary>
            private double _weightsApplied;

            #endregion

            #region Properties

            /// <summary>
            /// Gets the twenty d over max capacity.
            /// </summary>
            public double TwentyDOverMaxCapacity
            {
                // This is maximum capacity plus 20 readability steps. For example, 150 capacity
                // and 0.05 readability give 151.
                get
                {
                    return this.CurrentCertificate.Device.GetMaxCapacity() +
                           this.CurrentCertificate.Device.GetReadability(RangeOption.None) * 20;
                }
            }

            /// <summary>
            /// Gets the total load applied.
            /// </summary>
            public double TotalLoadApplied
            {
                get { return WeightsApplied + ReferenceTestLoad; }
            }

            #endregion

            /// <summary>
            /// The update tolerance.
            /// </summary>
            protected override void UpdateTolerance()
            {
                if (!TestViewModel.IsCustomerSpecification)
                {
                    // The tolerance depends only on the applied weights, not on the combined load
                    // including the reference load.
                    Tolerance = TestViewModel.CurrentCertificate.GetTolerence(WeightsApplied);
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ReadingItem"/> class.
            /// </summary>
            /// <param name="testViewModel">The test view model.</param>
            public ReadingItem(StrainLoadTestViewModel testViewModel)
                : base(testViewModel)
            {
                
            }

            /// <summary>
            /// The save.
            /// </summary>
            /// <param name="strainLoadTest">The strain load test.</param>
            public void Save(StrainLoadTest strainLoadTest)
            {
                var point = strainLoadTest.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (point == null)
                {
                    point = new StrainLoadTestPoint()
                    {
                        TestPoint = TestPoint
                    };
                    strainLoadTest.TestPoints.Add(point);
                }

                point.ReferenceLoad = GetReadingPoint(ReferenceTestLoad);
                point.WeightsApplied = GetReadingPoint(WeightsApplied);
                point.Reading = GetReadingPoint(Reading);
                point.Deviation = GetReadingPoint(Deviation);
                // Only the tolerance may get a finer format than the reading.
                point.Tolerance = GetReadingPoint(Tolerance, true);
                point.Result = Result;
            }

            #region Properties - NotifyAndValidate

            /// <summary>
            /// Gets or sets the reference test load.
            /// </summary>
            public double ReferenceTestLoad
            {
                get
                {
                    return _referenceTestLoad;
                }
                set
                {
                    _referenceTestLoad = value;
                    // TestLoad is kept as weights applied plus the reference load, so the base
                    // reading sees the combined load; it must be recomputed whenever either part
                    // changes.
                    TestLoad = _weightsApplied + _referenceTestLoad;
                    RaisePropertyChanged(() => ReferenceTestLoad);
                    RaisePropertyChanged(() => WeightsApplied);
                    // Passing the value up lets the parent copy a nonzero reference load onto
                    // every point whose reference load is still zero, so the first value entered
                    // fills the rest.
                    TestViewModel.ReferenceTestLoadUpdated(_referenceTestLoad);
                }
            }

            /// <summary>
            /// Gets or sets the weights applied.
            /// </summary>
            public double WeightsApplied
            {
                get { return _weightsApplied; }
                set
                {
                    _weightsApplied = value;
                    TestLoad = _weightsApplied + _referenceTestLoad;
                    RaisePropertyChanged(() => WeightsApplied);
                    RaisePropertyChanged(() => ReferenceTestLoad);
                }
            }

            internal NumberDisplay GetReadingPoint(double value, bool customFormatString = false)
            {
                var formatString = FormatString;
                // The decimal count comes from the device's verification interval at this point's
                // own combined load, so points at different loads can format differently.
                var readableDecimals =
                    TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad).GetFullDecimalCount();
                // Only tolerance values ask for a custom format; if a tolerance carries more
                // decimals than the verification interval at this load, it gets a format that
                // shows all its digits instead of being rounded to the reading format.
                if (customFormatString && value.GetFullDecimalCount() > readableDecimals)
                {
                    formatString = value.GetFullFormatString();
                }

                return new NumberDisplay()
                {
                    Format = formatString,
                    ActualValue = value
                };
            }
            #endregion
        }
    }
    #endregion

    #region Strain Load Validators

    public class StrainLoadTestViewModelValidator : VscTestValidator<StrainLoadTestViewModel>
    {
        public StrainLoadTestViewModelValidator()
        {
            DefaultValidatorOptions.WithMessage<StrainLoadTestViewModel, bool>(
                RuleFor(x => x.IsFocusValid).Equal(true), "AllFieldsRequireVerification");

            // The allowed count comes from the certificate limits, separate from the fixed limit
            // of 10 in UpdateReadings.
            DefaultValidatorOptions.WithMessage<StrainLoadTestViewModel, int>(
                RuleFor(x => x.TestPoints).Must((vm, value)
                                                => (value >= vm.MinTestPoints) && (value <= vm.MaxTestPoints)),
                "TestPointsBetween1And10");
        }
    }
    #endregion
}
