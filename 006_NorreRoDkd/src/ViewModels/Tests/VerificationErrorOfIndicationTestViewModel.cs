/*
 * Runs an error-of-indication test in verification mode, giving each test load its own
 * verification reading item. Each item works out a maximum permissible error from a tolerance
 * multiplier times the gross load, and grades its absolute error against that limit and against
 * twice that limit. When the changeover method is on, the error is taken from a value of load
 * built from the reading, half a division and an additive weight, instead of from the raw reading.
 * Switching the method on the parent makes every item recompute and re-announce its results. Items
 * write these limits, results and the additive into stored readings and reading points, and read
 * the additive back when a point is restored.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class VerificationErrorOfIndicationTestViewModel : ErrorOfIndicationTestViewModel
    {
        #region Fields

        private IWeightUnitConversion _weightConversion;
        private IVerificationTolerancesProcess _tolerances;
        /// <summary>
        /// Starts from the certificate's display mode in the constructor; afterwards it can be
        /// changed directly.
        /// </summary>
        private bool _useChangeoverMethod;

        #endregion

        #region Constructor

        public VerificationErrorOfIndicationTestViewModel(
            BaseTestRunViewModel<IDkdCertificate> baseViewModel,
            int position,
            IList<TestLoad> loads)
            : base(baseViewModel, position, loads)
        {
            IsSecondZeroEnabled = false;
            UseChangeoverMethod = CurrentCertificate.SelectedDisplayMode == DisplayMode.Changeover;
        }

        #endregion

        #region Properties

        public IWeightUnitConversion WeightConversion
        {
            // The service is resolved from the proxy on first use and cached, so later reads reuse
            // the same instance.
            get { return _weightConversion ?? (_weightConversion = Proxy.Current.Get<IWeightUnitConversion>()); }
        }

        public IVerificationTolerancesProcess Tolerances
        {
            get { return _tolerances ?? (_tolerances = Proxy.Current.Get<IVerificationTolerancesProcess>()); }
        }

        public bool UseChangeoverMethod
        {
            get { return _useChangeoverMethod; }
            set
            {
                _useChangeoverMethod = value;
                RaisePropertyChanged(() => UseChangeoverMethod);
                // Assigning Additive to its own value runs its setter, which calls
                // RefreshErrorOfIndication. Each item then re-announces Additive, ValueOfLoad and
                // both results, because ErrorOfIndication now switches between ValueOfLoad and
                // Reading.
                foreach (var item in Readings.OfType<VerificationReadingItem>())
                    item.Additive = item.Additive;
            }
        }

        #endregion

        #region Abstract

        protected override ReadingItem GetReading(TestLoad load)
        {
            ReadingItem reading = new VerificationReadingItem(this, load);
            // The item is attached to its parent before it is handed to the base class.
            reading.AttachToParent();
            return reading;
        }

        #endregion

        #region Overrides

        public override bool IsValid
        {
            // With no readings, All is true, so the result then rests on the base check alone.
            get { return base.IsValid && Readings.All(x => x.IsValid); }
        }

        public class VerificationReadingItem : ReadingItem
        {
            private readonly VerificationErrorOfIndicationTestViewModel _model;
            private double _mpe;
            private double _verificationReadability;
            private double _additive;
            private double _additiveMin;
            private double _additiveMax;

            public VerificationReadingItem(VerificationErrorOfIndicationTestViewModel model, TestLoad load)
                : base(model, load)
            {
                _model = model;
            }

            protected override void TestLoadUpdated()
            {
                // A null Tare counts as zero.
                var grossLoad = TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad, Tare ?? 0);
                // The ratio is set to 0 when the gross load is zero, which avoids dividing by
                // zero. For example, a test load of 500 with a gross load of 1000 gives 0.5.
                var tl = (grossLoad == 0) ? 0 : TestLoad / TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad, Tare ?? 0);

                // For example, a multiplier of 0.001 and a gross load of 1000 give an Mpe of 1.
                Mpe = _model.Tolerances.GetMultiplier(tl, TestViewModel.CurrentCertificate.Device.Class, Specification.EN45501)
                      * grossLoad;

                // Both limits derive from Mpe and have no setters, so they must be announced here
                // after Mpe changes.
                RaisePropertyChanged(() => InitialVerification);
                RaisePropertyChanged(() => InService);

                // verification
                VerificationReadability = Readability / 10;
                VerificationFormatString = VerificationReadability.GetFormatString();

                // For example, a readability of 0.1 gives a verification readability of 0.01, an
                // Additive of 0.05 and an allowed range of 0.01 to 0.09. At the default of half a
                // division, ValueOfLoad equals Reading. Setting Additive also refreshes the error
                // of indication.
                Additive = Readability / 2;
                AdditiveMin = Readability / 10;
                AdditiveMax = Readability * 0.9D;
            }

            protected override void RefreshErrorOfIndication()
            {
                // The base refresh runs first, so the values announced here are based on it.
                base.RefreshErrorOfIndication();
                RaisePropertyChanged(() => Additive);
                RaisePropertyChanged(() => ValueOfLoad);
                RaisePropertyChanged(() => VerificationResult);
                RaisePropertyChanged(() => InServiceResult);
            }

            public double Mpe
            {
                get { return _mpe; }
                set
                {
                    _mpe = value;
                    RaisePropertyChanged(() => Mpe);
                }
            }

            public double InitialVerification
            {
                get { return Mpe; }
            }

            public double InService
            {
                // The in-service limit is twice the initial verification limit. A reading can
                // therefore fail initial verification and still pass in service.
                get { return Mpe * 2; }
            }

            public IndicationResult VerificationResult
            {
                get
                {
                    // A negative comparison gives Fail, a comparison of zero gives Ok, and
                    // anything else gives Pass.
                    int compare = InitialVerification.AlmostCompare(AbsErrorOfIndication);
                    if (compare < 0)
                        return IndicationResult.Fail;
                    if (compare == 0)
                        return IndicationResult.Ok;
                    return IndicationResult.Pass;
                }
            }

            public IndicationResult InServiceResult
            {
                get
                {
                    // This uses the same grading as VerificationResult, but against the doubled
                    // in-service limit.
                    int compare = InService.AlmostCompare(AbsErrorOfIndication);
                    if (compare < 0)
                        return IndicationResult.Fail;
                    if (compare == 0)
                        return IndicationResult.Ok;
                    return IndicationResult.Pass;
                }
            }

            public double VerificationReadability
            {
                get { return _verificationReadability; }
                set
                {
                    _verificationReadability = value;
                    RaisePropertyChanged(() => VerificationReadability);
                }
            }

            public double Additive
            {
                get { return _additive; }
                set
                {
                    // The setter raises no change itself; RefreshErrorOfIndication announces
                    // Additive along with the values that depend on it.
                    _additive = value;
                    RefreshErrorOfIndication();
                }
            }

            public double AdditiveMin
            {
                get { return _additiveMin; }
                set
                {
                    _additiveMin = value;
                    RaisePropertyChanged(() => AdditiveMin);
                }
            }

            public double AdditiveMax
            {
                get { return _additiveMax; }
                set
                {
                    _additiveMax = value;
                    RaisePropertyChanged(() => AdditiveMax);
                }
            }

            public bool UseChangeoverMethod
            {
                get { return _model.UseChangeoverMethod; }
            }

            public double ValueOfLoad
            {
                // For example, a reading of 100.0 with a readability of 0.1 and an Additive of
                // 0.02 gives 100.0 + 0.05 - 0.02 = 100.03.
                get { return Reading + (Readability / 2) - Additive; }
            }

            /** override erroro of indication accoring to changeover method */
            public override double ErrorOfIndication
            {
                // Cmv is subtracted in both modes; only the minuend depends on the parent's
                // changeover flag.
                get { return (_model.UseChangeoverMethod ? ValueOfLoad : Reading) - Cmv; }
            }

            protected override void StoreReadingValues(ErrorOfIndicationReading reading)
            {
                base.StoreReadingValues(reading);

                // Only verification readings receive the two limits, each formatted with the finer
                // verification format string.
                if (reading is VerificationErrorOfIndicationReading)
                {
                    (reading as VerificationErrorOfIndicationReading).InitialVerification = InitialVerification;
                    (reading as VerificationErrorOfIndicationReading).InitialVerification.Format =
                        VerificationFormatString;;
                    (reading as VerificationErrorOfIndicationReading).InService = InService;
                    (reading as VerificationErrorOfIndicationReading).InService.Format = VerificationFormatString;
                }
            }

            protected override void RestoreReadingPoint(ErrorOfIndicationReadingPoint point)
            {
                base.RestoreReadingPoint(point);
                // The additive weight of the changeover method is read back with its reading (the test load set
                // before it reset the additive to half a division).
                if (point is VerificationErrorOfIndicationReadingPoint verification && verification.Additive != null)
                    Additive = verification.Additive;
            }

            protected override ErrorOfIndicationReadingPoint GetReadingPoint()
            {
                // Captures the current reading, error, additive, value of load and both results as
                // one point.
                var readingPoint = new VerificationErrorOfIndicationReadingPoint
                {
                    Value = Reading,
                    Deviation = ErrorOfIndication,
                    Additive = Additive,
                    ValueOfLoad = ValueOfLoad,
                    InitialVerificationResult = VerificationResult,
                    InServiceResult = InServiceResult,
                };

                // The reading and deviation use the display format, while the additive and value
                // of load use the finer verification format.
                readingPoint.Value.Format = FormatString;
                readingPoint.Deviation.Format = FormatString;
                readingPoint.Additive.Format = VerificationFormatString;
                readingPoint.ValueOfLoad.Format = VerificationFormatString;

                return readingPoint;
            }
        }

        #endregion
    }
}
