/*
 * Holds the measured oven temperature test for a titrator certificate. It wraps the procedure's
 * points, and the points of an optional temperature stability procedure, in child view models that
 * write edits straight into the model objects. Points call RefreshResult after recomputing, which
 * re-raises both the overall result and the stability result. Labels switch to Stromboli wording
 * based on the device model and are re-raised when translations change. Children exposes both
 * point lists together for validation, and disposal disposes and clears them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;

namespace NorreRo.Titrator.ViewModels.MeasuredOvenTemperature
{
    public class MeasuredOvenTemperaturesTestVM : TitratorBaseTestViewModel, IDisposable
    {
        public bool IsStromboli { get; private set; }

        /// <summary>
        /// The oven's temperature points and, where the device has one, its stability procedure of the
        /// same order.
        /// </summary>
        public MeasuredOvenTemperaturesTestVM(BaseTestRunViewModel<PRIRONOR.Certificates.Titrator.Models.ITitratorCertificate> baseViewModel,
            MeasuredOvenTemperaturesTestProcedure model, TemperatureStabilityTestProcedure stabilityModel, bool isAsLeftTest)
            : base(baseViewModel, 0, isAsLeftTest)
        {
            Model = model;
            StabilityModel = stabilityModel;
            // A null stability model means the test has no stability procedure.
            IsStabilityProcedure = stabilityModel != null;
            // Case-insensitive match on the certificate's device model; the point view models and
            // the validator read this flag through their parent.
            IsStromboli = string.Equals(CurrentCertificate.Device.Model, "Stromboli", StringComparison.InvariantCultureIgnoreCase);
            // Each point receives this instance as its parent and uses it for the Stromboli flag
            // and to call RefreshResult.
            TestPoints = new ObservableCollection<MeasuredOvenTemperaturesTestPointVM>(model.TestPoints.Select(x => new MeasuredOvenTemperaturesTestPointVM(this, x, isAsLeftTest)));
            // Without a stability model this collection is empty rather than null, so Children and
            // Dispose can enumerate it without a check.
            StabilityTestPoints = new ObservableCollection<TemperatureStabilityTestPointVM>(
                (stabilityModel?.TestPoints ?? Enumerable.Empty<TemperatureStabilityTestPoint>()).Select(x => new TemperatureStabilityTestPointVM(this, x, isAsLeftTest)));
        }

        /// <summary>
        /// The labels read Translations on every get, so bound views see new text only when
        /// TranslationsChanged raises them again.
        /// </summary>
        public string LabelTestValue { get { return IsStromboli ? Translations["LabelStromboliTestValue"] : Translations["LabelTestValue"]; } }
        public string LabelDisplayValue { get { return IsStromboli ? Translations["LabelStromboliDisplayValue"] : Translations["LabelDisplayValue"]; } }
        public string LabelActualValue { get { return IsStromboli ? Translations["LabelStromboliActualValue"] : Translations["LabelActualValue"]; } }
        public string LabelDifference { get { return IsStromboli ? Translations["LabelStromboliDifference"] : Translations["LabelDifference"]; } }
        public string LabelLimitOfError { get { return IsStromboli ? Translations["LabelStromboliLimitOfError"] : Translations["LabelLimitOfError"]; } }

        public bool IsStabilityProcedure { get; private set; }

        #region Private Properties

        private MeasuredOvenTemperaturesTestProcedure Model { get; set; }

        public ObservableCollection<MeasuredOvenTemperaturesTestPointVM> TestPoints { get; private set; }

        private TemperatureStabilityTestProcedure StabilityModel { get; set; }

        public ObservableCollection<TemperatureStabilityTestPointVM> StabilityTestPoints { get; private set; }

        #endregion

        #region Public Methods

        public IndicationResult Result
        {
            get
            {
                // While any point is still missing a reading the result is Na; otherwise the
                // model's overall result is used. Example: three points with one lacking its
                // actual value give Na.
                return TestPoints.Any(tp => tp.Result == IndicationResult.Na)
                        ? IndicationResult.Na
                        : Model.ProcedureOverallResult;
            }
        }

        public IndicationResult StabilityResult
        {
            get
            {
                var listTestPoints = this.StabilityTestPoints;
                // Same rule for the stability points: Na while any of them is Na, otherwise the
                // stability model's overall result.
                return listTestPoints != null && !StabilityTestPoints.Any(tp => tp.Result == IndicationResult.Na)
                        ? StabilityModel.ProcedureOverallResult
                        : IndicationResult.Na;
            }
        }

        /// <summary>
        /// Called by a point after it has stored its new result, so bound views re-read both
        /// getters.
        /// </summary>
        public void RefreshResult()
        {
            RaisePropertyChanged(() => Result);
            RaisePropertyChanged(() => StabilityResult);
        }

        #endregion

        
        #region Overrides

        /// <summary>
        /// Rebuilt as a new list on every read, with the measured points first and then the
        /// stability points; a null collection counts as empty.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => (TestPoints?.Cast<BaseValidatingViewModel>() ?? Enumerable.Empty<BaseValidatingViewModel>())
                                                          .Concat(StabilityTestPoints?.Cast<BaseValidatingViewModel>() ?? Enumerable.Empty<BaseValidatingViewModel>())
                                                          .ToList();

        /// <summary>
        /// Base handling runs first, then each label is re-raised so bindings pick up the new text.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            RaisePropertyChanged(() => LabelTestValue);
            RaisePropertyChanged(() => LabelDisplayValue);
            RaisePropertyChanged(() => LabelActualValue);
            RaisePropertyChanged(() => LabelDifference);
            RaisePropertyChanged(() => LabelLimitOfError);
        }

        /// <summary>
        /// Point view models write edits directly into the shared model objects as they happen, so
        /// Save has nothing to copy.
        /// </summary>
        public override void Save() { }

        #endregion

        #region IDisposable

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            Model = null;
            // Each point is disposed, which drops its parent and model links, and only then is the
            // list cleared; the same order is used for the stability points.
            TestPoints.ToList().ForEach(r => r.Dispose());
            TestPoints.Clear();
            StabilityTestPoints.ToList().ForEach(r => r.Dispose());
            StabilityTestPoints.Clear();
        }

        #endregion
    }
}
