/*
 * Wraps one measured oven temperature point for editing. Each property reads or writes a value
 * held in the point's model, and raises a change notification only when that value really changes.
 * Editing the display or actual reading recomputes the difference and the Pass/Fail/Na result,
 * then asks the parent test view model to refresh its overall results. The parent also supplies
 * the Stromboli flag and receives error and message updates. Disposal drops both the parent and
 * model references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;
using NorreRo.Core.Models;

namespace NorreRo.Titrator.ViewModels.MeasuredOvenTemperature
{
    public class MeasuredOvenTemperaturesTestPointVM : BaseValidatingViewModel, IDisposable
    {
        /// <summary>
        /// The parent must be a MeasuredOvenTemperaturesTestVM, because IsStromboli, Recalculate
        /// and the valid listener all cast it to that type.
        /// </summary>
        public MeasuredOvenTemperaturesTestPointVM(TitratorBaseTestViewModel viewModel, MeasuredOvenTemperaturesTestPoint model, bool isAsLeft)
        {
            Model = model;
            ParentVM = viewModel;
            // Increment and decrement share one step, taken from the display value's format
            // string; the next line does the same for the actual value with its own format.
            DisplayValueIncrement = DisplayValueDecrement = DisplayValueFormatString.GetMinValueFromStringFormat();
            ActualValueIncrement = ActualValueDecrement = ActualValueFormatString.GetMinValueFromStringFormat();

            // listen to valid state changes when necessary here
            AddIsValidListener (ParentVM as MeasuredOvenTemperaturesTestVM);
        }

        #region Properties

        public bool IsStromboli { get { return (ParentVM as MeasuredOvenTemperaturesTestVM).IsStromboli; } }

        public TitratorBaseTestViewModel ParentVM { get; set; }

        private MeasuredOvenTemperaturesTestPoint Model { get; set; }

        public double? TestValue
        {
            get { return Model.TestValue.Actual; }
            set
            {
                // Nullable comparison treats null as equal to null, so clearing an already empty
                // value raises nothing and leaves the model alone.
                if (value != Model.TestValue.Actual)
                {
                    Model.TestValue.Actual = value;
                    RaisePropertyChanged(() => TestValue);
                }
            }
        }

        public string TestValueFormatString { get { return Model.TestValue.Format; } }

        public double? DisplayValue
        {
            get { return Model.DisplayValue.Actual; }
            set
            {
                if (value != Model.DisplayValue.Actual)
                {
                    Model.DisplayValue.Actual = value;
                    RaisePropertyChanged(() => DisplayValue);
                    // Only the display and actual setters call Recalculate; the Difference and
                    // LimitOfError setters store and notify only.
                    Recalculate();
                }
            }
        }

        public string DisplayValueFormatString { get { return Model.DisplayValue.Format; } }
        public double DisplayValueIncrement { get; }
        public double DisplayValueDecrement { get; }

        public double? ActualValue
        {
            get { return Model.ActualValue.Actual; }
            set
            {
                if (value != Model.ActualValue.Actual)
                {
                    Model.ActualValue.Actual = value;
                    RaisePropertyChanged(() => ActualValue);
                    Recalculate();
                }
            }
        }

        public string ActualValueFormatString { get { return Model.ActualValue.Format; } }
        public double ActualValueIncrement { get; }
        public double ActualValueDecrement { get; }

        public double? Difference
        {
            get { return Model.Difference.Actual; }
            set
            {
                if (value != Model.Difference.Actual)
                {
                    Model.Difference.Actual = value;
                    RaisePropertyChanged(() => Difference);
                }
            }
        }

        public string DifferenceFormatString { get { return Model.Difference.Format; } }

        public double? LimitOfError
        {
            get { return Model.LimitOfError.Actual; }
            set
            {
                if (value != Model.LimitOfError.Actual)
                {
                    Model.LimitOfError.Actual = value;
                    RaisePropertyChanged(() => LimitOfError);
                }
            }
        }

        public string LimitOfErrorFormatString { get { return Model.LimitOfError.Format; } }

        public IndicationResult Result { get { return Model.Result; } }

        public int TestPointOrder { get { return Model.TestPointOrder; } }

        #endregion

        #region Private Methods

        /// <summary>
        /// Derives the difference and verdict from the two readings and the limit, then pushes the
        /// change up so the test's overall result follows.
        /// </summary>
        private void Recalculate()
        {
            // Difference is assigned through its own setter, so it raises its notification only
            // when the value changes.
            Difference = (DisplayValue != null && ActualValue != null) ? (DisplayValue - ActualValue) : null;
            // Example: display 150.0 and actual 149.6 give a difference of about 0.4; a limit of
            // 0.5 gives Pass and a limit of 0.3 gives Fail. Either reading missing gives Na. A
            // null limit makes the lifted <= comparison false, so a present difference gives Fail.
            Model.Result = Difference == null ? IndicationResult.Na : Math.Abs(Difference.Value) <= LimitOfError ? IndicationResult.Pass : IndicationResult.Fail;  
            // Result has no setter, so its change is raised by hand. The parent is refreshed after
            // Model.Result is set because the parent's Result reads each point's Result.
            RaisePropertyChanged(() => Result);
            (ParentVM as MeasuredOvenTemperaturesTestVM).RefreshResult();
        }

        #endregion

        #region BaseValidatingViewModel Implementation

        /// <summary>
        /// A point has no child view models, so it adds no child messages; error and message
        /// updates are passed on to the parent instead.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages() { return Enumerable.Empty<Message>(); }

        public override void UpdateParentErrors() { ParentVM?.UpdateParentErrors(); }

        public override void UpdateParentMessages() { ParentVM?.UpdateParentMessages(); }

        #endregion

        #region IDisposable

        /// <summary>
        /// Base disposal runs first, then the references are dropped; after this, no property that
        /// reads Model or ParentVM may be used.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            ParentVM = null;
            Model = null;
        }

        #endregion
    }

}
