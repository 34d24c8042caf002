/*
 * Backs the error-of-indication test screen, which has an increasing series of readings and an
 * optional decreasing series, plus a pass/fail choice for sensitivity at zero. Changing either
 * point count resizes and renumbers the reading collections through UpdateReadings, within the
 * certificate's minimum and maximum. The constructor fills each reading's test load from the
 * specification, from inspection data, or from the stored test. Save writes the counts, the
 * readings and the sensitivity into the as-found or as-left slot and sets the certificate's skip
 * flags from whether the test passed. Restore reads the stored values back.
 */
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.CLV.Models;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common;
using NorreRo.Common.Domain.Extensions;

namespace NorreRo.CLV.ViewModels.Tests
{
	public class ErrorOfIndicationTestViewModel : CLVBaseTestViewModel
	{
		/// <summary>
		/// Backing field for DecreasingTestPoints. The constructor writes it directly so that
		/// UpdateReadings runs only once.
		/// </summary>
		private int _decreasingTestPoints;

		private int _increasingTestPoints;

		/// <summary>
		/// Selected sensitivity-at-zero option. Null means nothing is selected, and EoiFailed then
		/// depends only on the readings.
		/// </summary>
		private EnumListItem<PassFail> _sensivityAtZero;

		/// <summary>
		/// MinTestPoints and MaxTestPoints are the inclusive bounds that UpdateReadings checks both
		/// point counts against.
		/// </summary>
		public int MinTestPoints => base.CurrentCertificate.MinErrorOfIndicationTestPoints;

		public int MaxTestPoints => base.CurrentCertificate.MaxErrorOfIndicationTestPoints;

		public ObservableCollection<EnumListItem<PassFail>> PassFailOptions
		{
			get;
			set;
		}

		/// <summary>
		/// Is true only when as-found was performed, the as-found error-of-indication strain is not
		/// skipped, and the run is not as-found only.
		/// </summary>
		public bool AlllowAsLeftChanges => AsFoundPerformed && !base.CurrentCertificate.SkipAsFoundErrorOfIndicationStrain && base.CurrentCertificate.OptionsPerformed != UniqueOption.AsFoundOnly;

		public ObservableCollection<ReadingItem> IncreasingReadings
		{
			get;
			set;
		}

		/// <summary>
		/// The setter rebuilds the readings at once. An out-of-range count is still stored, but it
		/// leaves the collections unchanged.
		/// </summary>
		public int IncreasingTestPoints
		{
			get
			{
				return _increasingTestPoints;
			}
			set
			{
				_increasingTestPoints = value;
				RaisePropertyChanged(() => IncreasingTestPoints);
				UpdateReadings();
			}
		}

		public bool PerformDecreasingTest
		{
			get;
			set;
		}

		public ObservableCollection<ReadingItem> DecreasingReadings
		{
			get;
			set;
		}

		public int DecreasingTestPoints
		{
			get
			{
				return _decreasingTestPoints;
			}
			set
			{
				_decreasingTestPoints = value;
				RaisePropertyChanged(() => DecreasingTestPoints);
				UpdateReadings();
			}
		}

		/// <summary>
		/// Lists the readings validated as children. Decreasing readings are included only while
		/// PerformDecreasingTest is set.
		/// </summary>
		public override List<BaseValidatingViewModel> Children
		{
			get
			{
				List<BaseValidatingViewModel> list = new List<BaseValidatingViewModel>();
				list.AddRange(from x in IncreasingReadings
				select (BaseValidatingViewModel)x);
				if (PerformDecreasingTest)
				{
					list.AddRange(from x in DecreasingReadings
					select (BaseValidatingViewModel)x);
				}
				return list;
			}
		}

		/// <summary>
		/// The same formatted text is used to add and to remove the message, so a later Pass
		/// selection clears exactly the error that a Fail selection added.
		/// </summary>
		private string MsgSensitivityZero => string.Format((base.Translations)["ConditionFailedStatement"], (base.Translations)["SensivityAtZero"]);

		public EnumListItem<PassFail> SensivityAtZero
		{
			get
			{
				return _sensivityAtZero;
			}
			set
			{
				_sensivityAtZero = value;
				// A Fail selection registers an error. Pass or null removes it.
				if (_sensivityAtZero != null && _sensivityAtZero.Value == PassFail.Fail)
				{
					AddError(MsgSensitivityZero);
				}
				else
				{
					RemoveMessage(MsgSensitivityZero);
				}
				RaisePropertiesChanged();
			}
		}

		private void RaisePropertiesChanged()
		{
			RaisePropertyChanged(() => EoiFailed);
			RaisePropertyChanged(() => SensivityAtZero);
		}

		/// <summary>
		/// Is true when sensitivity at zero is Fail, or when any reading in either collection has a
		/// Fail result.
		/// </summary>
		public bool EoiFailed
		{
			get
			{
				if (_sensivityAtZero == null || _sensivityAtZero.Value != PassFail.Fail)
				{
					return IncreasingReadings.Any((ReadingItem x) => x.Result == IndicationResult.Fail) || DecreasingReadings.Any((ReadingItem x) => x.Result == IndicationResult.Fail);
				}
				return true;
			}
		}

		public override bool IsValid
		{
			get
			{
				// ANDs the base validity with every reading's own validity. An empty or null
				// collection adds no condition.
				bool isValid = base.IsValid;
				if (IncreasingReadings != null && IncreasingReadings.Count > 0)
				{
					isValid &= IncreasingReadings.All(delegate(ReadingItem x)
					{
						return x.IsValid;
					});
				}
				if (DecreasingReadings != null && DecreasingReadings.Count > 0)
				{
					isValid &= DecreasingReadings.All(delegate(ReadingItem x)
					{
						return x.IsValid;
					});
				}
				return isValid;
			}
		}

		/// <summary>
		/// The point counts go into the backing fields and not through the setters, which avoids
		/// calling UpdateReadings before the collections and the option list are ready.
		/// </summary>
		public ErrorOfIndicationTestViewModel(BaseTestRunViewModel<ICLVCertificate> baseViewModel, int position, int increasingTestPoints, bool performDecreasingTest, int decreasingTestPoints)
			: base(baseViewModel, position)
		{
			IncreasingReadings = new ObservableCollection<ReadingItem>();
			DecreasingReadings = new ObservableCollection<ReadingItem>();
			_increasingTestPoints = increasingTestPoints;
			_decreasingTestPoints = decreasingTestPoints;
			PerformDecreasingTest = performDecreasingTest;
			PassFailOptions = new ObservableCollection<EnumListItem<PassFail>>();
			// Must run before any lookup of an option. During construction SensivityAtZero is
			// still null, so the initial choice comes from the stored as-left value, or from the
			// as-found value when that is null.
			UpdateTranslationsLocal();
			UpdateReadings();
			// Outside the as-left pass, specification loads take precedence when the specification
			// is in use. Otherwise inspection data is used when it is enabled and has points. In
			// all other cases the stored test points supply the load and the as-found tolerance.
			if (base.BaseViewModel.StoredOption != Options.AsLeft && base.BaseViewModel.CurrentCertificate.Specification.ShouldUse)
			{
				IncreasingReadings.ForEach(delegate(ReadingItem x)
				{
					// Readings are matched to specification points by TestPoint number. A reading
					// with no match keeps its default load.
					CLVSpecificationData.TestLoadSpecificationData testLoadSpecificationData = base.BaseViewModel.CurrentCertificate.Specification.ErrorOfIndicationPoints.FirstOrDefault((CLVSpecificationData.TestLoadSpecificationData y) => y.TestPoint == x.TestPoint);
					if (testLoadSpecificationData != null)
					{
						x.TestLoad = testLoadSpecificationData.TestLoad;
					}
				});
				DecreasingReadings.ForEach(delegate(ReadingItem x)
				{
					CLVSpecificationData.TestLoadSpecificationData testLoadSpecificationData = base.BaseViewModel.CurrentCertificate.Specification.ErrorOfIndicationPoints.FirstOrDefault((CLVSpecificationData.TestLoadSpecificationData y) => y.TestPoint == x.TestPoint);
					if (testLoadSpecificationData != null)
					{
						x.TestLoad = testLoadSpecificationData.TestLoad;
					}
				});
			}
			else if (base.BaseViewModel.StoredOption != Options.AsLeft && base.BaseViewModel.CurrentCertificate.InspectionData.UseInspectionData && base.BaseViewModel.CurrentCertificate.InspectionData.ErrorOfIndicationPoints.Count > 0)
			{
				IncreasingReadings.ForEach(delegate(ReadingItem x)
				{
					CLVSpecificationData.TestLoadSpecificationData testLoadSpecificationData = base.BaseViewModel.CurrentCertificate.InspectionData.ErrorOfIndicationPoints.FirstOrDefault((CLVSpecificationData.ErrorOfIndicationSpecificationData y) => y.TestPoint == x.TestPoint);
					if (testLoadSpecificationData != null)
					{
						x.TestLoad = testLoadSpecificationData.TestLoad;
					}
				});
				DecreasingReadings.ForEach(delegate(ReadingItem x)
				{
					CLVSpecificationData.TestLoadSpecificationData testLoadSpecificationData = base.BaseViewModel.CurrentCertificate.InspectionData.ErrorOfIndicationPoints.FirstOrDefault((CLVSpecificationData.ErrorOfIndicationSpecificationData y) => y.TestPoint == x.TestPoint);
					if (testLoadSpecificationData != null)
					{
						x.TestLoad = testLoadSpecificationData.TestLoad;
					}
				});
			}
			else
			{
				// This branch also covers the as-left pass and copies the as-found tolerance when
				// one was stored. It then replaces the sensitivity selection with the stored
				// as-found value.
				IncreasingReadings.ForEach(delegate(ReadingItem x)
				{
					ErrorOfIndicationTestPoint errorOfIndicationTestPoint = base.BaseViewModel.CurrentCertificate.ErrorOfIndication.Test.TestPoints.FirstOrDefault((ErrorOfIndicationTestPoint y) => y.TestPoint == x.TestPoint);
					if (errorOfIndicationTestPoint != null)
					{
						x.TestLoad = errorOfIndicationTestPoint.TestLoad;
						if (errorOfIndicationTestPoint.AsFound != null)
						{
							x.Tolerance = errorOfIndicationTestPoint.AsFound.Tolerance;
						}
					}
				});
				DecreasingReadings.ForEach(delegate(ReadingItem x)
				{
					ErrorOfIndicationTestPoint errorOfIndicationTestPoint = base.BaseViewModel.CurrentCertificate.ErrorOfIndication.Test.TestPoints.FirstOrDefault((ErrorOfIndicationTestPoint y) => y.TestPoint == x.TestPoint);
					if (errorOfIndicationTestPoint != null)
					{
						x.TestLoad = errorOfIndicationTestPoint.TestLoad;
						if (errorOfIndicationTestPoint.AsFound != null)
						{
							x.Tolerance = errorOfIndicationTestPoint.AsFound.Tolerance;
						}
					}
				});
				SensivityAtZero = PassFailOptions.FirstOrDefault((EnumListItem<PassFail> x) => x.Value == base.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsFound);
			}
		}

		/// <summary>
		/// Both parent-update hooks only signal that Messages changed, so that bound views re-read
		/// it.
		/// </summary>
		public override void UpdateParentErrors()
		{
			RaisePropertyChanged(() => Messages);
		}

		public override void UpdateParentMessages()
		{
			RaisePropertyChanged(() => Messages);
		}

		/// <summary>
		/// Flattens the messages of every reading in both collections into one list. Decreasing
		/// readings are included here even when PerformDecreasingTest is off.
		/// </summary>
		public override IEnumerable<Message> GetChildMessages()
		{
			List<Message> list = new List<Message>();
			if (IncreasingReadings != null && IncreasingReadings.Count > 0)
			{
				list.AddRange(from y in IncreasingReadings
				select y.Messages into y
				from x in y
				select x);
			}
			if (DecreasingReadings != null && DecreasingReadings.Count > 0)
			{
				list.AddRange(from z in DecreasingReadings
				select z.Messages into z
				from x in z
				select x);
			}
			return list;
		}

		private void UpdateTranslationsLocal()
		{
			// The current selection is preserved across rebuilding the option list. Only the enum
			// value is kept, because UpdateLists replaces the item instances.
			PassFail? currentSensivityAtZero = ((SensivityAtZero != null) ? new PassFail?(SensivityAtZero.Value) : (base.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsLeft ?? base.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsFound));
			UpdateLists();
			SensivityAtZero = (currentSensivityAtZero.HasValue ? PassFailOptions.FirstOrDefault((EnumListItem<PassFail> x) => x.Value == currentSensivityAtZero) : null);
		}

		private void UpdateLists()
		{
			// Clearing first keeps exactly two options, Pass and Fail, labelled with the current
			// translations.
			PassFailOptions.Clear();
			PassFailOptions.Add(new EnumListItem<PassFail>(PassFail.Pass, (base.Translations)[PassFail.Pass.ToString()]));
			PassFailOptions.Add(new EnumListItem<PassFail>(PassFail.Fail, (base.Translations)[PassFail.Fail.ToString()]));
		}

		private void UpdateReadings()
		{
			// Nothing changes unless the increasing count lies within the minimum and maximum.
			if (IncreasingTestPoints <= MaxTestPoints && IncreasingTestPoints >= MinTestPoints)
			{
				// Trims from the end. Removing at the index equal to the target count drops the
				// last surplus item each time, for example going from 7 readings to 5 removes
				// index 5 twice.
				while (IncreasingReadings.Count > IncreasingTestPoints)
				{
					IncreasingReadings.RemoveAt(IncreasingTestPoints);
				}
				// Surviving readings re-raise IsMaxReading and IsFirstOrLastReading, because those
				// depend on the counts that just changed.
				foreach (ReadingItem IncreasingReading in IncreasingReadings)
				{
					IncreasingReading.ReadingsUpdated();
				}
				while (IncreasingTestPoints > IncreasingReadings.Count)
				{
					int count = IncreasingReadings.Count;
					// New increasing readings are numbered consecutively from 1.
					IncreasingReadings.Add(new ReadingItem(this)
					{
						TestPoint = count + 1
					});
				}
				// The decreasing range is checked only while the decreasing test is performed. If
				// it is off, the decreasing collection is resized to DecreasingTestPoints
				// regardless of the bounds.
				if (!PerformDecreasingTest || (DecreasingTestPoints <= MaxTestPoints && DecreasingTestPoints >= MinTestPoints))
				{
					while (DecreasingReadings.Count > DecreasingTestPoints)
					{
						DecreasingReadings.RemoveAt(DecreasingTestPoints);
					}
					for (int i = 0; i < DecreasingReadings.Count; i++)
					{
						// Decreasing readings are numbered after the increasing ones. With 5
						// increasing and 3 decreasing, they get 6, 7 and 8, so renumbering is
						// required whenever the increasing count changes.
						DecreasingReadings[i].TestPoint = IncreasingTestPoints + i + 1;
						DecreasingReadings[i].ReadingsUpdated();
					}
					while (DecreasingTestPoints > DecreasingReadings.Count)
					{
						int decreasingNumber = DecreasingReadings.Count + 1;
						DecreasingReadings.Add(new ReadingItem(this)
						{
							TestPoint = decreasingNumber + IncreasingTestPoints,
							IsDecreasing = true
						});
					}
					ResetFocus();
				}
			}
		}

		public override void Save()
		{
			base.CurrentCertificate.ErrorOfIndication.IncreasingTestPoints = IncreasingTestPoints;
			base.CurrentCertificate.ErrorOfIndication.PerformDecreasing = PerformDecreasingTest;
			base.CurrentCertificate.ErrorOfIndication.DecreasingTestPoints = DecreasingTestPoints;
			// Stored points that no reading holds any more (after a count was lowered) are dropped.
			base.CurrentCertificate.ErrorOfIndication.Test.TestPoints.RemoveAll((ErrorOfIndicationTestPoint p) => !IncreasingReadings.Concat(DecreasingReadings).Any((ReadingItem x) => x.TestPoint == p.TestPoint));
			// Each reading finds or creates its stored point by TestPoint number and writes its
			// own reading into it.
			IncreasingReadings.ForEach(delegate(ReadingItem x)
			{
				x.Save(base.CurrentCertificate.ErrorOfIndication.Test);
			});
			DecreasingReadings.ForEach(delegate(ReadingItem x)
			{
				x.Save(base.CurrentCertificate.ErrorOfIndication.Test);
			});
			// The same condition as in ReadingItem.Save decides the slot, so the sensitivity and
			// the readings always land in the same as-found or as-left slot.
			if (base.CurrentCertificate.CurrentOption == Options.AsFound || (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && base.CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly))
			{
				base.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsFound = ((SensivityAtZero != null) ? new PassFail?(SensivityAtZero.Value) : null);
				// The skip flags mirror the stored test's Passed value. The chained assignment
				// copies the tests flag to both the strain-load and the performance flags.
				base.CurrentCertificate.SkipAsFoundTests = !base.CurrentCertificate.ErrorOfIndication.Test.Passed;
				base.CurrentCertificate.SkipAsFoundStrainLoad = (base.CurrentCertificate.SkipAsFoundPerformance = base.CurrentCertificate.SkipAsFoundTests);
			}
			else
			{
				base.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsLeft = ((SensivityAtZero != null) ? new PassFail?(SensivityAtZero.Value) : null);
				base.CurrentCertificate.SkipAsLeftTests = !base.CurrentCertificate.ErrorOfIndication.Test.Passed;
				base.CurrentCertificate.SkipAsLeftStrainLoad = (base.CurrentCertificate.SkipAsLeftPerformance = base.CurrentCertificate.SkipAsLeftTests);
			}
		}

		/// <summary>
		/// Saves normally and then forces the as-left skip flags on. The as-found skip flags are
		/// also forced on only when the current option is exactly AsFound.
		/// </summary>
		public override void FailScreen()
		{
			Save();
			base.CurrentCertificate.SkipAsLeftTests = true;
			base.CurrentCertificate.SkipAsLeftStrainLoad = (base.CurrentCertificate.SkipAsLeftPerformance = base.CurrentCertificate.SkipAsLeftTests);
			if (base.CurrentCertificate.CurrentOption == Options.AsFound)
			{
				base.CurrentCertificate.SkipAsFoundTests = true;
				base.CurrentCertificate.SkipAsFoundStrainLoad = (base.CurrentCertificate.SkipAsFoundPerformance = base.CurrentCertificate.SkipAsFoundTests);
			}
		}

		/// <summary>
		/// Reloads the saved readings of the pass this screen runs (as found, or as left on the
		/// as-left screen). A point without a result of that pass keeps its current reading and
		/// tolerance.
		/// </summary>
		public override void Restore()
		{
			base.Restore();
			// The pass is chosen by the base view model's stored option, while Save picks the slot
			// from the certificate's current option.
			bool asFound = base.BaseViewModel.StoredOption != Options.AsLeft;
			IncreasingReadings.ForEach(delegate(ReadingItem x)
			{
				ErrorOfIndicationTestPoint errorOfIndicationTestPoint = base.CurrentCertificate.ErrorOfIndication.Test.TestPoints.FirstOrDefault((ErrorOfIndicationTestPoint y) => y.TestPoint == x.TestPoint);
				if (errorOfIndicationTestPoint != null)
				{
					x.TestLoad = errorOfIndicationTestPoint.TestLoad;
					ErrorOfIndicationReading reading = asFound ? errorOfIndicationTestPoint.AsFound : errorOfIndicationTestPoint.AsLeft;
					if (reading != null)
					{
						x.Reading = reading.Reading;
						x.Tolerance = reading.Tolerance;
					}
				}
			});
			DecreasingReadings.ForEach(delegate(ReadingItem x)
			{
				ErrorOfIndicationTestPoint errorOfIndicationTestPoint = base.CurrentCertificate.ErrorOfIndication.Test.TestPoints.FirstOrDefault((ErrorOfIndicationTestPoint y) => y.TestPoint == x.TestPoint);
				if (errorOfIndicationTestPoint != null)
				{
					x.TestLoad = errorOfIndicationTestPoint.TestLoad;
					ErrorOfIndicationReading reading = asFound ? errorOfIndicationTestPoint.AsFound : errorOfIndicationTestPoint.AsLeft;
					if (reading != null)
					{
						x.Reading = reading.Reading;
						x.Tolerance = reading.Tolerance;
					}
				}
			});
			// When the stored value for the pass is null, no option matches and the selection
			// becomes null, which also clears the sensitivity error.
			SensivityAtZero = PassFailOptions.FirstOrDefault((EnumListItem<PassFail> x) => x.Value == (asFound ? base.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsFound : base.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsLeft));
		}

		public class ReadingItem : CLVWeighingReadingViewModel<ErrorOfIndicationTestViewModel>
		{
			public class ReadingItemValidator : BaseValidator<ReadingItem>
			{
				public ReadingItemValidator()
				{
					// The reading must lie between 0 and twice the maximum capacity of the
					// coarsest range. For a capacity of 500, that means 0 to 1000. The check
					// applies only while editing is enabled.
					base.RuleFor((ReadingItem x) => x.Reading).Must((ReadingItem vm, double f) => f >= 0.0 && f <= vm.TestViewModel.CurrentCertificate.Device.GetMaxCapacity(RangeOption.CoarsestRange) * 2.0).When((ReadingItem x) => x.IsEditingEnabled).WithMessage<ReadingItem, double>("Indication0To2Max");
					// The test load has the same range, but it is compared with almost-equal
					// tolerance, so values within rounding of 0 or of the upper bound pass. This
					// rule is checked even when editing is disabled.
					base.RuleFor((ReadingItem x) => x.TestLoad).Must((ReadingItem vm, double x) => vm.TestLoad.GreaterThanOrAlmostEqual(0.0) && vm.TestLoad.LessThanOrAlmostEqual(vm.TestViewModel.CurrentCertificate.Device.GetMaxCapacity(RangeOption.CoarsestRange) * 2.0)).WithMessage<ReadingItem, double>("WeightAppliedBetweenZeroAndCapacity");
				}
			}

			/// <summary>
			/// Is true for the first increasing point, and for the last decreasing point, which is
			/// the sum of both counts. With 5 and 3, those are points 1 and 8.
			/// </summary>
			public bool IsFirstOrLastReading => (!IsDecreasing && base.TestPoint == 1) || (IsDecreasing && base.TestPoint == base.TestViewModel.IncreasingTestPoints + base.TestViewModel.DecreasingTestPoints);

			/// <summary>
			/// Marks the last increasing point, for example point 5 of 5. Point 1 is excluded, so a
			/// one-point series has no max reading.
			/// </summary>
			public bool IsMaxReading => !IsDecreasing && 1 != base.TestPoint && base.TestPoint == base.TestViewModel.IncreasingTestPoints;

			public bool IsDecreasing
			{
				get;
				set;
			}

			public ReadingItem(ErrorOfIndicationTestViewModel testViewModel)
				: base(testViewModel)
			{
				// Registers the parent screen as a listener for this reading's validity.
				AddIsValidListener(base.TestViewModel);
			}

			/// <summary>
			/// Defaults to the verification format. When customFormatString is set and the value
			/// has more decimals than the test load, the value's own full format is used. For
			/// example, a load of 10.5 with a tolerance of 0.25 keeps both tolerance decimals.
			/// </summary>
			internal NumberDisplay GetReadingPoint(double value, bool customFormatString = false)
			{
				string formatString = base.VerificationFormatString;
				int fullDecimalCount = base.TestLoad.GetFullDecimalCount();
				if (customFormatString && value.GetFullDecimalCount() > fullDecimalCount)
				{
					formatString = value.GetFullFormatString();
				}
				return new NumberDisplay
				{
					Format = formatString,
					ActualValue = value
				};
			}

			/// <summary>
			/// Called by UpdateReadings after the counts change, because both flags are computed
			/// from the parent's counts.
			/// </summary>
			internal void ReadingsUpdated()
			{
				RaisePropertyChanged(() => IsMaxReading);
				RaisePropertyChanged(() => IsFirstOrLastReading);
			}

			/// <summary>
			/// A test point is looked up by TestPoint number and created when missing. IsDecreasing
			/// is written on every save, as a renumbered point may land on a number the other series
			/// stored. Each call replaces the whole as-found or as-left reading of that point.
			/// </summary>
			public void Save(ErrorOfIndicationTest test)
			{
				ErrorOfIndicationTestPoint errorOfIndicationTestPoint = test.TestPoints.FirstOrDefault((ErrorOfIndicationTestPoint x) => x.TestPoint == base.TestPoint);
				if (errorOfIndicationTestPoint == null)
				{
					errorOfIndicationTestPoint = new ErrorOfIndicationTestPoint
					{
						TestPoint = base.TestPoint
					};
					test.TestPoints.Add(errorOfIndicationTestPoint);
				}
				errorOfIndicationTestPoint.IsDecreasing = IsDecreasing;
				errorOfIndicationTestPoint.TestLoad = base.TestLoad;
				ErrorOfIndicationReading errorOfIndicationReading = new ErrorOfIndicationReading
				{
					Reading = GetReadingPoint(base.Reading),
					Deviation = GetReadingPoint(base.Deviation),
					Tolerance = GetReadingPoint(base.Tolerance, customFormatString: true),
					Result = base.Result
				};
				// Both flags together count as as-found unless the run is as-left only, in which
				// case the reading goes to the as-left slot.
				if (base.CurrentCertificate.CurrentOption == Options.AsFound || (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && base.CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly))
				{
					errorOfIndicationTestPoint.AsFound = errorOfIndicationReading;
				}
				else
				{
					errorOfIndicationTestPoint.AsLeft = errorOfIndicationReading;
				}
			}
		}
	}
}
