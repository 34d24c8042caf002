/*
 * Wraps one oven temperature stability test point for editing. Its properties read and write the
 * model's values directly and notify only on real changes. Entering either display value
 * recomputes the difference and the pass or fail result, then asks the parent
 * MeasuredOvenTemperaturesTestVM to refresh its overall result. Validation updates are forwarded
 * to the parent, and Dispose drops the parent and the model.
 */
using System;
using System.Collections.Generic;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;

namespace NorreRo.Titrator.ViewModels.MeasuredOvenTemperature
{
    public class TemperatureStabilityTestPointVM : BaseValidatingViewModel, IDisposable
    {
        public TemperatureStabilityTestPointVM(TitratorBaseTestViewModel viewModel, TemperatureStabilityTestPoint model, bool isAsLeft)
        {
            Model = model;
            ParentVM = viewModel;

            // Up and down steps are both the value GetMinValueFromStringFormat yields for the
            // field's format string.
            DisplayValueIncrement = DisplayValueDecrement = DisplayValueFormatString.GetMinValueFromStringFormat();
            DisplayValueAfterTimeIncrement = DisplayValueAfterTimeDecrement = DisplayValueAfterTimeFormatString.GetMinValueFromStringFormat();

            // The parent must be a MeasuredOvenTemperaturesTestVM for this call and Recalculate to
            // reach it; otherwise the cast yields null.
            AddIsValidListener(ParentVM as MeasuredOvenTemperaturesTestVM);
        }

        public TitratorBaseTestViewModel ParentVM { get; set; }

        private TemperatureStabilityTestPoint Model { get; set; }

        public double? TestValue
        {
            get => Model.TestValue.Actual;
            set
            {
                // Nullable comparison treats null as equal to null, so clearing an already empty
                // value raises nothing.
                if (value != Model.TestValue.Actual)
                {
                    Model.TestValue.Actual = value;
                    RaisePropertyChanged(() => TestValue);
                }
            }
        }

        public string TestValueFormatString => Model.TestValue.Format;

        public double? DisplayValue
        {
            get => Model.DisplayValue.Actual;
            set
            {
                if (value != Model.DisplayValue.Actual)
                {
                    Model.DisplayValue.Actual = value;

                    RaisePropertyChanged(() => DisplayValue);
                    Recalculate();
                }
            }
        }

        public string DisplayValueFormatString => Model.DisplayValue.Format;

        public double DisplayValueIncrement { get; }
        public double DisplayValueDecrement { get; }

        public double? DisplayValueAfterTime
        {
            get => Model.DisplayValueAfterTime.Actual;
            set
            {
                if (value != Model.DisplayValueAfterTime.Actual)
                {
                    Model.DisplayValueAfterTime.Actual = value;

                    RaisePropertyChanged(() => DisplayValueAfterTime);
                    Recalculate();
                }
            }
        }

        public string DisplayValueAfterTimeFormatString => Model.DisplayValueAfterTime.Format;

        public double DisplayValueAfterTimeIncrement { get; }
        public double DisplayValueAfterTimeDecrement { get; }

        public double? Difference
        {
            get => Model.Difference.Actual;
            set
            {
                if (value != Model.Difference.Actual)
                {
                    Model.Difference.Actual = value;
                    RaisePropertyChanged(() => Difference);
                }
            }
        }

        public string DifferenceFormatString => Model.Difference.Format;

        public double? LimitOfError
        {
            get => Model.LimitOfError.Actual;
            set
            {
                if (value != Model.LimitOfError.Actual)
                {
                    Model.LimitOfError.Actual = value;
                    RaisePropertyChanged(() => LimitOfError);
                }
            }
        }

        public string LimitOfErrorFormatString => Model.LimitOfError.Format;

        public IndicationResult Result => Model.Result;

        public int TestPointOrder => Model.TestPointOrder;

        /// <summary>
        /// Worked example: display 150.2 and after time 150.0 give a difference of 0.2, which
        /// passes a limit of 0.5, while a difference of -0.7 fails it. With either value missing
        /// the difference is null and the result is NotApplicable. With no limit the comparison is
        /// false, so the result is Fail.
        /// </summary>
        void Recalculate()
        {
            // Written through the Difference setter so its binding is notified.
            Difference = DisplayValue.HasValue && DisplayValueAfterTime.HasValue ? DisplayValue - DisplayValueAfterTime : null;

            Model.Result = Difference.HasValue ? Math.Abs(Difference.Value) <= LimitOfError ? IndicationResult.Pass : IndicationResult.Fail : IndicationResult.NotApplicable;
            RaisePropertyChanged(() => Result);

            (ParentVM as MeasuredOvenTemperaturesTestVM).RefreshResult();
        }

        #region validation

        /// <summary>
        /// A test point has no child view models, so it adds no messages of its own.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return new Message[] { };
        }

        /// <summary>
        /// Errors and messages are gathered by the parent, so updates are forwarded there; after
        /// disposal ParentVM is null and these calls do nothing.
        /// </summary>
        public override void UpdateParentErrors()
        {
            ParentVM?.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ParentVM?.UpdateParentMessages();
        }
        #endregion

        #region Dispose

        /// <summary>
        /// After disposal Model is null, so any property that reads it throws
        /// NullReferenceException.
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
