/*
 * Drives one linearity test page, with one reading row per configured test load. Each row compares
 * the entered reading with its test load against a tolerance from IVerificationTolerancesProcess.
 * Editing a row's reading or load refreshes that row's deviation and result, and the row then
 * makes the parent re-raise ReadingsResult. Save writes the test and its rows into the
 * certificate's Linearity tests, matched by Position and TestPoint, and creates entries that are
 * missing. Restore reads them back the same way. The parent's Readability is pushed down into
 * every row.
 */
using NorreRo.CwPv.Calculations;
using NorreRo.CwPv.Models;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using ISFS.WPF.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Processes;
using TestLoad = NorreRo.CwPv.Models.TestLoad;

namespace NorreRo.CwPv.ViewModels.Tests
{
	public class LinearityTestViewModel : CwPvBaseTestViewModel
	{
		private readonly string _unitOfMeasure;
		private ILinearityCalculations _calculations;
		private ITechnicianInfo _techInfo;
		private double _readability;
		private IList<TestLoad> _loads { get; set; }
		public LinearityTestViewModel(BaseTestRunViewModel<ICwPvCertificate> baseViewModel, int position, IList<TestLoad> loads) : base(baseViewModel, position)
		{
			_loads = loads;
			// Readings must exist before Readability is assigned, because the Readability setter
			// walks the rows.
			Readings = new ObservableCollection<ReadingItem>();
			_unitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;
			// Readability comes from the first load; with no loads, the device readability at zero
			// load is used.
			Readability = _loads.FirstOrDefault() == null
				? CurrentCertificate.Device.GetReadability(0.0) : _loads.FirstOrDefault().Readability;
			ResetReadings();
		}

		private bool ToleranceUpdated { get; set; }

		public ILinearityCalculations Calculations
		{
			get { return _calculations ?? (_calculations = Proxy.Current.Get<ILinearityCalculations>()); }
		}
		public ITechnicianInfo TechInfo
		{
			get { return _techInfo ?? (_techInfo = Proxy.Current.Get<ITechnicianInfo>()); }
		}

		public virtual LinearityTest GetInitializedLinearityTest()
		{
			return new LinearityTest();
		}

		public virtual void StoreTestValues(LinearityTest test)
		{
			test.Order = Position;
			test.Result = ReadingsResult;
		}
		
		public override void Save()
		{
			var linTest = CurrentCertificate.Linearity.Tests.FirstOrDefault(x => x.Order == Position);
			if (linTest == null)
			{
				linTest = GetInitializedLinearityTest();
				CurrentCertificate.Linearity.Tests.Add(linTest);
			}
			StoreTestValues(linTest);

			// The readability is stored on the certificate itself, not on the test entry.
			CurrentCertificate.StaticTestReadability = Readability;
			// When there are fewer rows than stored readings, the stored list is cleared so that
			// points no longer shown are dropped; otherwise each row overwrites its own entry by
			// TestPoint.
			if (Readings.Count < linTest.Readings.Count)
			{
				linTest.Readings.Clear();
			}
			foreach (var reading in Readings)
			{
				reading.Save(linTest);
			}
		}

		public override void Restore()
		{
			base.Restore();
			// With no stored test for this Position, the rows keep the values built in the
			// constructor.
			var linTest = CurrentCertificate.Linearity.Tests.FirstOrDefault(x => x.Order == Position);
			if (linTest == null)
				return;

			foreach (var reading in Readings)
			{
				reading.Restore(linTest);
			}
		}

		public ObservableCollection<ReadingItem> Readings { get; set; }

		public override List<BaseValidatingViewModel> Children => Readings.ToList<BaseValidatingViewModel>();

		public virtual double MaximumDeviation
		{
			get 
			{ 
				// Largest absolute deviation over all rows, or 0 when there are no rows.
				return Readings != null && Readings.Count != 0
					? Readings.Max(x => Math.Abs(x.Deviation)) : 0;
			}
		}

		public double Readability
		{
			get { return _readability; }
			set
			{
				_readability = value;
				// Each row copies this value through ResetReadability, so changing it re-syncs
				// every row.
				Readings.ToList().ForEach(x => x.ResetReadingReadability());
			}
		}
		public string UnitOfMeasure
		{
			get { return _unitOfMeasure; }
		}

		protected virtual ReadingItem GetReading(TestLoad load)
		{
			return new ReadingItem(this, load);
		}

		public void ResetReadings()
		{
			Readings.Clear();
			var index = 0;
			foreach (var l in _loads)
			{
				// A load without a value is treated as 0.
				var load = l.Load.GetValueOrDefault();
				var reading = GetReading(l);
				Readings.Add(reading);
				reading.TestPoint = index + 1;
				reading.UnitOfMeasure = _unitOfMeasure;
				reading.Min = l.Min;
				reading.Max = l.Max;
				// Labels the point by its position in quarters: index 0 gives "0", index 1 gives
				// "25 %", and index 4 gives "100 %".
				reading.TargetApprox = index == 0 ? index.ToString() : (index / 4.0 * 100).ToString() + " %";
				// Setting TestLoad runs the row's setter chain, which updates the reading,
				// deviation, readability and tolerance. Reading is then set to the same value, so
				// the row starts with zero deviation.
				reading.TestLoad = load;
				reading.Reading = load;
				reading.TestLoadReadability = CurrentCertificate.Device.GetReadability(load);
				index++;
			}
		}

		private void UpdateDeviationResult()
		{
			RaisePropertyChanged(() => ReadingsResult);
		}

		public IndicationResult ReadingsResult
		{
			get
			{
				// This getter has a side effect on each read: it clears the warning message and
				// adds it back if any row's result is Warn.
				RemoveMessage("WarningMessage");

				if (Readings.Any(x => x.DeviationResult == IndicationResult.Warn))
				{
					AddWarning("WarningMessage");
				}

				// Warn rows still count as passing, and an empty list passes; only a Fail row
				// makes the whole test Fail.
				return Readings.All(reading => reading.DeviationResult != IndicationResult.Fail)
					? IndicationResult.Pass : IndicationResult.Fail;
			}
		}

		public override bool IsValid
		{
			get { return base.IsValid && Readings.All(x => x.IsValid); }
		}

		public class ReadingItem : CwPvWeighingReadingViewModel<LinearityTestViewModel>
		{
			private readonly LinearityTestViewModel _model;
			private double _testLoad;
			private double _testLoadReadability;
			private string _testLoadFormatString;
			private IVerificationTolerancesProcess _toleranceProcess;
			private double? _tolerance;

			private readonly TestLoad _load;

			public ReadingItem(LinearityTestViewModel model, TestLoad load) : base(model)
			{
				_model = model;
				_load = load;
			}

			public int TestPoint { get; set; }

			public double TestLoad
			{
				get { return _testLoad; }
				set
				{
					_testLoad = value;
					RaisePropertyChanged(() => TestLoad);
					RaisePropertyChanged(() => Deviation);
					TestLoadUpdated();
					// TestLoadUpdated runs first, so TestLoadReadability and the
					// ToleranceFormatString used for rounding already reflect the new load. The
					// tolerance is written to the field directly, bypassing the confirmation step
					// in the Tolerance setter.
					_tolerance = GetTolerance();
					RaisePropertyChanged(() => Tolerance);
				}
			}

			protected virtual void TestLoadUpdated()
			{
				Reading = TestLoad;
				RefreshDeviation();
				TestLoadReadability = CurrentCertificate.Device.GetReadability(TestLoad);
			}

			public double ToleranceReadability
			{
				// This is one tenth of the load readability, so the tolerance gets a finer format
				// than the load; a readability of 0.1 gives 0.01.
				get { return TestLoadReadability*.1; }
			}

			public string ToleranceFormatString
			{
				get { return ToleranceReadability.GetFormatString(); }
			}
	   
			public double TestLoadReadability 
			{
				get { return _testLoadReadability; }
				set
				{
					_testLoadReadability = value;
					RaisePropertyChanged(() => TestLoadReadability);
					TestLoadFormatString = TestLoadReadability.GetFormatString();
				}
			}

			protected override void ResetReadability()
			{
				Readability = _model.Readability;
			}

			public string TestLoadFormatString 
			{
				get { return _testLoadFormatString; }
				set
				{
					_testLoadFormatString = value;
					RaisePropertyChanged(() => TestLoadFormatString);
				}
			}

			private IVerificationTolerancesProcess ToleranceProcess
			{
				get { return _toleranceProcess ?? (_toleranceProcess = Proxy.Current.Get<IVerificationTolerancesProcess>()); }
			}

			private double? GetTolerance()
			{
				var readability = CurrentCertificate.Device.GetReadability(TestLoad);
				// The ratio is the load counted in readability steps: a load of 500 at readability
				// 0.5 gives 1000, and zero readability gives 0. The multiplier for that ratio,
				// device class, specification source and tolerance division is scaled back by the
				// readability and rounded to ToleranceFormatString. SpecificationSource and
				// ToleranceDivision must have values, or .Value throws.
				var ratio = readability == 0 ? 0 : TestLoad / CurrentCertificate.Device.GetReadability(TestLoad);

				return
					(ToleranceProcess.GetMultiplier(ratio, CurrentCertificate.DefaultDeviceClass, CurrentCertificate.SpecificationSource.Value,
						CurrentCertificate.ToleranceDivision.Value) * readability).RoundToNearest(ToleranceFormatString);
			}
			public double? Min { get; set; }
			public double? Max { get; set; }

			public double? ReadingMin
			{
				get
				{
					var mod = Max;
					if (mod != null)
						return 1 * mod.Value * -1;
					return null;
				}
			}

			public double? ReadingMax
			{
				get
				{
					// Returns twice Max, or null when no Max is set.
					var mod = Max;
					const int scaleFactor = 2;
					if (mod != null)
						return scaleFactor * mod.Value;
					return null;
				}
			}

			public string TargetApprox { get; set; }

			public bool Warned { get; set; }

			protected override void ReadingUpdated(double load)
			{
				base.ReadingUpdated(load);
				RefreshDeviation();
			}

			protected virtual void RefreshDeviation()
			{
				RaisePropertyChanged(() => Deviation);
				RaisePropertyChanged(() => DeviationResult);
				RaisePropertyChanged(() => AbsDeviation);
				// Notifies the parent, so its ReadingsResult and warning message follow this row.
				_model.UpdateDeviationResult();
			}

			public virtual double Deviation
			{
				get { return Reading - TestLoad; }
			}

			public double AbsDeviation
			{
				get { return Math.Abs(Deviation); }
			}

			public string UnitOfMeasure { get; set; }

			public IndicationResult DeviationResult
			{
				get
				{
					// A null tolerance counts as 0. A negative comparison means the tolerance is
					// below the absolute deviation and gives Fail, zero gives Warn, and positive
					// gives Pass; for example, a tolerance of 0.2 with a deviation of -0.3 fails.
					var compareTo = Tolerance.GetValueOrDefault().AlmostCompare(AbsDeviation);
					if (compareTo < 0)
						return IndicationResult.Fail;
					if (compareTo == 0)
						return IndicationResult.Warn;
					return IndicationResult.Pass;
				}
			}

			public double? Tolerance
			{
				get { 
					return _tolerance;
				}

				set {
					// A differing value is stored, and the certificate marked
					// StaticTolerancesUpdated, only once the parent's ToleranceUpdated flag is
					// set. While the flag is unset, the user is asked to verify the change, and
					// the callback sets the flag. The property change is raised in either case, so
					// the view re-reads the current tolerance.
					if (!value.AlmostEqual(_tolerance))
					{
						if(!_model.ToleranceUpdated)
						    ScreenEventManager.RaiseVerifyChange(Translations["TolerancesUpdated"], () => { _model.ToleranceUpdated = true; });
						if (_model.ToleranceUpdated)
						{
							_tolerance = value;
							CurrentCertificate.StaticTolerancesUpdated = true;
							RefreshDeviation();
						}
					RaisePropertyChanged(() => Tolerance);
				}
			}
		}

			protected LinearityReading GetInitializedReading()
			{
				return new LinearityReading();
			}

			protected virtual void StoreReadingValues(LinearityReading reading)
			{
				reading.TestPoint = TestPoint;
				reading.TestLoad = TestLoad;
				// Load, reading and deviation use the row's FormatString; the tolerance uses the
				// finer ToleranceFormatString.
				reading.TestLoad.Format = FormatString;
				reading.Value = Reading;
				reading.Deviation = Deviation;
				reading.Value.Format = FormatString;
				reading.Deviation.Format = FormatString;
				reading.Tolerance = Tolerance;
				reading.Tolerance.Format = ToleranceFormatString;
				reading.Result = DeviationResult;
				reading.Target = TargetApprox;
			}

			// Overridable for Validation
			public virtual void Save(LinearityTest test)
			{
				// Rows are matched to stored readings by TestPoint; a missing reading is created
				// and added before its values are written.
				var testReading = test.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);
				if (testReading == null)
				{
					testReading = GetInitializedReading();
					test.Readings.Add(testReading);
				}
				StoreReadingValues(testReading);
			}

			public virtual void Restore(LinearityTest test)
			{
				var testRow = test.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);
				if (testRow == null) return;
				// TestLoad is restored first because its setter resets Reading to the load. The
				// stored reading is applied afterwards in RestoreReadingPoint, so it is not
				// overwritten.
				TestLoad = testRow.TestLoad;
				RestoreReadingPoint(testRow);
			}

			protected virtual void RestoreReadingPoint(LinearityReading point)
			{
				Reading = point.Value;
			}

			public void ResetReadingReadability()
			{
				ResetReadability();
			}
		}
	}
}
