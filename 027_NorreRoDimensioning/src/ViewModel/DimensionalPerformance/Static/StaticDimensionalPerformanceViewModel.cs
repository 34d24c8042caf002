/*
 * Screen model for the static dimensional performance test, built like the dynamic one but with no
 * location per reading. The constructor creates minimum readings and then maximum readings from
 * the procedure's two object tests in one Readings list and builds both assessment views over it.
 * Each reading's DimensionGotFocus is subscribed so the image follows the focused dimension. Save
 * splits readings by IsReadingForMinAssessment and turns them into test points with the
 * Reading-based creators supplied by the factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Static
{
	public class StaticDimensionalPerformanceViewModel : BasePerformanceTestProcedureViewModel
	{
		#region Fields

		/// <summary>
		/// These creators build plain Reading values, and the test point creator takes no location;
		/// Save hands both to every reading's ToModel.
		/// </summary>
		private readonly Func<string, double, double, IndicationResult, Reading> readingCreator;
		private readonly Func<bool, int, string, Reading, Reading, Reading, TestPoint<LocationOption>> testPointCreator;

		#endregion

		#region Constructors

		/// <summary>
		/// Public entry point that keeps the constructor private; it fixes the screen name and
		/// supplies the plain-reading model factories.
		/// </summary>
		public static StaticDimensionalPerformanceViewModel CreateStaticDimensionalPerformanceViewModel(
			BaseTestRunViewModel<DimensioningCertificate> baseViewModel, bool isAsLeft,
			PerformanceTestProcedure testProcedure)
		{
			return new StaticDimensionalPerformanceViewModel(baseViewModel, DimensioningTest.DimensionalPerformance.ToString(), isAsLeft,
			                                                 testProcedure, TestPoint<LocationOption>.InitializeTestPointForOption,
			                                                 Reading.InitializeReading);
		}

		private StaticDimensionalPerformanceViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
		                                              string screenName,
		                                              bool isAsLeft, PerformanceTestProcedure testProcedure,
		                                              Func<bool, int, string, Reading, Reading, Reading, TestPoint<LocationOption>>
		                                              	testPointCreator,
		                                              Func<string, double, double, IndicationResult, Reading> readingCreator)
			: base(baseViewModel, 1, screenName, isAsLeft, testProcedure)
		{
			this.readingCreator = readingCreator;
			this.testPointCreator = testPointCreator;
			var deviceConfiguration = this.CurrentCertificate.Device.Configuration;
			this.Readings = new ObservableCollection<BaseTestReadingItemViewModel>();
			// AddRange enumerates each lazy query once, creating and subscribing the readings,
			// with minimum readings before maximum ones.
			this.Readings.AddRange(this.InitializeReadings(testProcedure.MinimumObjectTest, deviceConfiguration, isAsLeft, true));
			this.Readings.AddRange(this.InitializeReadings(testProcedure.MaximumObjectTest, deviceConfiguration, isAsLeft,
			                                               false));
			this.InitializeMinAssessmentCollectionView(this.Readings);
			this.InitializeMaxAssessmentCollectionView(this.Readings);
			// A null dimension formats as an empty slot, giving the image with no dimension
			// highlighted.
			this.ImageUri = this.GetFormatedImageUri(null);

			// Only as-left runs raise the dimension notifications, and only after every reading
			// has subscribed to both test values.
			if (!isAsLeft)
				return;
			this.TestValue.RaiseAllDimensionsChanged();
			this.MaxAssessmentTestValue.RaiseAllDimensionsChanged();
		}

		#endregion

		#region Properties

		// ReSharper disable once MemberCanBePrivate.Global
		public override string TestName => DimensioningTest.DimensionalPerformance.ToString();

		// ReSharper disable once MemberCanBePrivate.Global
		public override string TestType => StaticDynamicOption.Static.ToString();

		#endregion

		#region Functions

		public override void Save()
		{
			// Cast throws InvalidCastException for any other item type; InitializeReadings adds
			// only StaticPerformanceReadingViewModel items.
			var readings = this.Readings.Cast<StaticPerformanceReadingViewModel>().ToList();
			// The first argument is the minimum-assessment test points and the second the maximum
			// ones.
			this.SaveCollectedData(readings.Where(x => x.IsReadingForMinAssessment)
			                               .Select(x => x.ToModel(this.testPointCreator, this.readingCreator)),
			                       readings.Where(x => !x.IsReadingForMinAssessment)
			                               .Select(x => x.ToModel(this.testPointCreator, this.readingCreator)));
		}

		/// <summary>
		/// Left empty: focus is handled by the private DimensionGotFocus handler, which also
		/// receives the dimension.
		/// </summary>
		protected override void FocusedPointChanged(BaseTestReadingItemViewModel reading)
		{
		}

		private void FocusedPointChanged(BasePerformanceTestReadingItemViewModel reading, DimensionType dimensionType)
		{
			this.ImageUri = this.GetFormatedImageUri(dimensionType);
		}

		private string GetFormatedImageUri(DimensionType? dimensionType)
		{
			// The inherited ImageResourcePath receives three arguments: test type, focused
			// dimension (empty when null) and test name.
			return string.Format(this.ImageResourcePath, this.TestType, dimensionType?.ToString() ?? "", this.TestName);
		}

		private IEnumerable<StaticPerformanceReadingViewModel> InitializeReadings(TestProcedure<LocationOption> testProcedure,
		                                                                          DimensioningConfiguration deviceConfiguration,
		                                                                          bool isAsLeft, bool readingsForMinAssessment)
		{
			// Deferred query: each enumeration builds and subscribes new readings, so the
			// constructor consumes it once through AddRange.
			return testProcedure.TestPoints.Select(x =>
			                                       {
			                                       	var reading = StaticPerformanceReadingViewModel.InitializeReading(
			                                       	                                                                  this,
				                                                                  testProcedure.SelectedEquipment.GetDimension(deviceConfiguration.UnitOfMeasure),
			                                       	                                                                  deviceConfiguration.Readability,
			                                       	                                                                  testProcedure.Tolerance,
			                                       	                                                                  isAsLeft,
			                                       	                                                                  readingsForMinAssessment,
			                                       	                                                                  x);
			                                       	reading.DimensionGotFocus += this.FocusedPointChanged;
			                                       	return reading;
			                                       });
		}

		#endregion
	}
}
