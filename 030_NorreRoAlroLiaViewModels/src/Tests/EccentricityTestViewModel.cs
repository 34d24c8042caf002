/*
 * Drives the eccentricity test screen of a certificate. It holds one test load, builds reading
 * points from a weighing-platform layout, measures how far the readings spread from the load, and
 * writes that outcome into the certificate's eccentricity test for the as-found or as-left pass.
 * Setting the test load pushes the load and tolerance into every enabled reading, and each reading
 * calls back so the range and its result are raised again. With the substitution method on, the
 * SUB load's rounded substitution load becomes the test load, and the tolerance is half the
 * verification value. Changing sections, mid spans or individual load cells rebuilds the platform
 * and discards the entered readings.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Eccentricity;
using PRIRONOR.Certificates.ALROLIA.Models.Platform;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace NorreRo.AlroLia.ViewModels.Tests
{
	/// <summary>
	/// Screen model for one eccentricity test position. The nested types hold a platform position's
	/// near, mid and far readings, a single reading, a substitution load, and the substitution
	/// load's validation rules.
	/// </summary>
	public class EccentricityTestViewModel : AlroLiaTestLoadBaseTestViewModel
	{

      private double _testLoad;
      private bool _useSections;
      private bool _useMidSpans;
      private bool _useIndividualLoadCells;
      private bool _useSubstitutionMethod;
      /// <summary>
      /// Backing field of SubstitutionMethod, one of the three entries built into
      /// SubstitutionOptions.
      /// </summary>
      private EnumListItem<SubstitutionMethodOptions> _substitutionnMethod;
      /// <summary>
      /// Number of SUB loads. It is set to 1 whenever the substitution method is switched on,
      /// matching MinimumSUBLoads and MaximumSUBLoads.
      /// </summary>
      private int? _subLoadsValue;

      /// <summary>
      /// Layout that ResetReadings turns into PositionItems. It is replaced, never edited, each
      /// time UpdatePlatform runs.
      /// </summary>
      public Platform WeighingPlatform { get; set; }

      /// <summary>
      /// Format string for a tenth of the verification value of the range that holds the current
      /// test load. For example, a verification of 20 gives a step of 2 to format. Save uses it for
      /// every stored number display.
      /// </summary>
      public string VerificationDividedByTenFormatString
      {
         get
         {
            return (CurrentCertificate.Device.GetRange(TestLoad).Verification * 0.1).GetFormatString();
         }
      }



      /// <summary>
      /// Builds the screen in a fixed order. The collections are created first because the TestLoad
      /// and UseSubstitutionMethod setters touch Readings and SubstitutionLoads. The test load
      /// comes from the specification, the platform is built with that load, substitution loads are
      /// created and filled from the specification, and on the as-left pass the as-found load and
      /// substitution points are copied in.
      /// </summary>
      public EccentricityTestViewModel(EccentricityViewModel baseViewModel, int position)
         : base(baseViewModel, position)
      {
         // Stays false until the constructor's last step. It marks that setup is still running
         // while the setters fire.
         IsInitialized = false;
         // Created before TestLoad is first set, because the setter calls UpdateReadings, which
         // walks this collection. While it is empty, that walk does nothing.
         Readings = new ObservableCollection<PositionItem>();

         _useIndividualLoadCells = CurrentCertificate.Eccentricity.UseIndividualLoadCells;
         _useSections = CurrentCertificate.Eccentricity.UseSectionPositions;
         _useMidSpans = CurrentCertificate.Eccentricity.UseMidSpanPositions;

         // Setting zero through the property also fixes an initial readability and tolerance
         // before any specification value arrives.
         TestLoad = 0.0;

         SubstitutionOptions = new ObservableCollection<EnumListItem<SubstitutionMethodOptions>>();
         SubstitutionLoads = new ObservableCollection<SubstitutionLoadReading>();
         SubstitutionLoadTypes = new ObservableCollection<EnumListItem<SubstitutionLoadTypes>>();

         // Must run before UseSubstitutionMethod is set below. New substitution loads pick their
         // default type by looking it up in SubstitutionLoadTypes, and that list is filled here.
         UpdateSubstitutionList();

         // On the as-left pass the specification is skipped here. The load comes from the saved
         // as-found test further down instead.
         if (CurrentCertificate.CurrentOption != Options.AsLeft)
         {
            if (baseViewModel.CurrentCertificate.Specification.ShouldUse)
            {
               // Looks for the specification entry whose test point equals this screen's position.
               // If there is none, the load stays zero unless the as-found override below applies.
               var spec = CurrentCertificate.Specification.EccentricityTestPoints.FirstOrDefault(x => x.TestPoint == position);

               if (spec != null)
               {
                  TestLoad = spec.TestLoad;
                  // The specification tolerance is used only for customer specifications.
                  // Otherwise the tolerance that the TestLoad setter derived stays in place.
                  if (IsCustomerSpecification)
                     Tolerance = spec.Tolerance;
               }

               // A specification-wide as-found eccentricity load, when present, overrides the
               // per-point load.
               if (CurrentCertificate.Specification.EccentricityTestLoadAsFound != null)
                  TestLoad = CurrentCertificate.Specification.EccentricityTestLoadAsFound.Value;

            }
         }

         // Builds the readings after the test load is known, because each ReadingItem copies the
         // parent's test load and tolerance when it is created.
         UpdatePlatform();

         // Setting the property creates the two substitution loads when the method is on. The
         // specification assignments below rely on those loads existing; with the method off the
         // list stays empty and they find nothing to fill.
         UseSubstitutionMethod = CurrentCertificate.Eccentricity.UseSubstitutionMethod;
         if (UseSubstitutionMethod)
         {
            if (CurrentCertificate.Eccentricity.Test.SubstitutionMethod != null)
               SubstitutionMethod = SubstitutionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Eccentricity.Test.SubstitutionMethod);
         }

         // Fills the substitution loads from the specification's as-found or as-left point list.
         // The list is chosen by the current option, and the step is skipped when the stored
         // option is as left.
         if (BaseViewModel.StoredOption != Options.AsLeft)
         {
            if (baseViewModel.CurrentCertificate.Specification.ShouldUse)
            {
               if (CurrentCertificate.CurrentOption == Options.AsFound)
               {
                  // Each specification point fills the substitution load with the same test point
                  // number; points with no matching load are ignored.
                  foreach (var asFoundPoint in baseViewModel.CurrentCertificate.Specification.EccentricitySubstitutionPoints.AsFoundPoints)
                     AssignSubstitutionPointFromSpec(asFoundPoint);
               }
               else
               {
                  foreach (var asLeftPoint in baseViewModel.CurrentCertificate.Specification.EccentricitySubstitutionPoints.AsLeftPoints)
                     AssignSubstitutionPointFromSpec(asLeftPoint);
               }
            }
         }
         // On the as-left pass the test load is taken from the saved as-found test, so both passes
         // use one load.
         if (CurrentCertificate.CurrentOption == Options.AsLeft)
         {
            var eccentricityTest = CurrentCertificate.Eccentricity.Test;
            if (eccentricityTest != null)
            {
               // Assigns a stored NumberDisplay to the double TestLoad, which runs the full setter
               // and updates every reading.
               TestLoad = eccentricityTest.TestLoadAsFound;
               if (UseSubstitutionMethod)
               {
                  // Copies the as-found substitution points into the loads with matching numbers,
                  // so the as-left pass starts from the as-found loads.
                  foreach (var asFoundPoint in eccentricityTest.SubstitutionPointsAnalysis.AsFound)
                  {
                     var substituteReading = SubstitutionLoads.FirstOrDefault(x => x.TestPoint == asFoundPoint.PointNumber);
                     if (substituteReading != null)
                     {
                        substituteReading.TestLoad = asFoundPoint.TestLoad;
                        substituteReading.LoadName = asFoundPoint.LoadName;
                        substituteReading.DeltaL = asFoundPoint.DeltaL;
                        substituteReading.MakeUpOfLoad = asFoundPoint.MakeUpLoad;
                     }
                  }
               }

            }

         }
         // Raised once more because the range, and so the step format, depends on the test load
         // settled above.
         RaisePropertyChanged(() => VerificationDividedByTenFormatString);
         // Set only after every step above, so anything that checks IsInitialized sees false
         // throughout setup.
         IsInitialized = true;
      }

      /// <summary>
      /// Copies load, name, DeltaL and make-up from one specification point onto the substitution
      /// load with the same test point number. It does nothing when no load has that number.
      /// </summary>
      private void AssignSubstitutionPointFromSpec(SubstitutionTestLoad eccentricitySpecPoint)
      {
         var substituteReading = SubstitutionLoads.FirstOrDefault(x => x.TestPoint == eccentricitySpecPoint.TestPoint);
         if (substituteReading != null)
         {
            substituteReading.TestLoad = eccentricitySpecPoint.TestLoad;
            substituteReading.LoadName = eccentricitySpecPoint.LoadName;
            substituteReading.DeltaL = eccentricitySpecPoint.DeltaL;
            substituteReading.MakeUpOfLoad = eccentricitySpecPoint.MakeUpLoad;
         }
      }

      /// <summary>
      /// The test load can be typed only when substitution is off, because otherwise it follows the
      /// SUB load's rounded substitution load.
      /// </summary>
      public bool IsTestLoadEnabled
      {
         get
         {
            return !UseSubstitutionMethod && IsEditingEnabled;
         }
      }

      /// <summary>
      /// Rebuilds both drop-down lists with translated captions. SubstitutionLoadTypes holds
      /// exactly two entries: the test-load type and the SUB type.
      /// </summary>
      private void UpdateSubstitutionList()
      {
         SubstitutionOptions.Clear();
         SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.Simple, Translations[SubstitutionMethodOptions.Simple.ToString()]));
         SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.Complex, Translations[SubstitutionMethodOptions.Complex.ToString()]));
         SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.HybridMethod, Translations[SubstitutionMethodOptions.HybridMethod.ToString()]));

         SubstitutionLoadTypes.Clear();
         SubstitutionLoadTypes.Add(new EnumListItem<SubstitutionLoadTypes>(PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.TestLoad, Translations[PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.TestLoad.ToString()]));
         // The SUB caption gets a trailing " 1", matching the single SUB load allowed by
         // MinimumSUBLoads and MaximumSUBLoads.
         SubstitutionLoadTypes.Add(new EnumListItem<SubstitutionLoadTypes>(PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.SUB, Translations[PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.SUB.ToString()] + " 1"));
      }

      /// <summary>
      /// Valid only when the base checks pass and every substitution load is valid. A null
      /// SubstitutionLoads list counts as invalid, while an empty one passes the All check.
      /// </summary>
      public override bool IsValid
      {
         get
         {
            if (base.IsValid && SubstitutionLoads != null)
               return SubstitutionLoads.ToList().All(x => x.IsValid);

            return false;
         }
      }

      /// <summary>
      /// Collects the messages of every substitution load so the screen can show them with its own.
      /// An empty or null list yields no messages.
      /// </summary>
      public override IEnumerable<Message> GetChildMessages()
      {
         if (SubstitutionLoads == null || SubstitutionLoads.Count <= 0)
            return Enumerable.Empty<Message>();

         return SubstitutionLoads.SelectMany(x => x.Messages);
      }


      /// <summary>
      /// Replaces all PositionItems with fresh ones built from the current platform, which drops
      /// any readings typed so far.
      /// </summary>
      private void ResetReadings()
      {
         Readings.Clear();

         // Positions numbered 0 are left out, so they get no readings, children or saved entries.
         var lst = WeighingPlatform.Axles.SelectMany(x => x.Positions).Where(x => x.PositionNumber != 0).Select(pos => new PositionItem(this, pos));

         foreach (var item in lst)
            Readings.Add(item);

         // Focus is reset because the controls it pointed at were just replaced.
         ResetFocus();
      }

      /// <summary>
      /// Rebuilds the platform from the certificate's section counts and this screen's three flags,
      /// announces the change, then recreates the readings from it.
      /// </summary>
      private void UpdatePlatform()
      {
         // A single platform uses only the first section count; every other platform type passes
         // all three counts.
         WeighingPlatform = CurrentCertificate.Eccentricity.PlatformType == PRIRONOR.Certificates.ALROLIA.Models.PlatformType.SinglePlatform
             ? new Platform(
                 CurrentCertificate.Eccentricity.NumberOfSections1,
                 UseIndividualLoadCells,
                 UseSections,
                 UseMidSpans,
                 Translations)
             : new Platform(
                 CurrentCertificate.Eccentricity.NumberOfSections1,
                 CurrentCertificate.Eccentricity.NumberOfSections2,
                 CurrentCertificate.Eccentricity.NumberOfSections3,
                 UseIndividualLoadCells,
                 UseSections,
                 UseMidSpans,
                 Translations);

         RaisePropertyChanged(() => WeighingPlatform);

         ResetReadings();
      }



      /// <summary>
      /// Pushes the current test load into each enabled near, mid and far reading and recomputes
      /// its verification steps. Disabled points have no ReadingItem and are skipped.
      /// </summary>
      protected sealed override void UpdateReadings()
      {
         Readings.ForEach(x =>
         {
            if (x.NearEnabled)
            {
               // The screen's tolerance overrides a reading's own only for customer
               // specifications.
               if (IsCustomerSpecification)
                  x.NearReading.Tolerance = Tolerance;

               x.NearReading.TestLoad = TestLoad;
               // Runs after the test load is set, because ResetVerification works from the
               // reading's current range and last load.
               x.NearReading.UpdateIncrementDecrement();
            }
            if (x.MidEnabled)
            {
               if (IsCustomerSpecification)
                  x.MidReading.Tolerance = Tolerance;

               x.MidReading.TestLoad = TestLoad;
               x.MidReading.UpdateIncrementDecrement();
            }
            if (x.FarEnabled)
            {
               if (IsCustomerSpecification)
                  x.FarReading.Tolerance = Tolerance;

               x.FarReading.TestLoad = TestLoad;
               x.FarReading.UpdateIncrementDecrement();
            }
         });
      }

      /// <summary>
      /// Creates the pair of substitution loads on first use: point 1 as a plain test load and
      /// point 2 as the SUB load. It then copies the SUB load's rounded substitution load, when
      /// set, into TestLoad.
      /// </summary>
      public void UpdateSubstitutionLoadsList()
      {
         if (SubstitutionLoads.Count == 0)
         {
            SubstitutionLoads.Add(new SubstitutionLoadReading(this, 1, false));
            SubstitutionLoads.Add(new SubstitutionLoadReading(this, 2, true));
         }
         // The first SUB load is the source of the test load; if none has a rounded value yet,
         // TestLoad keeps its value.
         var item = SubstitutionLoads.FirstOrDefault(y => y.IsSUBLoad);
         if (item != null)
         {
            if (item.SubstitutionLoadRounded != null)
            {
               TestLoad = item.SubstitutionLoadRounded.Value;
            }
         }
      }


      /// <summary>
      /// The load placed at every position. Setting it refreshes readability, the step format and
      /// the tolerance, then updates every reading.
      /// </summary>
      public double TestLoad
      {
         get
         {
            return _testLoad;
         }
         set
         {
            _testLoad = value;

            RaisePropertyChanged(() => TestLoad);
            // Readability is taken from the device for this load, so it can change when the load
            // moves into another range.
            Readability = CurrentCertificate.Device.GetReadability(_testLoad);
            RaisePropertyChanged(() => VerificationDividedByTenFormatString);


            // Under substitution the tolerance is half the verification value at this load, for
            // example 20 / 2.0 = 10. Otherwise it is the certificate's tolerance for the load.
            // UseSubstitutionMethod uses the same rule.
            Tolerance = UseSubstitutionMethod ? CurrentCertificate.Device.GetVerification(_testLoad) / 2.0 : CurrentCertificate.GetTolerance(_testLoad);

            // Runs last so the readings get the load and tolerance set above.
            UpdateReadings();
         }
      }

      /// <summary>
      /// A new tolerance changes the pass or fail outcome of the range, so both the range and its
      /// result are raised again.
      /// </summary>
      protected override void ToleranceUpdated()
      {
         base.ToleranceUpdated();

         RaisePropertyChanged(() => RangeOfResults);
         RaisePropertyChanged(() => RangeOfResultsResult);
      }

      /// <summary>
      /// Called by each ReadingItem after its reading changes, so the range, format and result are
      /// worked out again.
      /// </summary>
      public void ReadingChanged()
      {
         RaisePropertyChanged(() => RangeOfResults);
         RaisePropertyChanged(() => FormatString);
         RaisePropertyChanged(() => RangeOfResultsResult);
      }

      /// <summary>
      /// Largest distance from the test load to any enabled reading. The lowest and highest
      /// readings are taken across the mid, near and far points, and the larger of their two
      /// distances is returned. It is 0.0 when there are no positions.
      /// </summary>
      public double RangeOfResults
      {
         get
         {
            //Range of results must take into account from or far and mid.  Only enabled points will be considered
            if (Readings.Count > 0)
            {
               // The starting extremes lose to any real reading in the Math.Min and Math.Max calls
               // below.
               var min = double.MaxValue;
               var max = double.MinValue;

               // Only positions that created a reading object take part, because the filters check
               // for a non-null reading.
               if (Readings.Any(x => x.MidEnabled))
               {
                  min = Readings.Where(x => x.MidReading != null).Min(x => x.MidReading.Reading);
                  max = Readings.Where(x => x.MidReading != null).Max(x => x.MidReading.Reading);
               }
               if (Readings.Any(x => x.NearEnabled))
               {
                  min = Math.Min(min, Readings.Where(x => x.NearReading != null).Min(x => x.NearReading.Reading));
                  max = Math.Max(max, Readings.Where(x => x.NearReading != null).Max(x => x.NearReading.Reading));
               }
               if (Readings.Any(x => x.FarEnabled))
               {
                  min = Math.Min(min, Readings.Where(x => x.FarReading != null).Min(x => x.FarReading.Reading));
                  max = Math.Max(max, Readings.Where(x => x.FarReading != null).Max(x => x.FarReading.Reading));
               }

               // Example: test load 1000 with readings 998, 1001 and 1003 gives min 998 and max
               // 1003, so min2Test is 2, max2Test is 3, and the range is 3.
               var min2Test = Math.Abs(TestLoad - min);
               var max2Test = Math.Abs(max - TestLoad);


               return min2Test > max2Test ? min2Test : max2Test;
            }

            return 0.0;
         }
      }

      /// <summary>
      /// True when no reading of the first enabled kind failed and, under substitution, no non-SUB
      /// load failed. Kinds are checked in the order mid, near, far; once a kind is found, the
      /// later kinds are not looked at.
      /// </summary>
      public bool AllReadingsPassed
      {
         get
         {
            // Stays true when substitution is off or there are no loads, so it cannot fail the
            // result in those cases.
            var substituteResult = true;
            if (UseSubstitutionMethod)
            {
               if (SubstitutionLoads.Count > 0)
               {
                  substituteResult = SubstitutionLoads.Where(x => x.SelectedSubstitutionType.Value != PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.SUB).All(x => x.Result != IndicationResult.Fail);
               }
            }
            if (Readings.Count > 0)
            {
               if (Readings.Any(x => x.MidEnabled))
               {
                  return !Readings.Where(x => x.MidReading != null).Any(x => x.MidReading.Result == IndicationResult.Fail) && substituteResult;
               }
               if (Readings.Any(x => x.NearEnabled))
               {
                  return !Readings.Where(x => x.NearEnabled).Any(x => x.NearReading.Result == IndicationResult.Fail) && substituteResult;
               }
               if (Readings.Any(x => x.FarEnabled))
               {
                  return !Readings.Where(x => x.FarEnabled).Any(x => x.FarReading.Result == IndicationResult.Fail) && substituteResult;
               }
            }

            // With no positions, or no enabled point of any kind, nothing failed and the answer is
            // true.
            return true;
         }
      }

      /// <summary>
      /// Changing whether the statement shows also raises the range result, so bindings read it
      /// again.
      /// </summary>
      public override bool MPEStatementDisplayed
      {
         get
         {
            return base.MPEStatementDisplayed;
         }
         set
         {
            base.MPEStatementDisplayed = value;
            RaisePropertyChanged(() => RangeOfResultsResult);
         }
      }

      /// <summary>
      /// The outcome for the range of results. The getter also adds or removes the explanation
      /// message. It fails on an out-of-tolerance range, a failed non-SUB substitution load or a
      /// failed reading. It is NotSet when range and tolerance compare almost equal, and Pass
      /// otherwise.
      /// </summary>
      public IndicationResult RangeOfResultsResult
      {
         get
         {
            // A negative AlmostCompare of the tolerance against the range fails the test and
            // attaches the explanation.
            if (Tolerance.AlmostCompare(RangeOfResults) < 0)
            {
               // Because a getter adds this message, each read of this property may change
               // Messages; UpdateParentMessages raises that change.
               AddInfo("RangeOfResultsFailedExplanation");

               UpdateParentMessages();
               return IndicationResult.Fail;
            }
            // SUB loads are excluded because their deviation is carried over from the test-load
            // point, not judged on its own.
            if (UseSubstitutionMethod)
            {
               if (SubstitutionLoads.Where(x => x.SelectedSubstitutionType.Value != PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.SUB).Any(x => x.Result == IndicationResult.Fail))
               {
                  return IndicationResult.Fail;
               }
            }
            // These failures return without touching the explanation message, so one added by an
            // earlier read stays.
            if (!AllReadingsPassed)
            {
               return IndicationResult.Fail;
            }
            // Reached only when the range is within tolerance, so the range explanation no longer
            // applies.
            RemoveMessage("RangeOfResultsFailedExplanation");
            // Equal within the AlmostCompare margin is shown as not set rather than pass.
            if (Tolerance.AlmostCompare(RangeOfResults) == 0)
               return IndicationResult.NotSet;
            else
            {
               return IndicationResult.Pass;
            }
         }
      }

      /// <summary>
      /// One item per non-zero platform position, in the order the platform lists its axles and
      /// positions.
      /// </summary>
      public ObservableCollection<PositionItem> Readings { get; set; }

      /// <summary>
      /// Each of the three layout setters raises all flags, since the view enables them against
      /// each other. It then rebuilds the platform, which discards any entered readings.
      /// </summary>
      public bool UseSections
      {
         get
         {
            return _useSections;
         }
         set
         {
            _useSections = value;
            RaisePropertyChanged(() => UseSections);
            RaisePropertyChanged(() => UseMidSpans);
            RaisePropertyChanged(() => UseIndividualLoadCells);
            RaisePropertyChanged(() => SectionsOrMidSpansEnabled);

            UpdatePlatform();
         }
      }

      public bool UseMidSpans
      {
         get
         {
            return _useMidSpans;
         }
         set
         {
            _useMidSpans = value;
            RaisePropertyChanged(() => UseSections);
            RaisePropertyChanged(() => UseMidSpans);
            RaisePropertyChanged(() => UseIndividualLoadCells);
            RaisePropertyChanged(() => SectionsOrMidSpansEnabled);
            UpdatePlatform();
         }
      }

      /// <summary>
      /// Unlike the other two flags, this setter does not raise SectionsOrMidSpansEnabled, since
      /// that value does not depend on it.
      /// </summary>
      public bool UseIndividualLoadCells
      {
         get
         {
            return _useIndividualLoadCells;
         }
         set
         {
            _useIndividualLoadCells = value;
            RaisePropertyChanged(() => UseSections);
            RaisePropertyChanged(() => UseMidSpans);
            RaisePropertyChanged(() => UseIndividualLoadCells);
            UpdatePlatform();

         }
      }

      public bool SectionsOrMidSpansEnabled
      {
         get
         {
            return UseMidSpans || UseSections;
         }
      }

      /// <summary>
      /// The method can be picked only while editing, with substitution on, and before the as-found
      /// pass is done.
      /// </summary>
      public bool CanChangeSubstitutionMethod
      {
         get { return IsEditingEnabled && UseSubstitutionMethod && !AsFoundPerformed; }
      }

      /// <summary>
      /// Turns substitution on or off. When on, it fixes the SUB count at 1, creates the loads if
      /// needed and refreshes their rules; when off, it validates them again. Either way it resets
      /// the tolerance with the same rule as the TestLoad setter.
      /// </summary>
      public bool UseSubstitutionMethod
      {
         get
         {
            return _useSubstitutionMethod;
         }
         set
         {
            _useSubstitutionMethod = value;
            RaisePropertyChanged(() => UseSubstitutionMethod);
            RaisePropertyChanged(() => CanChangeSubstitutionMethod);

            if (UseSubstitutionMethod)
            {
               // Set before the loads are created, so the SUB count is already 1 when they appear.
               SUBLoadsValue = 1;
               UpdateSubstitutionLoadsList();
               // Raises Reading and DeltaL on each load, because their validation rules apply only
               // while substitution is on.
               SubstitutionLoads.ForEach(y =>
                  {
                     y.UpdateValidationRules();
                  });
            }
            else
            {
               // The loads are not removed when substitution is off; they are only validated again
               // against the rules that now apply.
               SubstitutionLoads.ForEach(y =>
                  {
                     y.Validate();
                  });
            }

            Tolerance = UseSubstitutionMethod ? CurrentCertificate.Device.GetVerification(_testLoad) / 2.0 : CurrentCertificate.GetTolerance(_testLoad);
            RaisePropertyChanged(() => IsTestLoadEnabled);
            // The test-load box's enabled state has just changed, so focus is reset to a usable
            // control.
            ResetFocus();
         }
      }

      /// <summary>
      /// Chosen substitution method. Validation runs after every assignment, including the one made
      /// in the constructor.
      /// </summary>
      public EnumListItem<SubstitutionMethodOptions> SubstitutionMethod
      {
         get
         {
            return _substitutionnMethod;
         }
         set
         {
            _substitutionnMethod = value;
            RaisePropertyChanged(() => SubstitutionMethod);
            this.ValidateProperty(() => SubstitutionMethod);
         }
      }

      public bool IsOIMLCertificate
      {
         get
         {
            return CurrentCertificate.VehicleScaleCertificateType.Value ==
                   VehicleScaleCertificateTypes.OIML;
         }
      }

      /// <summary>
      /// The minimum and maximum both return 1, so a single SUB load is allowed.
      /// </summary>
      public int MinimumSUBLoads
      {
         get { return 1; }
      }

      public int MaximumSUBLoads
      {
         get { return 1; }
      }

      /// <summary>
      /// Count of SUB loads shown on screen. UseSubstitutionMethod sets it to 1 when the method is
      /// turned on.
      /// </summary>
      public int? SUBLoadsValue
      {
         get
         {
            return _subLoadsValue;
         }
         set
         {
            _subLoadsValue = value;
            RaisePropertyChanged(() => SUBLoadsValue);
         }
      }

      public ObservableCollection<EnumListItem<SubstitutionMethodOptions>> SubstitutionOptions { get; set; }
      public ObservableCollection<SubstitutionLoadReading> SubstitutionLoads { get; set; }
      public ObservableCollection<EnumListItem<SubstitutionLoadTypes>> SubstitutionLoadTypes { get; set; }

      /// <summary>
      /// Selects the platform test point that matches the focused control. It walks from the newly
      /// focused element up through its parents and takes the first TargetedReading value it finds.
      /// If none is found, or the value is zero or negative, point 1 is selected.
      /// </summary>
      public void LocalKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
      {
         //determine which element in the focus chain claims a TargetedReading value
         //and select the matching test point on the platform

         int reading = 1; //default

         // If the new focus is not a DependencyObject, the cast gives null, the loop body never
         // runs, and the default of 1 is used.
         for (System.Windows.DependencyObject parent = e.NewFocus as System.Windows.DependencyObject; parent != null; parent = parent.GetParent())
         {
            if (TargetedReading.HasReadingSet(parent))
            {
               reading = TargetedReading.GetReading(parent);
               break;
            }
         }

         if (reading <= 0)//reading is invalid
            reading = 1;//set to 1.

         // The platform uses this number to select the test point for the focused control.
         WeighingPlatform.SelectedTestPoint = reading;
      }

      /// <summary>
      /// Editing is also turned off when the certificate skips ahead to service recommendations.
      /// </summary>
      public override bool IsEditingEnabled
      {
         get
         {
            return base.IsEditingEnabled && !CurrentCertificate.SkipToServiceRecommendations;
         }
      }

      /// <summary>
      /// Writes the screen into the certificate's eccentricity test: layout flags, tolerance,
      /// platform image, substitution method, then the range analysis and test load for the stored
      /// pass, each position's readings, and each substitution load.
      /// </summary>
      public override void Save()
      {
         var eccentricityTest = CurrentCertificate.Eccentricity.Test;
         eccentricityTest.Position = Position;
         eccentricityTest.UseIndividualLoadCells = UseIndividualLoadCells;
         eccentricityTest.UseSectionPositions = UseSections;
         eccentricityTest.UseMidSpanPositions = UseMidSpans;
         // The flags are copied to the certificate's eccentricity settings as well, so the next
         // screen's constructor starts with the same layout.
         CurrentCertificate.Eccentricity.UseIndividualLoadCells = UseIndividualLoadCells;
         CurrentCertificate.Eccentricity.UseSectionPositions = UseSections;
         CurrentCertificate.Eccentricity.UseMidSpanPositions = UseMidSpans;
         // Every number saved here uses the same format, a tenth of the verification value of the
         // current range.
         eccentricityTest.Tolerance = new NumberDisplay
         {
            Format = VerificationDividedByTenFormatString,
            ActualValue = Tolerance
         };

         eccentricityTest.PlatformImage = WeighingPlatform.ImageToStore;
         CurrentCertificate.Eccentricity.UseSubstitutionMethod = UseSubstitutionMethod;
         // SubstitutionMethod is read only under substitution, because it can be null when the
         // method was never chosen.
         if (UseSubstitutionMethod)
            eccentricityTest.SubstitutionMethod = SubstitutionMethod.Value;

         // Reading RangeOfResultsResult here can also add or remove the range explanation message.
         var analysisResult = new AnalysisResultReading
         {
            RangeOfResults = new NumberDisplay
            {
               Format = VerificationDividedByTenFormatString,
               ActualValue = RangeOfResults
            },
            Tolerance = new NumberDisplay
            {
               Format = VerificationDividedByTenFormatString,
               ActualValue = Tolerance
            },
            Result = RangeOfResultsResult
         };
         // The stored option decides whether the analysis and test load go to the as-found or the
         // as-left slots.
         if (BaseViewModel.StoredOption == Options.AsFound)
         {
            eccentricityTest.Analysis.AsFound = analysisResult;
            eccentricityTest.TestLoadAsFound = new NumberDisplay {
               Format = VerificationDividedByTenFormatString,
               ActualValue = TestLoad
               };
            eccentricityTest.DisplayNITPStatementAsFound = MPEStatementDisplayed;
         }
         else
         {
            eccentricityTest.Analysis.AsLeft = analysisResult;
            eccentricityTest.TestLoadAsLeft = new NumberDisplay {
               Format = VerificationDividedByTenFormatString,
               ActualValue = TestLoad
               };
            eccentricityTest.DisplayNITPStatementAsLeft = MPEStatementDisplayed;
         }
         // Positions and substitution loads choose their slots from the certificate's current
         // option, not from the stored option used above.
         Readings.ForEach(x => x.Save(eccentricityTest));
         if(UseSubstitutionMethod)
         {
            SubstitutionLoads.ForEach(x =>
               {
                  x.Save(eccentricityTest);
               });
            // Runs after every load has written its point, so the test works from this pass's full
            // set.
            eccentricityTest.AssignSubstitutionValues(BaseViewModel.StoredOption);
         }
      }


      /// <summary>
      /// Reloads the screen from the saved test. The saved layout flags are applied with a single
      /// UpdatePlatform call. Then the substitution loads and the position readings are restored in
      /// the order the comment below requires.
      /// </summary>
      public override void Restore()
      {
         base.Restore();
         var eccentricityTest = CurrentCertificate.Eccentricity.Test;
         // The test load always comes from the as-found value, so both passes restore the same
         // load, and the setter updates the tolerance.
         TestLoad = eccentricityTest.TestLoadAsFound;
         // The backing fields are written directly so the property setters do not rebuild the
         // platform three times; the single UpdatePlatform call below uses all three.
         _useIndividualLoadCells = eccentricityTest.UseIndividualLoadCells;
         _useSections = eccentricityTest.UseSectionPositions;
         _useMidSpans = eccentricityTest.UseMidSpanPositions;

         // The saved tolerance is restored only for customer specifications; otherwise the one
         // derived from the test load stays.
         if (IsCustomerSpecification)
         {
            Tolerance = eccentricityTest.Tolerance;
         }

         // Substitution is only ever switched on here, never off; a screen that already had it on
         // keeps it even if the saved settings do not.
         if (CurrentCertificate.Eccentricity.UseSubstitutionMethod)
         {
            UseSubstitutionMethod = CurrentCertificate.Eccentricity.UseSubstitutionMethod;
            SubstitutionMethod = SubstitutionOptions.FirstOrDefault(x => x.Value == eccentricityTest.SubstitutionMethod);
         }

         // The substitution loads restore before the readings: a load's setter sets the test load
         // again, which resets every reading to the load.
         SubstitutionLoads.ForEach(x =>
            {
               x.Restore(eccentricityTest, SubstitutionLoadTypes);
            });

         // Rebuilds the readings from the restored flags, and only then are the saved readings
         // copied in, so they land on the new items.
         UpdatePlatform();
         foreach (var position in Readings)
         {
            position.Restore(eccentricityTest);
         }

         // Set last, once the readings it refers to have been rebuilt and filled.
         IsFocusValid = true;
      }

      /// <summary>
      /// Returns a new list of the enabled reading objects on each call, in position order and
      /// near, mid, far within a position.
      /// </summary>
      public override List<BaseValidatingViewModel> Children
      {
         get
         {
            var children = new List<BaseValidatingViewModel>();
            foreach (var position in Readings)
            {
               if (position.NearEnabled)
                  children.Add(position.NearReading);
               if (position.MidEnabled)
                  children.Add(position.MidReading);
               if (position.FarEnabled)
                  children.Add(position.FarReading);
            }
            return children;

         }
      }

      /// <summary>
      /// Both overrides only raise Messages, so the screen reads its merged message list again.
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
      /// One platform position on the screen. It owns a ReadingItem for each weight the position
      /// defines, and an Enabled flag marks which of the three exist.
      /// </summary>
      public class PositionItem
      {
         private EccentricityTestViewModel TestViewModel { get; set; }

         public int PositionNumber { get; set; }
         public bool IsSectionPostion { get; set; }
         public ReadingItem NearReading { get; set; }
         public ReadingItem MidReading { get; set; }
         public ReadingItem FarReading { get; set; }

         public bool NearEnabled { get; set; }
         public bool MidEnabled { get; set; }
         public bool FarEnabled { get; set; }


         /// <summary>
         /// Section positions can carry near and far weights. Any position can carry a mid weight.
         /// A reading is created and attached only where a weight exists, and the matching flag
         /// records that.
         /// </summary>
         public PositionItem(EccentricityTestViewModel testViewModel, Position position)
         {
            TestViewModel = testViewModel;
            PositionNumber = position.PositionNumber;
            // Non-section positions never get near or far readings, so only their mid point can be
            // enabled.
            if (position is SectionPosition)
            {
               IsSectionPostion = true;
               var sectionPosition = position as SectionPosition;
               if (sectionPosition.NearWeight != null)
               {
                  NearReading = new ReadingItem(testViewModel)
                  {
                     TestPoint = sectionPosition.NearWeight.TestPoint
                  };
                  NearEnabled = true;

                  // Attached after TestPoint is set, so the reading is linked to its parent with
                  // its point number.
                  NearReading.AttachToParent();
               }
               else
               {
                  NearEnabled = false;
               }

               if (sectionPosition.FarWeight != null)
               {
                  FarReading = new ReadingItem(testViewModel)
                  {
                     TestPoint = sectionPosition.FarWeight.TestPoint
                  };
                  FarEnabled = true;
                  FarReading.AttachToParent();
               }
               else
               {
                  FarEnabled = false;
               }
            }
            else
            {
               NearEnabled = false;
               FarEnabled = false;
            }
            // The mid weight is checked for every position, section or not.
            if (position.MidWeight != null)
            {
               MidReading = new ReadingItem(testViewModel)
               {
                  TestPoint = position.MidWeight.TestPoint
               };

               MidEnabled = true;
               MidReading.AttachToParent();
            }
            else
            {
               MidEnabled = false;
            }
         }

         /// <summary>
         /// Writes this position's three readings into the test, adding an EccentricityPosition
         /// with this number if none exists. Disabled points are stored as null, so slots from an
         /// earlier save are cleared.
         /// </summary>
         public void Save(EccentricityTest test)
         {
            var eccentricityPosition = test.Positions.FirstOrDefault(x => x.PositionNumber == PositionNumber);
            if (eccentricityPosition == null)
            {
               eccentricityPosition = new EccentricityPosition { PositionNumber = PositionNumber };
               test.Positions.Add(eccentricityPosition);
            }

            // The value, deviation and tolerance are stored through GetReadingPoint, while the
            // result and manual result are copied as they stand.
            var nearAsFound = !NearEnabled ? null : new EccentricityReading
            {
               Reading = NearReading.GetReadingPoint(NearReading.Reading),
               Deviation = NearReading.GetReadingPoint(NearReading.Deviation),
               Tolerance = NearReading.GetReadingPoint(NearReading.Tolerance),
               Result = NearReading.Result,
               ManualResult = NearReading.ManualResult,
            };

            var midAsFound = !MidEnabled ? null : new EccentricityReading
            {
               Reading = MidReading.GetReadingPoint(MidReading.Reading),
               Deviation = MidReading.GetReadingPoint(MidReading.Deviation),
               Tolerance = MidReading.GetReadingPoint(MidReading.Tolerance),
               Result = MidReading.Result,
               ManualResult = MidReading.ManualResult,
            };

            var farAsFound = !FarEnabled ? null : new EccentricityReading
            {
               Reading = FarReading.GetReadingPoint(FarReading.Reading),
               Deviation = FarReading.GetReadingPoint(FarReading.Deviation),
               Tolerance = FarReading.GetReadingPoint(FarReading.Tolerance),
               Result = FarReading.Result,
               ManualResult = FarReading.ManualResult
            };

            // The as-found slots are filled when the certificate's current option is as found;
            // every other option fills the as-left slots.
            if (TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound || TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound)
            {
               eccentricityPosition.NearAsFound = nearAsFound;
               eccentricityPosition.MidAsFound = midAsFound;
               eccentricityPosition.FarAsFound = farAsFound;
            }
            else
            {
               eccentricityPosition.NearAsLeft = nearAsFound;
               eccentricityPosition.MidAsLeft = midAsFound;
               eccentricityPosition.FarAsLeft = farAsFound;
            }

         }



         /// <summary>
         /// The values of the pass the screen runs are restored (as found, or as left on the as-left
         /// screen). Readings are set after ManualResult so the result worked out from the reading
         /// takes the restored manual state into account.
         /// </summary>
         public virtual void Restore(EccentricityTest eccentricityTest)
         {
            var eccentricityPosition =
                eccentricityTest.Positions.FirstOrDefault(x => x.PositionNumber == PositionNumber);

            if (eccentricityPosition == null)
               return;
            // The pass is taken from the stored option, which picks which slots of the saved
            // position are read.
            var asLeft = TestViewModel.BaseViewModel.StoredOption == Options.AsLeft;
            var near = asLeft ? eccentricityPosition.NearAsLeft : eccentricityPosition.NearAsFound;
            var far = asLeft ? eccentricityPosition.FarAsLeft : eccentricityPosition.FarAsFound;
            var mid = asLeft ? eccentricityPosition.MidAsLeft : eccentricityPosition.MidAsFound;

            // Each point is restored only when the saved triple is non-null; otherwise the reading
            // keeps the value it was created with.
            if (near != null)
            {
               NearReading.ManualResult = near.ManualResult;
               NearReading.Reading = near.Reading;
               NearReading.Tolerance = near.Tolerance;
            }

            if (far != null)
            {
               FarReading.ManualResult = far.ManualResult;
               FarReading.Reading = far.Reading;
               FarReading.Tolerance = far.Tolerance;
            }

            if (mid != null)
            {
               MidReading.ManualResult = mid.ManualResult;
               MidReading.Reading = mid.Reading;
               MidReading.Tolerance = mid.Tolerance;
            }

         }


      }

      /// <summary>
      /// One near, mid or far reading. It takes its test load and customer tolerance from the
      /// parent and reports every change back so the range is worked out again.
      /// </summary>
      public class ReadingItem : AlroLiaWeighingReadingViewModel<EccentricityTestViewModel>
      {
         /// <summary>
         /// Copies the parent's state when created, so a reading built by UpdatePlatform matches
         /// the current test load at once.
         /// </summary>
         public ReadingItem(EccentricityTestViewModel testViewModel) : base(testViewModel)
         {
            TestLoad = testViewModel.TestLoad;
            if (testViewModel.IsCustomerSpecification)
               Tolerance = testViewModel.Tolerance;
         }

         /// <summary>
         /// The format always follows the tenth-verification step. The setter ignores the value
         /// passed in and applies the same step instead.
         /// </summary>
         public override string FormatString
         {
            get
            {
               return VerificationDividedByTen.GetFormatString();
            }
            set
            {
               base.FormatString = VerificationDividedByTen.GetFormatString();
            }
         }

         /// <summary>
         /// After the base handling, the parent is told so it raises the range, format and result.
         /// </summary>
         protected override void ReadingUpdated()
         {
            base.ReadingUpdated();
            TestViewModel.ReadingChanged();
         }

         /// <summary>
         /// Under substitution every reading uses the parent's tolerance, half the verification
         /// value; otherwise the base rule applies.
         /// </summary>
         public override void UpdateTolerance()
         {
            if (TestViewModel.UseSubstitutionMethod)
            {
               Tolerance = TestViewModel.Tolerance;
            }
            else
               base.UpdateTolerance();

         }

         public void UpdateIncrementDecrement()
         {
            ResetVerification();
         }

         /// <summary>
         /// Verification is the value of the current range. The range used for the tenth step is
         /// the one that holds the last load plus one such step, moved by RangeOffset. The
         /// decrement step always uses the current range's verification.
         /// </summary>
         protected override void ResetVerification()
         {
            Verification = CurrentCertificate.Device.GetVerification(CurrentRange);

            // Figure out which range we're in
            var range = CurrentCertificate.Device.GetRange(LastLoad + Verification * 0.1);
            // Example: verification 20 and last load 500 look up the range at 502. An offset of -1
            // or 1 moves to the previous or next range, and the same range is kept at either end.
            if (RangeOffset == -1)
               range = range.Previous ?? range;
            if (RangeOffset == 1)
               range = range.Next ?? range;
            VerificationDividedByTen = CurrentCertificate.Device.GetVerification(range) * 0.1;
            VerificationDividedByTenDecrement = Verification * 0.1;
         }
      }

      /// <summary>
      /// One substitution load. A plain test-load point measures DeltaL against its test load, and
      /// the SUB point works out a substitution load that drives the parent's test load.
      /// </summary>
      public class SubstitutionLoadReading : AlroLiaWeighingSubstitutionReadingViewModel<EccentricityTestViewModel>
      {
         /// <summary>
         /// The position becomes the TestPoint. SUB points keep their inherited test load; the
         /// test-load point starts at 0.0.
         /// </summary>
         public SubstitutionLoadReading(EccentricityTestViewModel testViewModel, int position, bool isSUBLoad)
            : base(testViewModel)
         {
            TestPoint = position;
            TestViewModel = testViewModel;
            IsSUBLoad = isSUBLoad;

            if (!IsSUBLoad)
               TestLoad = 0.0;

            // Default type from the parent's list. This needs SubstitutionLoadTypes to be filled
            // already, which the parent's constructor does first.
            SelectedSubstitutionType = AssingSubstitutionLoadType(IsSUBLoad);

            // Registers the parent to follow this load's validity.
            this.AddIsValidListener(testViewModel);
         }

         /// <summary>
         /// Every name assigned is also copied into MakeUpOfLoad, so a caller that wants a
         /// different make-up must set it afterwards.
         /// </summary>
         public override string LoadName
         {
            get
            {
               return base.LoadName;
            }
            set
            {
               base.LoadName = value;
               MakeUpOfLoad = LoadName;
            }
         }


         /// <summary>
         /// Always false, so substitution loads never show the tolerance deviation popup.
         /// </summary>
         public override bool DisplayToleranceDeviationPopup
         {
            get
            {
               return false;
            }
         }

         public override EnumListItem<SubstitutionLoadTypes> SelectedSubstitutionType
         {
            get
            {
               return base.SelectedSubstitutionType;
            }
            set
            {
               // A null choice falls back to this load's default type, so SelectedSubstitutionType
               // is not left null when its default exists in the list.
               if (value == null)
                  value = AssingSubstitutionLoadType(IsSUBLoad);
               base.SelectedSubstitutionType = value;
            }
         }

         private bool _isSUBLoad;
         public bool IsSUBLoad
         {
            get { return _isSUBLoad; }
            set
            {
               _isSUBLoad = value;
               RaisePropertyChanged(() => IsSUBLoad);
            }
         }

         /// <summary>
         /// Full format for a tenth of the device verification at this load's test load, for
         /// example 20 / 10.0 = 2.
         /// </summary>
         public override string FormatString
         {
            get
            {
               return (TestViewModel.CurrentCertificate.Device.GetVerification(TestLoad) / 10.0).GetFullFormatString();
            }
         }


         /// <summary>
         /// For the SUB point it returns the deviation handed over from the test-load point, and
         /// first derives the substitution load from it when a reading exists. For other points
         /// with DeltaL under substitution, it returns reading plus half verification minus DeltaL
         /// minus test load. In all other cases the base deviation is used.
         /// </summary>
         public override double Deviation
         {
            get
            {
               if (TestViewModel != null && TestViewModel.UseSubstitutionMethod && SelectedSubstitutionType != null && SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.SUB)
               {
                  // Example: reading 2000, current load verification 20, handed-over deviation 6
                  // gives 2000 + 10 - 6 = 2004. A zero reading leaves the substitution load alone,
                  // and this getter can change the parent's test load through the setter.
                  if (!Reading.AlmostEqual(0.0))
                     SubstitutionLoad = Reading + CurrentLoadVerification / 2.0 - SUBPointDeviation;

                  return SUBPointDeviation;
               }

               if (TestViewModel != null && TestViewModel.UseSubstitutionMethod)
               {
                  if (DeltaL.HasValue)
                  {
                     // Example: reading 1000, verification 20 (half is 10), DeltaL 4, test load
                     // 1000 gives 1000 + 10 - 4 - 1000 = 6.
                     var halfVerification = TestViewModel.CurrentCertificate.Device.GetRange(TestLoad).Verification / 2.0;
                     return Reading + halfVerification - DeltaL.Value - TestLoad;
                  }
               }

               return base.Deviation;
            }
         }

         /// <summary>
         /// When the value really changes, the parent's test load is set to the rounded
         /// substitution load, which updates every reading.
         /// </summary>
         public override double? SubstitutionLoad
         {
            get
            {
               return base.SubstitutionLoad;
            }
            set
            {
               var oldValue = SubstitutionLoad;
               base.SubstitutionLoad = value;
               // Compared with the old value so repeated Deviation reads with the same result do
               // not keep resetting the parent's readings.
               if(!value.AlmostEqual(oldValue))
                  TestViewModel.TestLoad = SubstitutionLoadRounded.Value;
            }
         }



         /// <summary>
         /// Picks the SUB or test-load entry from the parent's list; it returns null if that list
         /// has no such entry.
         /// </summary>
         private EnumListItem<SubstitutionLoadTypes> AssingSubstitutionLoadType(bool isSubLoad)
         {
            if (!isSubLoad)
            {
               return TestViewModel.SubstitutionLoadTypes.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.TestLoad);
            }
            else
               return TestViewModel.SubstitutionLoadTypes.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.SUB);
         }

         /// <summary>
         /// Writes this load into the current option's as-found or as-left point list, adding a
         /// point with this number if none exists. Numeric fields go through GetReadingPoint.
         /// </summary>
         public void Save(EccentricityTest test)
         {
            SubstitutionPointsReading substitutionPointsReading = null;
            var isFound = TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound;
            if (isFound)
            {
               substitutionPointsReading = test.SubstitutionPointsAnalysis.AsFound.FirstOrDefault(x => x.PointNumber == TestPoint);
            }
            else
            {
               substitutionPointsReading = test.SubstitutionPointsAnalysis.AsLeft.FirstOrDefault(x => x.PointNumber == TestPoint);
            }

            if (substitutionPointsReading == null)
            {
               substitutionPointsReading = new SubstitutionPointsReading();
               if (isFound)
                  test.SubstitutionPointsAnalysis.AsFound.Add(substitutionPointsReading);
               else
                  test.SubstitutionPointsAnalysis.AsLeft.Add(substitutionPointsReading);
            }

            substitutionPointsReading.LoadName = LoadName;
            substitutionPointsReading.MakeUpLoad = MakeUpOfLoad;
            // Stores the default type when none is selected.
            substitutionPointsReading.SubstitutionLoadType = SelectedSubstitutionType != null ? SelectedSubstitutionType.Value : AssingSubstitutionLoadType(IsSUBLoad).Value;
            substitutionPointsReading.Reading = GetReadingPoint(Reading);
            substitutionPointsReading.TestLoad = GetReadingPoint(TestLoad);
            // Optional values are written only when present, so a value saved earlier stays in the
            // record when the current one is null.
            if (DeltaL != null)
               substitutionPointsReading.DeltaL = GetReadingPoint(DeltaL.Value);
            if (SubstitutionLoad.HasValue)
               substitutionPointsReading.SubstitutionLoad = GetReadingPoint(SubstitutionLoad.Value);
            if (SubstitutionLoadRounded.HasValue)
               substitutionPointsReading.SubstitutionLoadRounded = GetReadingPoint(SubstitutionLoadRounded.Value);
            // Reading Deviation here can, for the SUB point, set the substitution load and so the
            // parent's test load.
            substitutionPointsReading.Deviation = GetReadingPoint(Deviation);
            substitutionPointsReading.Tolerance = GetReadingPoint(Tolerance);
            substitutionPointsReading.PointNumber = TestPoint;
            substitutionPointsReading.Result = Result;
         }

         /// <summary>
         /// The pass the screen runs reads its own list (as found, or as left on the as-left
         /// screen), as the positions' readings do. The stored name is written back when the point has none. The substitution load is restored
         /// before its rounded value and may change the parent's test load.
         /// </summary>
         public virtual void Restore(EccentricityTest eccentricityTest, IEnumerable<EnumListItem<SubstitutionLoadTypes>> _substitutionLoadTypes)
         {
            SubstitutionPointsReading currentSubstitutionLoad = null;
            if (TestViewModel.BaseViewModel.StoredOption != Options.AsLeft)
            {
               currentSubstitutionLoad = eccentricityTest.SubstitutionPointsAnalysis.AsFound.FirstOrDefault(x => x.PointNumber == TestPoint);
            }
            else
            {
               currentSubstitutionLoad = eccentricityTest.SubstitutionPointsAnalysis.AsLeft.FirstOrDefault(x => x.PointNumber == TestPoint);
            }

            // With no saved point for this number, the load keeps its current values.
            if (currentSubstitutionLoad == null)
               return;

            if (currentSubstitutionLoad.LoadName != null)
               LoadName = currentSubstitutionLoad.LoadName;

            currentSubstitutionLoad.LoadName = LoadName;

            // The test load is restored before the type and values, so the DeltaL raise from the
            // TestLoad setter happens first.
            TestLoad = currentSubstitutionLoad.TestLoad;

            if (currentSubstitutionLoad.SubstitutionLoadType != null)
               SelectedSubstitutionType = _substitutionLoadTypes.FirstOrDefault(
                   x => x.Value == currentSubstitutionLoad.SubstitutionLoadType);

            // Applied after LoadName, because the LoadName setter overwrites MakeUpOfLoad; a
            // stored make-up wins over the copied name.
            if (currentSubstitutionLoad.MakeUpLoad != null)
               MakeUpOfLoad = currentSubstitutionLoad.MakeUpLoad;
            if (currentSubstitutionLoad.Reading != null)
               Reading = currentSubstitutionLoad.Reading;
            if (currentSubstitutionLoad.DeltaL != null)
               DeltaL = currentSubstitutionLoad.DeltaL;
            if (currentSubstitutionLoad.Tolerance != null)
               Tolerance = currentSubstitutionLoad.Tolerance;
            // Restoring the value the load already holds leaves the parent's test load alone,
            // because the setter compares with the old value.
            if (currentSubstitutionLoad.SubstitutionLoad != null)
               SubstitutionLoad = currentSubstitutionLoad.SubstitutionLoad;
            if (currentSubstitutionLoad.SubstitutionLoadRounded != null)
               SubstitutionLoadRounded = currentSubstitutionLoad.SubstitutionLoadRounded;
         }

         /// <summary>
         /// A test-load point passes its new deviation to the SUB point numbered one higher. With
         /// the default pair, point 1 feeds point 2, and the SUB point uses it to work out its
         /// substitution load.
         /// </summary>
         protected override void RefreshDeviation()
         {
            base.RefreshDeviation();
            if (TestViewModel != null && SelectedSubstitutionType != null && SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.TestLoad)
            {
               var otherPoint = TestViewModel.SubstitutionLoads.FirstOrDefault(x => x.TestPoint == TestPoint + 1 && x.SelectedSubstitutionType.Value == PRIRONOR.Certificates.ALROLIA.Models.SubstitutionLoadTypes.SUB);
               if (otherPoint != null)
                  otherPoint.UpdateSUBReadingDeviation(Deviation);
            }
         }

         public override double TestLoad
         {
            get
            {
               return base.TestLoad;
            }
            set
            {
               base.TestLoad = value;
               // DeltaL's rule and its deviation formula depend on the test load, so DeltaL is
               // raised again whenever the load changes.
               RaisePropertyChanged(() => DeltaL);
            }
         }

         /// <summary>
         /// Raising these two properties makes the rules that depend on UseSubstitutionMethod run
         /// again.
         /// </summary>
         public void UpdateValidationRules()
         {
            RaisePropertyChanged(() => Reading);
            RaisePropertyChanged(() => DeltaL);
         }
      }


      /// <summary>
      /// Rules for a substitution load. Names and make-ups are capped at 40 characters. Indication
      /// and DeltaL limits apply only while the parent uses the substitution method.
      /// </summary>
      public class SubstitutionLoadViewModelValidator : BaseValidator<SubstitutionLoadReading>
      {
         public SubstitutionLoadViewModelValidator()
         {
            RuleFor(x => x.LoadName).Length(0, 40).WithMessage("SUBLoadLength");
            RuleFor(x => x.MakeUpOfLoad).Length(0, 40).WithMessage("MakeupLoadLength");
            // The test load is checked against the parent's maximum capacity.
            RuleFor(x => x.TestLoad).Must((vm, t) => t <= vm.TestViewModel.MaxCapacity).WithMessage("TestLoadValue");
            // Under substitution a reading must lie between the load's verification value and the
            // parent's maximum capacity, both included.
            RuleFor(x => x.Reading).Must((vm, t) => t >= vm.Verification && t <= vm.TestViewModel.MaxCapacity).When(y => y.TestViewModel.UseSubstitutionMethod).WithMessage("IndicationValue");
            // Only non-SUB loads are checked. Example: with verification 20, DeltaL 0 or 20
            // passes, while 25 or -1 fails.
            RuleFor(x => x.DeltaL).Must((vm, t) => t >= 0d && t <= vm.Verification).When(y => y.TestViewModel.UseSubstitutionMethod && !y.IsSUBLoad).WithMessage("DeltaLRange");
         }
      }



   }
}
