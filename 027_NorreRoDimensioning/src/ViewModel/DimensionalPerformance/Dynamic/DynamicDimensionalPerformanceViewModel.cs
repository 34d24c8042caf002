/*
 * Screen model for the dynamic dimensional performance test, where each test point carries a
 * location. The constructor turns the procedure's minimum-object and maximum-object test points
 * into reading view models in one Readings list, minimum readings first. It then groups both
 * assessment views by location and hooks each reading's DimensionGotFocus so the shown image
 * follows the focused dimension and location. Save splits Readings back by
 * IsReadingForMinAssessment and converts each reading through the two creator delegates supplied
 * by the factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Dynamic
{
	public class DynamicDimensionalPerformanceViewModel : BasePerformanceTestProcedureViewModel
	{
		#region Fields

		/// <summary>
		/// Both delegates are kept only for Save, which hands them to every reading's ToModel to
		/// rebuild the model objects; this reading creator yields OptionalReading values.
		/// </summary>
		private readonly Func<string, double, double, IndicationResult, bool, OptionalReading> readingCreator;
		private readonly Func<bool, int, LocationOption, string, OptionalReading, OptionalReading, OptionalReading, TestPoint<LocationOption>
			> testPointCreator;

		#endregion

		#region Constructor

		/// <summary>
		/// Public entry point that keeps the constructor private; it fixes the screen name and
		/// supplies the optional-reading model factories.
		/// </summary>
		public static DynamicDimensionalPerformanceViewModel CreateDynamicDimensionalPerformanceViewModel(
			BaseTestRunViewModel<DimensioningCertificate> baseViewModel, bool isAsLeft,
			PerformanceTestProcedure testProcedure)
		{
			return new DynamicDimensionalPerformanceViewModel(baseViewModel, DimensioningTest.DimensionalPerformance.ToString(), isAsLeft,
			                                                  testProcedure, TestPoint<LocationOption>.InitializeTestPointForOptionalReadings,
			                                                  OptionalReading.InitializeOptionalReading);
		}

		private DynamicDimensionalPerformanceViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
		                                               string screenName,
		                                               bool isAsLeft, PerformanceTestProcedure testProcedure,
		                                               Func<bool, int, LocationOption, string, OptionalReading, OptionalReading
		                                               	, OptionalReading, TestPoint<LocationOption>> testPointCreator,
		                                               Func<string, double, double, IndicationResult, bool, OptionalReading>
		                                               	readingCreator)
			: base(baseViewModel, 1, screenName, isAsLeft, testProcedure)
		{
			this.readingCreator = readingCreator;
			this.testPointCreator = testPointCreator;
			//Initialize Readings
			var deviceConfiguration = this.CurrentCertificate.Device.Configuration;
			this.Readings = new ObservableCollection<BaseTestReadingItemViewModel>();
			// AddRange enumerates the lazy query once, and that is when the readings are created
			// and subscribed; minimum readings are added before maximum ones.
			this.Readings.AddRange(this.InitializeReadings(testProcedure.MinimumObjectTest, deviceConfiguration, isAsLeft, true));
			this.Readings.AddRange(this.InitializeReadings(testProcedure.MaximumObjectTest, deviceConfiguration, isAsLeft,
			                                               false));
			// Both views are built over the same Readings list, and only after it is full.
			this.InitializeMinAssessmentCollectionView(this.Readings);
			this.InitializeMaxAssessmentCollectionView(this.Readings);

			// Only for as-left runs, and only once every reading has subscribed to the two test
			// values, both values raise their dimension notifications.
			if (isAsLeft)
			{
				this.TestValue.RaiseAllDimensionsChanged();
				this.MaxAssessmentTestValue.RaiseAllDimensionsChanged();
			}
			// With no dimension and no location both slots format as empty, which gives
			// .../Dimensioning/DimensionalPerformance/Dynamic.png.
			this.ImageUri = this.GetFormatedImageUri(null, null);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Slots: {0} test type, {1} focused dimension, {2} test name, {3} location; for example,
		/// Height with location X gives .../Dimensioning/DimensionalPerformance/DynamicHeightX.png.
		/// </summary>
		public override string ImageResourcePath => "/NorreRo.Core;component/Resources/Images/Dimensioning/{2}/{0}{1}{3}.png";

		// ReSharper disable once MemberCanBePrivate.Global
		public override string TestName => DimensioningTest.DimensionalPerformance.ToString();

		// ReSharper disable once MemberCanBePrivate.Global
		public override string TestType => StaticDynamicOption.Dynamic.ToString();

		#endregion

		#region Functions

		public override void Save()
		{
			// Cast throws InvalidCastException if Readings holds any other item type;
			// InitializeReadings adds only DynamicPerformanceReadingViewModel items.
			var readings = this.Readings.Cast<DynamicPerformanceReadingViewModel>().ToList();
			// The first sequence carries the minimum-assessment test points and the second the
			// maximum ones, each converted with the same two creators.
			this.SaveCollectedData(readings.Where(x => x.IsReadingForMinAssessment)
			                               .Select(x => x.ToModel(this.testPointCreator, this.readingCreator)),
			                       readings.Where(x => !x.IsReadingForMinAssessment)
			                               .Select(x => x.ToModel(this.testPointCreator, this.readingCreator)));
		}

		/// <summary>
		/// Left empty: focus is handled by the private DimensionGotFocus handler below, which also
		/// receives the dimension.
		/// </summary>
		protected override void FocusedPointChanged(BaseTestReadingItemViewModel reading)
		{
		}

		protected override void InitializeMaxAssessmentCollectionView(ObservableCollection<BaseTestReadingItemViewModel> readings)
		{
			base.InitializeMaxAssessmentCollectionView(readings);
			// The base grouping is cleared so that only the location grouping applies.
			this.MaxAssessmentReadings.GroupDescriptions.Clear();
			var pgd = new PropertyGroupDescription("LocationTranslation");
			this.MaxAssessmentReadings.GroupDescriptions.Add(pgd);
		}

		protected override void InitializeMinAssessmentCollectionView(
			ObservableCollection<BaseTestReadingItemViewModel> readings)
		{
			base.InitializeMinAssessmentCollectionView(readings);
			this.MinAssessmentReadings.GroupDescriptions.Clear();
			var pgd = new PropertyGroupDescription("LocationTranslation");
			this.MinAssessmentReadings.GroupDescriptions.Add(pgd);
		}

		protected override void TranslationsUpdated(object sender, EventArgs e)
		{
			base.TranslationsUpdated(sender, e);
			// Refresh regroups both views so group keys are read again from LocationTranslation
			// after translations change.
			this.MinAssessmentReadings.Refresh();
			this.MaxAssessmentReadings.Refresh();
		}

		private void FocusedPointChanged(BasePerformanceTestReadingItemViewModel reading, DimensionType dimensionType)
		{
			// The as cast yields null for any other reading type, and the location slot is then
			// left empty.
			var dynamicPerformanceReadingViewModel = reading as DynamicPerformanceReadingViewModel;
			this.ImageUri = this.GetFormatedImageUri(dimensionType, dynamicPerformanceReadingViewModel?.LocationOption);
		}

		private string GetFormatedImageUri(DimensionType? dimensionType, LocationOption? location)
		{
			return string.Format(this.ImageResourcePath, this.TestType,
			                     dimensionType?.ToString() ?? "",
			                     this.TestName, location?.ToString() ?? "");
		}

		private IEnumerable<DynamicPerformanceReadingViewModel> InitializeReadings(
			TestProcedure<LocationOption> testProcedure, DimensioningConfiguration deviceConfiguration, bool isAsLeft,
			bool readingsForMinAssessment)
		{
			// Returns a deferred query; every enumeration would build and subscribe new readings,
			// so it must be consumed once.
			return testProcedure.TestPoints.Select(x =>
			                                       {
			                                       	var reading = DynamicPerformanceReadingViewModel.InitializeReading(
			                                       	                                                                   this,
				                                                                   testProcedure.SelectedEquipment.GetDimension(deviceConfiguration.UnitOfMeasure),
			                                       	                                                                   deviceConfiguration.Readability,
			                                       	                                                                   testProcedure.Tolerance,
			                                       	                                                                   isAsLeft,
			                                       	                                                                   readingsForMinAssessment,
			                                       	                                                                   x);
			                                       	// This subscription is what drives ImageUri when a
			                                       	// dimension field of this reading gains focus.
			                                       	reading.DimensionGotFocus += this.FocusedPointChanged;
			                                       	return reading;
			                                       });
		}

		#endregion
	}
}
