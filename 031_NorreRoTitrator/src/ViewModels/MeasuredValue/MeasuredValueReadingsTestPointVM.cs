using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Titrator.ViewModels.MeasuredValue
{
    /// <summary>
    /// Test point model to perform the Measured Value test, Standards and Buffers
    /// </summary>
    public class MeasuredValueReadingsTestPointVM: BaseValidatingViewModel, IDisposable
    {
        #region "Constructor"
        /// <summary>
        /// Constructor
        ///</summary>
        public MeasuredValueReadingsTestPointVM(TitratorBaseTestViewModel viewModel,
            MeasuredValueReadingsTestPoint model, bool isAsLeft)
        {
            // Model is stored first because the Weight, Format and order properties read through
            // it.
            Model = model;
            ParentVM = viewModel;
            // The summary is created before the readings so ReadingChanged can recalculate it as
            // soon as a reading raises the event.
            Summary = new MeasuredValueSummaryReadingVM(this, isAsLeft ? model.AsLeftSummary : model.AsFoundSummary);
            Readings = new ObservableCollection<MeasuredValueReadingVM>(
                model.Readings.Select((m, i) =>
                {
                    // Renumbers the model readings from 1 by their position in the list and writes
                    // the order back into the model, replacing any stored order.
                    m.TestPointOrder = i + 1;
                    var r = new MeasuredValueReadingVM(m.TestPointOrder, this, isAsLeft ? m.AsLeftReading : m.AsFoundReading);
                    // Each subscription is removed in Dispose. Without that, disposed readings
                    // would keep this view model alive.
                    r.ReadingChanged += ReadingChanged;
                    return r;
                }
            ));
        }
        /// <summary>
        /// Event subscriber for reading changed
        /// </summary>
        private void ReadingChanged(object sender, EventArgs e)
        {
            // The summary is recalculated first so the parent test recalculates from an up-to-date
            // summary. The parent step runs only when the parent is a MeasuredValueTestVM.
            Summary?.Recalculate(Readings);
            (ParentVM as MeasuredValueTestVM)?.Recalculate();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Parent view model, used for dispatch error and messages
        /// </summary>
        public TitratorBaseTestViewModel ParentVM { get; set; }
        /// <summary>
        /// Backing Model
        /// </summary>
        private MeasuredValueReadingsTestPoint Model { get; set; }
        /// <summary>
        /// Weight
        /// </summary>
        public double? Weight
        {
            get { return Model.Weight.Actual; }
            set
            {
                //check if the new value is different
                if (value == Model.Weight.Actual) return;
                Model.Weight.Actual = value;
                RaisePropertyChanged(() => Weight);
            }
        }
        /// <summary>
        /// Weight - String format
        /// </summary>
        public string WeightFormatString { get { return Model.Weight.Format; } }
        /// <summary>
        /// Summary VM that holds the info for the summary of all readings, e.g: Average, Deviation and Result
        /// </summary>
        public MeasuredValueSummaryReadingVM Summary { get; private set; }
        /// <summary>
        /// Readings view models to be used when user edit the info in the Readings Grid during this test
        /// <remarks>Because we want to recalculate the summary when one of the readings changes</remarks>
        /// </summary>
        public ObservableCollection<MeasuredValueReadingVM> Readings { get; private set; }
        /// <summary>
        /// The  Model TestPointOrder
        /// </summary>
        public int TestPointOrder { get { return Model.TestPointOrder;} }
        #endregion

        #region Overrides of BaseValidatingViewModel

        /// <summary> The point is valid only when its readings are (each reading's reference and series values required). </summary>
        public override bool IsValid => base.IsValid && Readings.All(r => r.IsValid);

        public override System.Collections.Generic.IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            // Summary and Readings must be set. After Dispose they are null or empty, so this must
            // not be called then.
            var summaryMessages = Summary.Messages;
            var readingsMessages = Readings.SelectMany(r => r.Messages);
            return summaryMessages.Concat(readingsMessages);
        }

        public override void UpdateParentErrors()
        {
            ParentVM?.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ParentVM?.UpdateParentMessages();
        }

        #endregion


        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            ParentVM = null;
            Model = null;
            // Summary is disposed before it is cleared. Calling Dispose a second time would fail
            // on the null Summary.
            Summary.Dispose();
            Summary = null;
            // Iterates over a copy so the collection can be cleared afterwards. Each reading is
            // unsubscribed before it is disposed.
            Readings.ToList().ForEach(r =>
            {
                r.ReadingChanged -= ReadingChanged;
                r.Dispose();
            });
            Readings.Clear();
        }

    }
}
