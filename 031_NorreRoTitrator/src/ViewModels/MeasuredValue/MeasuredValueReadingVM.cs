using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Titrator.ViewModels.MeasuredValue {
    /// <summary>
    /// One reading row of a test point: a paired reference and series value, written straight into
    /// the shared reading model, and ReadingChanged is raised so the owner can recalculate.
    /// </summary>
    public class MeasuredValueReadingVM : BaseValidatingViewModel, IDisposable {
        /// <summary>
        /// Event raised when a value of a reading changes
        /// </summary>
        public event EventHandler ReadingChanged;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="order">
        /// the order of the reading
        /// </param>
        /// <param name="viewModel">
        /// the parent viewmodel
        /// </param>
        /// <param name="model">
        /// the reading
        /// </param>
        public MeasuredValueReadingVM(int order, BaseValidatingViewModel viewModel, MeasuredValueTestPointReading model) {
            ReadingOrder = order;
            Model = model;
            ParentVM = viewModel;
            
            // Spinner steps come from the display format, so one click changes the value by
            // exactly one shown digit, and stepping matches what the user sees.
            ReferenceIncrement = ReferenceValueFormatString.GetMinValueFromStringFormat();
            ReferenceDecrement = ReferenceIncrement;

            SeriesIncrement = SeriesValueFormatString.GetMinValueFromStringFormat();
            SeriesDecrement = SeriesIncrement;

            // The listener is added only when the parent is a test point that sits under a
            // MeasuredValueTestVM, otherwise the null from the cast is passed on.
            AddIsValidListener(((ParentVM as MeasuredValueReadingsTestPointVM)?.ParentVM as MeasuredValueTestVM));
        }

        /// <summary>
        /// Order of the reading
        /// </summary>
        public int ReadingOrder { get; private set; }

        /// <summary>
        /// Order of the parent test point
        /// </summary>
        public int? TestPointOrder => (ParentVM as MeasuredValueReadingsTestPointVM)?.TestPointOrder;

        /// <summary>
        /// The parent viewmodel
        /// </summary>
        public BaseValidatingViewModel ParentVM { get; set; }

        /// <summary>
        /// The test point reading Model
        /// </summary>
        private MeasuredValueTestPointReading Model { get; set; }

        /// <summary>
        /// The increment amount for the reference value
        /// </summary>
        public double ReferenceIncrement { get; }

        /// <summary>
        /// The decrement amount for the reference value
        /// </summary>
        public double ReferenceDecrement { get; }

        /// <summary>
        /// The actual reference value
        /// </summary>
        public double? ReferenceValue {
            get { return Model.ReferenceValue.Actual; }
            set {
                // Equal values are skipped, null included, so a repeated binding write neither
                // raises the events nor starts a recalculation.
                if (value != Model.ReferenceValue.Actual) {
                    Model.ReferenceValue.Actual = value;
                    RaisePropertyChanged(() => ReferenceValue);
                    // ReadingChanged is raised after the model is updated, so handlers that read
                    // ReferenceValue see the new value.
                    RaiseReadingChanged();
                }
            }
        }

        /// <summary>
        /// The format string for the reference value
        /// </summary>
        public string ReferenceValueFormatString {
            get { return Model.ReferenceValue.Format; }
        }

        /// <summary>
        /// The increment amount for the series value
        /// </summary>
        public double SeriesIncrement { get; }

        /// <summary>
        /// The decrement amount for the series value
        /// </summary>
        public double SeriesDecrement { get; }

        /// <summary>
        /// The actual series value
        /// </summary>
        public double? SeriesValue {
            get { return Model.SeriesValue.Actual; }
            set {
                if (value != Model.SeriesValue.Actual) {
                    Model.SeriesValue.Actual = value;
                    RaisePropertyChanged(() => SeriesValue);
                    RaiseReadingChanged();
                }
            }
        }

        /// <summary>
        /// The format string for the series value
        /// </summary>
        public string SeriesValueFormatString {
            get { return Model.SeriesValue.Format; }
        }

        private void RaiseReadingChanged() {
            ReadingChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A clone is returned, so callers can't change the model this view model edits.
        /// </summary>
        public MeasuredValueTestPointReading ToModel() => (Model.Clone() as MeasuredValueTestPointReading);

        #region Errors
        public override void UpdateParentErrors() {
            ParentVM?.UpdateParentErrors();
        }

        public override void UpdateParentMessages() {
            ParentVM?.UpdateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();
        #endregion

        #region IDisposable Support
        /// <summary>
        /// The references are cleared after base disposal, so any later property access throws
        /// rather than acting on a stale model.
        /// </summary>
        protected override void Dispose(bool isDisposing) {
            base.Dispose(isDisposing);

            ParentVM = null;
            Model = null;
        }

        #endregion
    }
}
