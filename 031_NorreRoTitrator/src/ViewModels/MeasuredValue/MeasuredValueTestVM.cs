using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;
using NorreRo.Core.Models;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Titrator.ViewModels.MeasuredValue {
    /// <summary>
    /// Test-level view model that combines the reference burette's uncertainty with the largest
    /// standard deviation found across all test points.
    /// </summary>
    public class MeasuredValueTestVM : TitratorBaseTestViewModel, IDisposable {
        /// <summary>
        /// The reference burette equipment
        /// </summary>
        private ReferenceBuretteEquipment Equipment { get; }
        
        /// <summary>
        /// A Collection of test points
        /// </summary>
        public ObservableCollection<MeasuredValueReadingsTestPointVM> TestPoints { get; private set; }

        /// <summary>
        /// The Model of the current Measurement Test
        /// </summary>
        private MeasuredValueTestProcedure Model { get; set; }

        /// <summary>
        /// The measured value test of a procedure, its uncertainty taken with the selected reference
        /// burette.
        /// </summary>
        public MeasuredValueTestVM(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, MeasuredValueTestProcedure model, bool isAsLeftTest)
            : base(baseViewModel, 0, isAsLeftTest)
        {
            Model = model;
            Equipment = CurrentCertificate.SelectedCertificationCaseEquipment.Equipments.Select(x => x.Equipment).OfType<ReferenceBuretteEquipment>().FirstOrDefault();
            TestPoints = new ObservableCollection<MeasuredValueReadingsTestPointVM>(model.TestPoints.Select(x => new MeasuredValueReadingsTestPointVM(this, x, isAsLeftTest)));
        }

        #region Properties
        /// <summary>
        /// The actual percent uncertainty
        /// </summary>
        public double? Uncertainty {
            get { return Model.Uncertainty.Actual; }
            set {
                if (value != Model.Uncertainty.Actual) {
                    Model.Uncertainty.Actual = value;
                    RaisePropertyChanged(() => Uncertainty);
                }
            }
        }

        /// <summary>
        /// The format string for the uncertainty
        /// </summary>
        public string UncertaintyFormatString {
            get { return Model.Uncertainty.Format; }
        }
        #endregion Properties

        /// <summary>
        /// Recalculates the Uncertainty and other questions related to the Test Points
        /// </summary>
        public void Recalculate() {
            var equipmentUncertainty = Equipment?.Uncertainty;
            // Both series and reference standard deviations are pooled, so the worst single spread
            // from either side drives the uncertainty.
            var standardDeviations = TestPoints.Where(tp => tp.Summary.SeriesStandardDeviation.HasValue).Select(tp => tp.Summary.SeriesStandardDeviation)
                .Concat(TestPoints.Where(tp => tp.Summary.ReferenceStandardDeviation.HasValue).Select(tp => tp.Summary.ReferenceStandardDeviation));
            // This is the root-sum-square of the equipment uncertainty and 2.8 times the largest
            // standard deviation; for example, 3 and 1 give the square root of 9 + 7.84, about
            // 4.10. Without equipment uncertainty or any standard deviation, the result is null.
            var calcUncertainty =
                (equipmentUncertainty.HasValue && standardDeviations.Any()
                ? Math.Pow(Math.Pow(equipmentUncertainty.Value, 2) + Math.Pow(2.8 * standardDeviations.Max().Value, 2), 0.5)
                : (double?)null);

            Uncertainty = calcUncertainty;
            
            base.BaseViewModel.RefreshMessages();
        }

        /// <summary>
        /// An empty list is returned when TestPoints is null, so callers can enumerate without a
        /// null check.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => TestPoints?.ToList<BaseValidatingViewModel>() ?? Enumerable.Empty<BaseValidatingViewModel>().ToList();

        /// <summary>
        /// called to save the test point data when navigating away to or closing the certificate
        /// </summary>
        public override void Save() {
            // the test points save when something is done to them
            return;
        }

        #region IDisposable Support
        /// <summary>
        /// Each test point is disposed before the collection is cleared, so no child keeps its
        /// parent reference.
        /// </summary>
        protected override void Dispose(bool isDisposing) {
            base.Dispose(isDisposing);

            Model = null;
            TestPoints.ToList().ForEach(r => r.Dispose());
            TestPoints.Clear();
        }
        #endregion
    }
}
