using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Acc.Models.Tolerance
{
    /// <summary>
    /// The tolerance of one test point of an ACC test: the limit for the test load under the
    /// certificate's tolerance annex, its readability for display, and the comparison of the
    /// limit with the point's deviation.
    /// </summary>
    public abstract class ToleranceBase : NotifyPropertyBase, ICloneable
    {
        #region Fields

        protected readonly IAccCertificate _certificate;
        protected readonly ToleranceType certificateToleranceAnnex;
        protected readonly Options certificateOption;
        protected readonly Action _updateMaximumDeviation;
        protected readonly double? _weightTolerance;
        protected readonly double? _safteyFactor;
        protected readonly bool _isRepTest;
        protected IAccDevice _device;

        private double _toleranceReadability;

        #endregion

        #region Ctor

        protected ToleranceBase(IAccCertificate certificate,
            ToleranceType certificateTolerance,
            Options certificateOption,
            Action updateMaximumDeviation,
            double? testLoad,
            double? weightTolerance,
            double? safteyFactor,
            DisplayMode displayMode,
            IAccDevice device,
            TestType? currentTest,
            bool isToleranceEditable,
            int testPoint)
        {
            _certificate = certificate;
            this.certificateToleranceAnnex = certificateTolerance;
            this.certificateOption = certificateOption;
            _updateMaximumDeviation = updateMaximumDeviation;
            _weightTolerance = weightTolerance;
            _safteyFactor = safteyFactor;
            _device = device;
            _isRepTest = currentTest == TestType.Repeatability;
            TestLoad = testLoad.GetValueOrDefault();
            DisplayMode = displayMode;
            CurrentTest = currentTest;
            TestPoint = testPoint;
            if (isToleranceEditable)
                SetIsToleranceEditable(true);
        }

        #endregion

        #region Properties

        /// <summary>The test load the limit is for.</summary>
        public double TestLoad { get; private set; }

        /// <summary>The test point (1-based) of the load.</summary>
        public int TestPoint { get; private set; }

        public DisplayMode DisplayMode { get; }

        /// <summary>The test the tolerance belongs to; null when the tolerance is not tied to a test.</summary>
        public TestType? CurrentTest { get; }

        /// <summary>The accuracy class the limits are looked up with.</summary>
        public string DeviceClass { get; protected set; }

        public bool UseHighResolutionMode => DisplayMode == DisplayMode.HighResolution;

        public bool UseChangeoverMethod => DisplayMode == DisplayMode.Changeover;

        /// <summary>The readability (d) of the range the test load falls in (a load on a range's capacity belongs to the next range).</summary>
        public double BoundaryReadability => _device?.GetBoundaryRangeByLoad(TestLoad)?.Readability ?? 0d;

        /// <summary>The verification interval (e) of the range the test load falls in.</summary>
        public double BoundaryVerification => _device?.GetBoundaryRangeByLoad(TestLoad)?.Verification ?? 0d;

        /// <summary>The readability at the test load.</summary>
        public double CurrentReadability => _device?.GetReadability(TestLoad) ?? 0d;

        /// <summary>The step the limit is shown in.</summary>
        public double ToleranceReadability
        {
            get => _toleranceReadability;
            protected set
            {
                _toleranceReadability = value;
                RaisePropertyChanged(() => ToleranceReadability);
            }
        }

        /// <summary>The limit the deviation is judged against.</summary>
        public virtual double? ActualTolerance => ToleranceValue;

        /// <summary>Pass when the deviation lies within the limit, Fail beyond it, Na without a limit.</summary>
        public IndicationResult ToleranceDeviationResult
        {
            get
            {
                if (ActualTolerance == null)
                    return IndicationResult.Na;

                return CompareTolerance() >= 0 ? IndicationResult.Pass : IndicationResult.Fail;
            }
        }

        /// <summary>The annex's tolerance type.</summary>
        public virtual ToleranceType Type => certificateToleranceAnnex;

        public virtual bool ShowTestResult => true;

        public virtual bool ShowTolerance => true;

        public abstract bool TareEnabled { get; }

        public abstract bool ShowAdjustableTolerance { get; }

        public abstract bool IsToleranceEditable { get; set; }

        public abstract double? ToleranceValue { get; set; }

        #endregion

        #region Methods

        public abstract object Clone();

        /// <summary>Compares the limit with the deviation: 0 or more when the deviation is within it.</summary>
        public abstract int CompareTolerance();

        public abstract void SetIsToleranceEditable(bool value);

        public abstract IEnumerable<RangeTolerance> GetToleranceRanges();

        /// <summary>A new test load was entered: the limit follows it and the parent updates its maximum deviation.</summary>
        public virtual void UpdateTestLoad(double testLoad, int testPoint)
        {
            TestLoad = testLoad;
            TestPoint = testPoint;
            RaisePropertyChanged(() => TestLoad);
            RaisePropertyChanged(() => BoundaryReadability);
            RaisePropertyChanged(() => BoundaryVerification);
            _updateMaximumDeviation?.Invoke();
        }

        /// <summary>The limit or the deviation changed: the result is judged again.</summary>
        public virtual void UpdateTolerance()
        {
            RefreshToleranceDeviationResult();
        }

        public void RefreshToleranceDeviationResult()
        {
            RaisePropertyChanged(() => ToleranceDeviationResult);
        }

        #endregion
    }
}
