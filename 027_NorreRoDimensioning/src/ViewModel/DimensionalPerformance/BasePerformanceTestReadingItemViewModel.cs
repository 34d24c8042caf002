/*
 * Base for a performance test reading that holds length, width and height sub-readings, reports
 * which of them gained focus, and takes its test values from one of the parent's two assessment
 * values. The constructor picks the source from isReadingForMinAssessment: the parent's TestValue
 * for minimum readings, MaxAssessmentTestValue otherwise. Each TestDimensionValueUpdated from that
 * source is routed to the matching sub-reading. Derived classes must set Length, Width and Height,
 * because both the update path and GetChildMessages use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance
{
	public abstract class BasePerformanceTestReadingItemViewModel : BaseDimensionTestReadingItemViewModel
	{
		#region Properties

		public event DimensionGotFocusHandler DimensionGotFocus;

		/// <summary>
		/// Handler signature for DimensionGotFocus; it carries the reading and which of its three
		/// dimensions gained focus.
		/// </summary>
		public delegate void DimensionGotFocusHandler(BasePerformanceTestReadingItemViewModel reading, DimensionType dimensionType);

		private bool isHeightFocused;

		public bool IsHeightFocused
		{
			get { return this.isHeightFocused; }
			set
			{
				// The event fires only on a false-to-true change and before the field is stored,
				// so handlers still see IsHeightFocused as false; setting true twice in a row
				// fires once.
				if ((this.IsHeightFocused != value) && value)
					this.OnDimensionGotFocus(this, DimensionType.Height);
				this.isHeightFocused = value;
				this.RaisePropertyChanged("IsHeightFocused");
			}
		}

		private bool isLengthFocused;

		public bool IsLengthFocused
		{
			get { return this.isLengthFocused; }
			set
			{
				if ((this.IsLengthFocused != value) && value)
					this.OnDimensionGotFocus(this, DimensionType.Length);
				this.isLengthFocused = value;
				this.RaisePropertyChanged("IsLengthFocused");
			}
		}

		/// <summary>
		/// Fixed at construction; it decides which parent value feeds this reading and whether Save
		/// puts it in the minimum or the maximum list.
		/// </summary>
		public bool IsReadingForMinAssessment { get; }

		private bool isWidthFocused;

		public bool IsWidthFocused
		{
			get { return this.isWidthFocused; }
			set
			{
				if ((this.IsWidthFocused != value) && value)
					this.OnDimensionGotFocus(this, DimensionType.Width);
				this.isWidthFocused = value;
				this.RaisePropertyChanged("IsWidthFocused");
			}
		}

		#endregion

		#region Constructor

		protected BasePerformanceTestReadingItemViewModel(BasePerformanceTestProcedureViewModel parentListener,
		                                                  bool isAsLeft, int testPointOrder,
		                                                  string unitOfMeasure, bool isReadingForMinAssessment)
			: base(parentListener, isAsLeft, testPointOrder, unitOfMeasure)
		{
			this.IsReadingForMinAssessment = isReadingForMinAssessment;
			if (isReadingForMinAssessment)
			{
				parentListener.TestValue.TestDimensionValueUpdated
				              += this.UpdateDimensionDimensionValue;
			}
			else
			{
				parentListener.MaxAssessmentTestValue.TestDimensionValueUpdated
				              += this.UpdateDimensionDimensionValue;
			}
		}

		#endregion

		#region Event Handlers

		public override IEnumerable<Message> GetChildMessages()
		{
			// Messages come in the order Length, Width, Height.
			return this.Length.Messages.Concat(this.Width.Messages).Concat(this.Height.Messages);
		}

		/// <summary>
		/// Copying the delegate to a local keeps the null check and the call on the same instance
		/// if a handler unsubscribes in between.
		/// </summary>
		protected virtual void OnDimensionGotFocus(BasePerformanceTestReadingItemViewModel reading, DimensionType dimensiontype)
		{
			var handler = this.DimensionGotFocus;
			handler?.Invoke(reading, dimensiontype);
		}

		#endregion

		#region Functions

		/// <summary>
		/// A null value is applied as 0 through GetValueOrDefault, and a DimensionType outside the
		/// three cases throws ArgumentOutOfRangeException.
		/// </summary>
		private void UpdateDimensionDimensionValue(DimensionType dimensionType, double? dimensionValue)
		{
			switch (dimensionType)
			{
				case DimensionType.Length:
					this.Length.UpdateTestValue(dimensionValue.GetValueOrDefault());
					break;

				case DimensionType.Width:
					this.Width.UpdateTestValue(dimensionValue.GetValueOrDefault());
					break;

				case DimensionType.Height:
					this.Height.UpdateTestValue(dimensionValue.GetValueOrDefault());
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(dimensionType), dimensionType, null);
			}
		}

		/// <summary>
		/// Lets a handler on a shared event act only for maximum readings; minimum readings return
		/// unchanged.
		/// </summary>
		protected void UpdateDimensionDimensionValueForMaxAssessment(DimensionType dimensionType, double? dimensionValue)
		{
			if (this.IsReadingForMinAssessment)
				return;

			this.UpdateDimensionDimensionValue(dimensionType, dimensionValue);
		}

		/// <summary>
		/// Counterpart of the method above: it applies the update only when this is a minimum
		/// reading.
		/// </summary>
		protected void UpdateDimensionDimensionValueForMinAssessment(DimensionType dimensionType, double? dimensionValue)
		{
			if (this.IsReadingForMinAssessment)
				this.UpdateDimensionDimensionValue(dimensionType, dimensionValue);
		}

		#endregion
	}
}
