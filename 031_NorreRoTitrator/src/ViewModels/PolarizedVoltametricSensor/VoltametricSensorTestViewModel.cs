/*
 * Runs the polarized voltametric sensor test, which has two row lists: source input rows and
 * sensor input rows. The constructor builds the source rows first. It then builds one sensor row
 * per test point, pairs it with the source row whose test value nearly equals its own, and
 * subscribes it to that row's InputChanged event. When a source reading changes, the sensor row's
 * Average, Deviation and Result are raised again. Save writes the source results first and then
 * the sensor results. The two virtual factories let subclasses put in their own row types.
 */
using FluentValidation;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.PolarizedVoltametricSensor
{
    public class VoltametricSensorTestViewModel : BaseTestProcedureViewModel<SensorInputTestProcedure, TestPoint>
    {
        /// <summary>
        /// Uses the PolarizedVoltametricSensor setting as the screen name; subclasses choose theirs
        /// through the other constructor.
        /// </summary>
        public VoltametricSensorTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, bool isAsLeftTest, SensorInputTestProcedure testProcedure)
            : this(baseViewModel, position, TitratorSettingName.PolarizedVoltametricSensor.ToString(), isAsLeftTest, testProcedure)
        {
        }

        public VoltametricSensorTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, string screenName, bool isAsLeftTest, SensorInputTestProcedure testProcedure)
            : base(baseViewModel, position, screenName, isAsLeftTest, testProcedure)
        {
            // These empty collections are replaced by the two Initialize calls below.
            SensorInputReadings = new ObservableCollection<VoltametricSensorInputReading>();
            SourceInputReadings = new ObservableCollection<VoltametricSourceInputReading>();

            // The order matters: sensor rows look up their source rows, so building them first
            // would make First throw on an empty collection. The virtual factory calls made here
            // run before any derived constructor body.
            InitializeSourceInputReadings(TestProcedureModel);
            InitializeSensorInputReadings(TestProcedureModel);
        }

        public ObservableCollection<VoltametricSensorInputReading> SensorInputReadings
        {
            get;
            set;
        }

        public ObservableCollection<VoltametricSourceInputReading> SourceInputReadings
        {
            get;
            set;
        }

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // Builds a new list on each read, with the sensor rows first and the source rows
                // after them.
                return new List<BaseValidatingViewModel>(SensorInputReadings.Concat(SourceInputReadings.Cast<BaseValidatingViewModel>()));
            }
        }

        public override void Save()
        {
            // Both results go into the same procedure model, under the as-left or as-found slot
            // given by IsAsLeftTest.
            TestProcedureModel.StoreSourceInputTestResult(SourceInputReadings.Select(x => x.ToModel()), IsAsLeftTest);
            TestProcedureModel.StoreTestResult(SensorInputReadings.Select(x => x.ToModel()), IsAsLeftTest);
        }

        /// <summary>
        /// The delegates read the paired source row's positive and negative readings when they are
        /// called, so later edits to that row are seen.
        /// </summary>
        protected virtual VoltametricSensorInputReading GetSensorInputReading(TestPoint testPoint, SensorInputTestPointReading reading, VoltametricSourceInputReading matchingSourceReading)
        {
            return new VoltametricSensorInputReading(this, testPoint.TestPointOrder, testPoint.TestPointValue, testPoint.TestPointValue.Format, reading.ReadingValue, reading.Tolerance, reading.Tolerance.Format, reading.ReadingValue.Format, testPoint.UnitOfMeasure, () => matchingSourceReading.Reading.GetValueOrDefault(),
                                                         () => matchingSourceReading.NegativeVoltageReading.GetValueOrDefault());
        }

        protected virtual VoltametricSourceInputReading GetSourceInputReading(SourceInputTestPoint testPoint, SourceInputTestPointReading reading)
        {
            return new VoltametricSourceInputReading(this, testPoint.TestPointOrder, testPoint.TestPointValue, testPoint.TestPointValue.Format, reading.ReadingValue, reading.NegativeReading, reading.Tolerance, reading.Tolerance.Format, reading.ReadingValue.Format, testPoint.UnitOfMeasure, testPoint.ResistorUiDisplayValue, testPoint.ResistorCertifiedValue, testPoint.ResistorCertifiedValue.Format);
        }

        private void InitializeSensorInputReadings(SensorInputTestProcedure sensorInputTest)
        {
            SensorInputReadings = new ObservableCollection<VoltametricSensorInputReading>(sensorInputTest.TestPoints.Select(x =>
            {
                // Any reading that is not a SensorInputTestPointReading makes construction fail
                // with InvalidDataException.
                var sourceReading = (IsAsLeftTest ? x.AsLeftReading : x.AsFoundReading) as SensorInputTestPointReading;
                if (sourceReading == null)
                {
                    throw new InvalidDataException("Invalid type of reading - expecting SourceInputTestPointReading");
                }
                // Pairing uses a tolerant equality on the value. If nothing matches, First throws
                // InvalidOperationException; if several source rows match, the first one wins.
                var matchingSourceReading = SourceInputReadings.First(s => s.TestValue.AlmostEqual(x.TestPointValue));

                var retVal = GetSensorInputReading(x, sourceReading, matchingSourceReading);
                // The subscription is what makes the sensor row recalculate when the paired source
                // row's positive or negative reading is edited.
                matchingSourceReading.InputChanged += retVal.OnSourceValueChanged;

                return retVal;
            }
            ));
        }

        private void InitializeSourceInputReadings(SensorInputTestProcedure sensorInputTest)
        {
            // The ObservableCollection constructor enumerates the Select at once, so a bad reading
            // type throws during construction.
            SourceInputReadings = new ObservableCollection<VoltametricSourceInputReading>(sensorInputTest.SourceTestPoints.Select(x =>
              {
                  var sourceReading = (IsAsLeftTest ? x.AsLeftReading : x.AsFoundReading) as SourceInputTestPointReading;
                  if (sourceReading == null)
                  {
                      throw new InvalidDataException("Invalid type of reading - expecting SourceInputTestPointReading");
                  }
                  return GetSourceInputReading(x, sourceReading);
              }
                ));
        }
    }

    public class VoltametricSensorTestViewModelValidator : TitratorTestValidator<VoltametricSensorTestViewModel>
    {
        public VoltametricSensorTestViewModelValidator()
        {
        }
    }

    /// <summary>
    /// A sensor row whose Average is worked out from the two readings of its paired source row.
    /// </summary>
    public class VoltametricSensorInputReading : TitratorBaseReading
    {
        protected readonly Func<double> NegativeReading;
        protected readonly Func<double> PositiveReading;

        public VoltametricSensorInputReading(VoltametricSensorTestViewModel parentListener, int orderNbr, double testValue, string testValueFormatString, double reading, double tolerance, string toleranceFormatString, string readingFormatString, string unitOfMeasure, Func<double> positiveReading, Func<double> negativeReading)
    : base(parentListener, orderNbr, testValue, testValueFormatString, reading, tolerance, toleranceFormatString, readingFormatString, unitOfMeasure)
        {
            // A missing delegate is replaced by one that returns zero, so Average and Deviation
            // never call a null delegate.
            if (positiveReading != null)
            {
                PositiveReading = positiveReading;
            }
            else
            {
                PositiveReading = () => 0;
            }

            if (negativeReading != null)
            {
                NegativeReading = negativeReading;
            }
            else
            {
                NegativeReading = () => 0;
            }
            // The rounding precision comes from the test-value format; the amperometric subclass
            // replaces it with the reading format.
            AbsDeviationDecimalDigistCount = testValueFormatString.GetMinValueFromStringFormat().GetFullDecimalCount();
        }

        public virtual double Average
        {
            get
            {
                // Example: positive 1.234 and negative -1.238 give (1.234 + 1.238) / 2 = 1.236,
                // rounded to the stored digit count.
                return (Math.Abs((Math.Abs(PositiveReading()) + Math.Abs(NegativeReading())) / 2).RoundTo(AbsDeviationDecimalDigistCount));
            }
        }

        public override double Deviation
        {
            get
            {
                // The result is signed. Example: an Average of 1.236 and a reading of 1.230 give
                // 0.006; a reading of 1.240 gives -0.004.
                return Math.Abs(Average) - Math.Abs(Reading.GetValueOrDefault());
            }
        }

        /// <summary>
        /// The handler for the paired source row's InputChanged event; the sender and arguments are
        /// not used.
        /// </summary>
        public void OnSourceValueChanged(object sender, EventArgs e)
        {
            UpdateAverage();
        }

        public void UpdateAverage()
        {
            RaisePropertyChanged(() => Average);
            RaisePropertyChanged(() => Deviation);
            // Result, which comes from the base class, is raised again together with the values
            // computed here, so bindings refresh all three together.
            RaisePropertyChanged(() => Result);
        }

        public TestPoint ToModel()
        {
            // Deviation and Average are stored with the test-value format, not the reading format.
            return new TestPoint(OrderNbr, TestValue, TestValueFormatString, UnitOfMeasure, new SensorInputTestPointReading(Reading.GetValueOrDefault(), ReadingFormatString, Tolerance, ToleranceFormatString, Result, Deviation, TestValueFormatString, Average, TestValueFormatString));
        }
    }

    public class VoltametricSensorInputReadingValidator : TitratorReadingValidator<VoltametricSensorInputReading>
    {
        public VoltametricSensorInputReadingValidator()
        {
        }
    }
}
