/*
 * Wraps one carrier gas flow test point for editing, with typed values written straight into the
 * model. Each change to the display or flow value recomputes their difference and a Pass, Fail or
 * Na result against the limit of error. After each recompute, the owning CarrierGasFlowTestVM is
 * asked to refresh its overall result. Validation error and message updates go to that parent, and
 * Dispose drops the parent and model references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow;

namespace NorreRo.Titrator.ViewModels.CarrierGasFlow
{
	public class CarrierGasFlowTestPointVM : BaseValidatingViewModel, IDisposable
	{
		public CarrierGasFlowTestPointVM(TitratorBaseTestViewModel viewModel, CarrierGasFlowTestPoint model, bool isAsLeft)
		{
			Model = model;
			ParentVM = viewModel;
			// Both directions use one step size, taken from the value's format string.
			DisplayValueIncrement = DisplayValueDecrement = DisplayValueFormatString.GetMinValueFromStringFormat();
			FlowValueIncrement = FlowValueDecrement = FlowValueFormatString.GetMinValueFromStringFormat();
			// The as-cast passes null here unless the parent is a CarrierGasFlowTestVM.
			this.AddIsValidListener(ParentVM as CarrierGasFlowTestVM);
		}

		public TitratorBaseTestViewModel ParentVM { get; set; }
		
		private CarrierGasFlowTestPoint Model { get; set; }

		public Double? TestValue
		{
			get => Model.TestValue.Actual;
			set
			{
				if (value != Model.TestValue.Actual)
				{
					Model.TestValue.Actual = value;
					RaisePropertyChanged(() => TestValue);
				}
			}
		}
		
		public String TestValueFormatString => Model.TestValue.Format;

		public Double? DisplayValue
		{
			get => Model.DisplayValue.Actual;
			set
			{
				// The comparison is lifted, so assigning the same value, or null over null, raises
				// nothing and skips the recompute.
				if (value != Model.DisplayValue.Actual)
				{
					Model.DisplayValue.Actual = value;
					RaisePropertyChanged(() => DisplayValue);
					Recalculate();
				}
			}
		}

		public String DisplayValueFormatString => Model.DisplayValue.Format;

		public Double DisplayValueIncrement { get; }

		public Double DisplayValueDecrement { get; }

		public Double? FlowValue
		{
			get => Model.FlowValue.Actual;
			set
			{
				if (value != Model.FlowValue.Actual)
				{
					Model.FlowValue.Actual = value;
					RaisePropertyChanged(() => FlowValue);
					Recalculate();
				}
			}
		}

		public String FlowValueFormatString => Model.FlowValue.Format;
		
		public Double FlowValueIncrement { get; }

		public Double FlowValueDecrement { get; }
		
		public Double? Difference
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

		public String DifferenceFormatString => Model.Difference.Format;
		
		public Double? LimitOfError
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

		public String LimitOfErrorFormatString => Model.LimitOfError.Format;
		
		public IndicationResult Result => Model.Result;

		public Int32 TestPointOrder => Model.TestPointOrder;
		
		/// <summary>
		/// The difference is display minus flow, or null while either is missing. For example,
		/// display 10.5 and flow 10.2 give about 0.3, which passes a limit of 0.5.
		/// </summary>
		private void Recalculate()
		{
			Difference = DisplayValue.HasValue && FlowValue.HasValue ? DisplayValue.GetValueOrDefault() - FlowValue.GetValueOrDefault() : null;
			// A null difference gives Na. With a null LimitOfError the lifted <= is false, so the
			// point fails.
			Model.Result = Difference.HasValue ? (Math.Abs(Difference.Value) <= LimitOfError ? IndicationResult.Pass : IndicationResult.Fail) : IndicationResult.Na;
			// Result reads Model.Result, so the change is announced here before the parent
			// re-reads it.
			RaisePropertyChanged(() => Result);
			(ParentVM as CarrierGasFlowTestVM).RefreshResult();
		}
		
		#region Validation

		public override IEnumerable<Message> GetChildMessages()
		{
			// A test point has no child view models of its own to report messages from.
			return Enumerable.Empty<Message>();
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

		#region IDisposable

		/// <summary>
		/// References are cleared after base disposal so the parent and model are no longer held.
		/// </summary>
		protected override void Dispose(Boolean isDisposing)
		{
			base.Dispose(isDisposing);
			ParentVM = null;
			Model = null;
		}

		#endregion
	}
}
