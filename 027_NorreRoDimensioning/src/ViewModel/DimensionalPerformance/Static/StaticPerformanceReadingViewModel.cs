/*
 * A static performance reading holds one test point's width, length and height sub-readings, built
 * from the stored model and turned back into a model on save. InitializeReading picks the as-left
 * or as-found stored reading, builds the view model, registers the parent and subscribes the
 * guarded update that matches the reading's assessment kind. ToModel passes the three sub-readings
 * back through the caller's creators.
 */
using System;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Static
{
	public class StaticPerformanceReadingViewModel : BasePerformanceTestReadingItemViewModel
	{
		#region Constructors

		private StaticPerformanceReadingViewModel(BasePerformanceTestProcedureViewModel parentListener,
		                                          Dimension testValue, Dimension tolerance, Dimension readability,
		                                          bool isAsLeft, int testPointOrder, string unitOfMeasure,
		                                          bool isReadingForMinAssessment, Reading width, Reading length, Reading height)
			: base(parentListener, isAsLeft, testPointOrder, unitOfMeasure, isReadingForMinAssessment)
		{
			// Each sub-reading takes the same component of testValue, tolerance and readability,
			// plus its own stored Reading.
			this.Height = DimensionReadingViewModel.InitializeReading(this, testValue.Height, tolerance.Height, unitOfMeasure,
			                                                          height, readability.Height);
			this.Width = DimensionReadingViewModel.InitializeReading(this, testValue.Width, tolerance.Width, unitOfMeasure,
			                                                         width, readability.Width);
			this.Length = DimensionReadingViewModel.InitializeReading(this, testValue.Length, tolerance.Length, unitOfMeasure,
			                                                          length, readability.Length);
		}

		#endregion

		#region Functions

		public TestPoint<LocationOption> ToModel(
			Func<bool, int, string, Reading, Reading, Reading, TestPoint<LocationOption>> testPointCreator,
			Func<string, double, double, IndicationResult, Reading> readingCreator)
		{
			// Sub-readings are passed to the creator in the order width, height, length, which
			// differs from the constructor's width, length, height order.
			return testPointCreator.Invoke(this.IsAsLeft, this.TestPointOrder, this.UnitOfMeasure,
			                               this.Width.ToModel(readingCreator), this.Height.ToModel(readingCreator),
			                               this.Length.ToModel(readingCreator));
		}

		public static StaticPerformanceReadingViewModel InitializeReading(StaticDimensionalPerformanceViewModel parentListener, Dimension testValue, Dimension readability, FormatableDimension tolerance, bool isAsLeft, bool isReadingForMinAssessment,
		                                                                  TestPoint<LocationOption> dimensionTestPoint)
		{
			// The chosen stored reading must be a DimensionReading, because the as cast gives null
			// otherwise and the Width access below would then throw.
			var dimensionReading = (isAsLeft ? dimensionTestPoint.AsLeftReading : dimensionTestPoint.AsFoundReading) as DimensionReading;
			// Tolerance is rebuilt as a Dimension from its decimal-cast components, given in the
			// order height, width, length.
			var reading = new StaticPerformanceReadingViewModel(parentListener, testValue,
			                                                    Dimension.CreateDimension((double)tolerance.Height,
			                                                                              (double)tolerance.Width,
			                                                                              (double)tolerance.Length), readability,
			                                                    isAsLeft, dimensionTestPoint.TestPointOrderNumber,
			                                                    dimensionTestPoint.UnitOfMeasure, isReadingForMinAssessment,
			                                                    dimensionReading.Width as Reading, dimensionReading.Length as Reading,
			                                                    dimensionReading.Height as Reading);
			// The parent is registered through AddIsValidListener before the reading is returned.
			reading.AddIsValidListener(parentListener);
			// The guarded method here matches the source the base constructor chose, since minimum
			// readings use TestValue and maximum readings use MaxAssessmentTestValue, so its check
			// always passes.
			if (isReadingForMinAssessment)
				parentListener.TestValue.TestDimensionValueUpdated += reading.UpdateDimensionDimensionValueForMinAssessment;
			else
				parentListener.MaxAssessmentTestValue.TestDimensionValueUpdated += reading.UpdateDimensionDimensionValueForMaxAssessment;
			return reading;
		}

		#endregion
	}
}
