using System;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts;
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Dkd.ViewModels.Tests
{
    /// <summary>
    /// A class that represents a verification repeatability test
    /// </summary>
    public class VerificationRepeatabilityTestViewModel : RepeatabilityTestViewModel
    {

        private IVerificationTolerancesProcess _tolerances;

        /// <summary>
        /// Verification tolerances process
        /// </summary>
        /// <value>
        /// A process providing tolerances for verification procedures
        /// </value>
        public IVerificationTolerancesProcess Tolerances
        {
            get
            {
                return _tolerances ??
                       (_tolerances = NorreRo.Core.Proxy.Current.Get<IVerificationTolerancesProcess>());
            }
        }


        private bool _useChangeoverMethod;

        private double _changeoverReadability;
        private double _mpe;
        private double _verificationReadability;
        private string _verificationFormatString;




        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="baseViewModel">
        /// A reference to the base test run view model
        /// </param>
        /// <param name="position">The test position</param>
        /// <param name="defaultLoad">A default load definition. This is mostly used with the user did not define loads for the test</param>
        public VerificationRepeatabilityTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position, NorreRo.Dkd.Models.TestLoad defaultLoad) : base(baseViewModel, position, defaultLoad)
        {
            // Readings are counted one at a time.
            Increment = 1;
            // The changeover fields are shown only when the certificate's display mode is
            // Changeover when the test is created; later changes to the mode do not update this
            // flag.
            UseChangeoverMethod = CurrentCertificate.SelectedDisplayMode == DisplayMode.Changeover;
        }

        /// <summary>
        /// Executes when the test load has been updated
        /// </summary>
        /// <param name="value">The updated test load</param>
        protected override void TestLoadUpdated(double value)
        {
            base.TestLoadUpdated(value);

            // Verification values are shown one decade finer than the test load readability, so a
            // readability of 0.01 gives 0.001 here.
            VerificationReadability = TestLoadReadability * 0.1;
            VerificationFormatString = VerificationReadability.GetFormatString();

            // Manufacturer tolerances get a readability one decade finer; other tolerance types
            // keep the test load readability.
            ChangeoverReadability = StoredTestLoad.AssociatedTolerance == ToleranceType.Manufacturer
                ? TestLoadReadability * 0.1
                : TestLoadReadability;

            // In changeover display mode, the device readability overrides the tolerance-based
            // value from the step above, so this must run after it.
            if (CurrentCertificate.SelectedDisplayMode == DisplayMode.Changeover)
            {
                ChangeoverReadability = CurrentCertificate.Device.GetReadability() * 0.1;
            }

            ChangeoverFormatString = ChangeoverReadability.GetFormatString();

            var device = CurrentCertificate.Device;
           
            var verificationInterval = device.GetVerification(TestLoad);
           // When the verification interval is 0, n is set to 0 rather than dividing, so TestLoad
           // / 0 never gives infinity or NaN; the interval is fetched again in the division, but
           // only when it is nonzero.
           var n = verificationInterval == 0 ? 0 :  TestLoad / device.GetVerification(TestLoad);

            // Mpe is the tolerance multiplier for n intervals and the device class, scaled back
            // into load units. For example, a multiplier of 1.5 with an interval of 0.01 gives an
            // Mpe of 0.015.
            Mpe = Tolerances.GetMultiplier(n, CurrentCertificate.Device.Class, Specification.EN45501) * verificationInterval;

        }

        protected override void UpdateNumberOfReadingsList(double loadInKg)
        {
            var classString = CurrentCertificate.Device.Class;
          var start=  classString.Equals("I", StringComparison.InvariantCultureIgnoreCase) ||
                        classString.Equals("II", StringComparison.InvariantCultureIgnoreCase) ? 6 : loadInKg < 100 ? 5 : 3;

            NumberOfReadingsList.Clear();
            for (var i = start; i <= 10; i++)
            {
                NumberOfReadingsList.Add(i);
            }

            NumberOfReadings = loadInKg < 100 || classString.Equals("I", StringComparison.InvariantCultureIgnoreCase) ||
                               classString.Equals("II", StringComparison.InvariantCultureIgnoreCase)
                ? 6
                : 3;
        }

        /// <summary>
        /// Gets or sets a flag that indicates if the UI is showing the fields to use the changeover method
        /// </summary>
        public bool UseChangeoverMethod
        {
            get { return _useChangeoverMethod; }
            set
            {
                _useChangeoverMethod = value;
                RaisePropertyChanged(() => UseChangeoverMethod);
            }
        }

        /// <summary>
        /// Gets or sets the readability to use when the test uses the Change over method
        /// </summary>
        public double ChangeoverReadability
        {
            get { return _changeoverReadability; }
            set
            {
                _changeoverReadability = value;
                RaisePropertyChanged(() => ChangeoverReadability);
            }
        }

        /// <summary>
        /// Maximum Permissible Error
        /// </summary>
        public double Mpe
        {
            get { return _mpe; }
            set
            {
                _mpe = value;
                RaisePropertyChanged(() => Mpe);
            }
        }

        /// <summary>
        /// Gets or sets the verification readability
        /// </summary>
        public double VerificationReadability
        {
            get { return _verificationReadability; }
            set
            {
                _verificationReadability = value;
                RaisePropertyChanged(() => VerificationReadability);
            }
        }

        /// <summary>
        /// Gets or sets the verification format string
        /// </summary>
        public string VerificationFormatString
        {
            get { return _verificationFormatString; }
            set
            {
                _verificationFormatString = value;
                RaisePropertyChanged(() => VerificationFormatString);
            }
        }

        /// <summary>
        /// Gets the maximum deviation for this test
        /// </summary>
        /// <value>
        /// The maximum value from the average of readings minus the minimum value from the average of readings (or 0 if the
        /// readings count is null or zero)
        /// </value>
        public virtual double MaximumDeviation
        {
            get
            {
                // With no readings the spread is 0. The results below then compare the limit
                // against 0.
                if (Readings == null || Readings.Count <= 0) return 0;
                // The spread is the highest reading minus the lowest, so readings of 10.02, 10.00
                // and 10.01 give 0.02.
                return Readings.Max(x => x.Reading) - Readings.Min(x => x.Reading);
            }
        }


        /// <summary>
        /// Gets the mpe
        /// </summary>
        public double InitialVerification => Mpe;

        /// <summary>
        /// Gets the in service verification
        /// </summary>
        public double InService => Mpe * 2;

        /// <summary>
        /// Gets the initial verification result
        /// </summary>
        public IndicationResult VerificationResult
        {
            get
            {
                // A negative result means the spread is above the limit, so the reading fails. A
                // spread on or under the limit passes.
                var sr = InitialVerification.AlmostCompare(MaximumDeviation);


                if (sr < 0) return IndicationResult.Fail;
                if (sr == 0) return IndicationResult.Pass;

                return IndicationResult.Pass;
            }
        }

        /// <summary>
        /// Gets the in service result
        /// </summary>
        public IndicationResult InServiceResult
        {
            get
            {
                // This uses the same mapping as the initial result, but against the doubled
                // in-service limit.
                var sr = InService.AlmostCompare(MaximumDeviation);

                if (sr < 0) return IndicationResult.Fail;
                if (sr == 0) return IndicationResult.Pass;

                return IndicationResult.Pass;
            }
        }


        /// <summary>
        /// Executes when the readability has been updated
        /// </summary>
        public override void ReadabilityUpdated()
        {
            // These values are computed on read, so bindings only refresh when they are raised
            // explicitly.
            RaisePropertyChanged(() => MaximumDeviation);
            RaisePropertyChanged(() => VerificationResult);
            RaisePropertyChanged(() => InServiceResult);
        }


        #region Readings

        /// <summary>
        /// Updates the readings. This should be executed by the testing method
        /// </summary>
        protected override void UpdateReadings()
        {
            // Every reading is rebuilt from the current centre value, so any values already
            // entered are lost.
            Readings.Clear();
            for (var i = 0; i < NumberOfReadings; i++)
            {
                var reading = new VerificationReadingItem(this, UpdateStandardDeviation)
                {
                    TestPoint = i + 1,
                    Reading = Cmv

                };

                Readings.Add(reading);
            }

            // The statistics and results are refreshed once after the batch is built, because
            // individual items only trigger the callback when they change.
            UpdateStandardDeviation();
            ResetFocus();
        }

        /// <summary>
        /// Updates the standard deviation.
        /// </summary>
        protected override void UpdateStandardDeviation()
        {
            base.UpdateStandardDeviation();
            // The spread and results depend on the readings, so they are raised along with the
            // base statistics.
            RaisePropertyChanged(() => MaximumDeviation);
            RaisePropertyChanged(() => VerificationResult);
            RaisePropertyChanged(() => InServiceResult);

        }

        /// <summary>
        /// Reading item of the repeatability test
        /// </summary>
        public class VerificationReadingItem : ReadingItem
        {

            private readonly VerificationRepeatabilityTestViewModel _model;

            private double _additive;

            private double _additiveMin;

            private double _additiveMax;

            private double _changeoverReadability;

            private string _changeoverFormatString;

            public VerificationReadingItem(VerificationRepeatabilityTestViewModel model, Action valueChanged) : base(model, valueChanged)
            {
                _model = model;
            }


            public override void ResetReadability()
            {
                base.ResetReadability();
                // The additive defaults to half a readability step and must stay between 0.1 and
                // 0.9 steps; with a readability of 1 that is 0.5 inside the range 0.1 to 0.9.
                ChangeoverReadability = Readability * 0.1;
                Additive = Readability * 0.5;
                AdditiveMin = Readability * 0.1;
                AdditiveMax = Readability * 0.9;
            }

            /// <summary>
            /// Executes the error or NA calculation
            /// </summary>
            public override void RefreshDeviation()
            {
                RaisePropertyChanged(() => Additive);
                RaisePropertyChanged(() => ValueOfLoad);
                base.RefreshDeviation();
            }

            /// <summary>
            /// Gets or sets the Additive of this reading
            /// </summary>
            public double Additive
            {
                get { return _additive; }
                set
                {
                    _additive = value;
                    // Changing the additive changes ValueOfLoad, so the deviation is recomputed,
                    // and that raises both properties.
                    RefreshDeviation();
                }
            }

            /// <summary>
            /// Gets or sets the minimum value of additive for this row
            /// </summary>
            /// <value>
            /// The additive minimum.
            /// </value>
            public double AdditiveMin
            {
                get { return _additiveMin; }
                set
                {
                    _additiveMin = value;
                    RaisePropertyChanged(() => AdditiveMin);
                }
            }

            /// <summary>
            /// Gets or sets the maximum value of additive for this row
            /// </summary>
            /// <value>
            /// The additive maximum.
            /// </value>
            public double AdditiveMax
            {
                get { return _additiveMax; }
                set
                {
                    _additiveMax = value;
                    RaisePropertyChanged(() => AdditiveMax);
                }
            }


            /// <summary>
            /// Gets the value of load
            /// </summary>
            public double ValueOfLoad
            {
                // The load value is the indication plus half a readability step minus the
                // additive. For example, 100 + 0.5 - 0.3 gives 100.2.
                get { return Reading + (Readability / 2) - Additive; }
            }


            /// <summary>
            /// Gets or sets the special verification readability for 'changeover'
            /// </summary>
            public double ChangeoverReadability
            {
                get { return _changeoverReadability; }
                set
                {
                    _changeoverReadability = value;
                    RaisePropertyChanged(() => ChangeoverReadability);
                    // The format string follows the readability so that the additive and load
                    // value show the right number of digits.
                    ChangeoverFormatString = ChangeoverReadability.GetFormatString();
                }
            }

            /// <summary>
            /// Gets or sets the change over format string.
            /// </summary>
            /// <value>
            /// The change over format string.
            /// </value>
            public string ChangeoverFormatString
            {
                get { return _changeoverFormatString; }
                set
                {
                    _changeoverFormatString = value;
                    RaisePropertyChanged(() => ChangeoverFormatString);
                }
            }

            /// <summary>
            /// Gets a boolean flag that specifies whether the user is using the changeover method instead of the normal
            /// method
            /// </summary>
            public bool UseChangeoverMethod => _model.UseChangeoverMethod;

            protected override void RestoreReadingPoint(RepeatabilityReadingPoint point)
            {
                base.RestoreReadingPoint(point);
                // The additive weight of the changeover method is read back with its reading (the test load set
                // before it reset the additive to half a division).
                if (point is VerificationRepeatabilityReadingPoint verification && verification.Additive != null)
                    Additive = verification.Additive;
            }

            /// <summary>
            /// Gets the reading point for this result
            /// </summary>
            /// <returns>A verification reading point for this result</returns>
            protected override RepeatabilityReadingPoint GetReadingPoint()
            {
                var point = new VerificationRepeatabilityReadingPoint();
                point.Value = Reading;
                point.Additive = Additive;
                point.ValueOfLoad = ValueOfLoad;
                point.Value.Format = FormatString;
                // Additive and load value use the finer changeover format, while the raw reading
                // keeps the normal format.
                point.Additive.Format = ChangeoverFormatString;
                point.ValueOfLoad.Format = ChangeoverFormatString;
                return point;
            }
        }

        #endregion

        public override void StoreTestValues(RepeatabilityTest test)
        {
            base.StoreTestValues(test);
            // Tests of other types only get the base values stored.
            if(test is VerificationRepeatabilityTest vtest)
            {
                vtest.InitialVerification = InitialVerification;
                vtest.InitialVerification.Format = VerificationFormatString;
                vtest.InService = InService;
                vtest.InService.Format = VerificationFormatString;

                // Anything that is not AsFound is stored as AsLeft.
                if(BaseViewModel.StoredOption == Options.AsFound)
                {
                    vtest.AsFoundMaxDeviation = MaximumDeviation;
                    vtest.AsFoundMaxDeviation.Format = TestLoadFormatString;
                    vtest.AsFoundInitialVerificationResult = VerificationResult;
                    vtest.AsFoundInServiceResult = InServiceResult;                 
                }
                else
                {
                    vtest.AsLeftMaxDeviation = MaximumDeviation;
                    vtest.AsLeftMaxDeviation.Format = TestLoadFormatString;
                    vtest.AsLeftInitialVerificationResult = VerificationResult;
                    vtest.AsLeftInServiceResult = InServiceResult;
                }
            }
        }
    }
}
