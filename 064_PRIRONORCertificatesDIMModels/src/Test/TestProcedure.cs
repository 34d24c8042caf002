using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    /// <summary>
    /// This section of the certificate should describe the test procedures that were used to conduct the test.  Also, it
    /// should describe when the device is exceeding its dimensioning specification, which is the dimesioning accuracy of the scale.
    /// </summary>
    [Serializable]
    public class TestProcedure<T> where T : struct, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// Each location in the dynamic accuracy procedure gets this many test points, so the
        /// procedure holds four points per location other than Na.
        /// </summary>
        private const int DimensioningAccuracyDynamicNumberOfReadingsForLocation = 4;

        /// <summary>
        /// The static accuracy procedure has this many test points in total, with no location
        /// attached to them.
        /// </summary>
        private const int DimensioningAccuracyStaticNumberOfReadings = 6;

        public TestProcedure(int procedureOrderNumber, IEnumerable<TestPoint<T>> testPoints, DimensioningBoxEquipment selectedEquipment, FormatableDimension tolerance)
        {
            ProcedureOrderNumber = procedureOrderNumber;
            // The incoming sequence is copied into a new list, so later changes to the caller's
            // collection do not add or remove test points here.
            TestPoints = new List<TestPoint<T>>(testPoints);
            SelectedEquipment = selectedEquipment;
            Tolerance = tolerance;
        }

        /// <summary>
        /// Parameterless constructor to allow class to be serialized into a file 
        /// </summary>
        public TestProcedure()
        {
            // An empty list, not null, so that XML deserialization and UpdateValues can add to or
            // search it without a null check.
            TestPoints = new List<TestPoint<T>>();
        }

        /// <summary>
        /// In the case that an As Left test is performed on the box, this property is used to allow the UI to indicate the As Left colums need to be shown
        /// </summary>
        public bool AsLeftTestPerformed { get; set; }

        public int ProcedureOrderNumber { get; set; }

        /// <summary>
        /// NOTE: the 'equipment selection'/box model selected by the user, should only be saved within one test procedure.  The box selected 
        /// for one test procedure, may be different from one procedure to the next.
        /// </summary>
        public DimensioningBoxEquipment SelectedEquipment { get; set; }

        [XmlArrayItem("TestPoint")]
        public List<TestPoint<T>> TestPoints { get; set; }

        /// <summary>
        /// Derived from the test points on every read; the empty setter exists only so the XML
        /// serializer writes the value out, and anything assigned to it is dropped.
        /// </summary>
        public IndicationResult TestProcedureStatus
        {
            get
            {
                // A procedure with no test points counts as Fail, never as a pass.
                if (TestPoints == null || !TestPoints.Any()) return IndicationResult.Fail;
                // The worst point wins, because this relies on the IndicationResult values rising
                // with severity: if any point's value is higher than the others, the whole
                // procedure takes that value.
                return (IndicationResult)TestPoints.Max(x => (int)x.TestPointStatus);
            }
            set
            {
            }
        }

        /// <summary>
        /// Used for dimensioning accuracy test only.  Used to indicate which tolerance should be applied for the overall test.
        /// </summary>
        public FormatableDimension Tolerance { get; set; }

        /// <summary>
        /// In order to simplify the processes of dimensioning accuracy tests, we allow the factory to create the dimensioning accuracy use cases for a specific test,
        /// it would be up to us to ensure they are properly composed together, since the factory does not have enough context to create the entire test procedure.
        /// </summary>
        public static TestProcedure<LocationOption> InitializeDynamicAccuracyTestProcedure(int procedureOrderNumber, string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability)
        {
            // A null input gives a null procedure instead of an exception, so callers must check
            // the result.
            if (unitOfMeasure == null || selectedEquipment == null || deviceReadability == null) return null;

            // Na is left out, so it never gets test points of its own.
            var locationOptions = Enum.GetValues(typeof(LocationOption)).Cast<LocationOption>().Where(x => x != LocationOption.None);

            string heightFullFormat = deviceReadability.Height.GetFullFormatString();
            string widthFullFormat = deviceReadability.Width.GetFullFormatString();
            string lengthFullFormat = deviceReadability.Length.GetFullFormatString();

            List<TestPoint<LocationOption>> testPoints = new List<TestPoint<LocationOption>>();
            foreach (var location in locationOptions)
            {
                // New default readings are built for each location, and each test point below
                // clones them, so no two points share one reading object.
                OptionalReading defaultWidth = OptionalReading.InitializeDefaultOptionalReading(widthFullFormat, selectedEquipment.GetDimension(unitOfMeasure).Width);
                OptionalReading defaultHeight = OptionalReading.InitializeDefaultOptionalReading(heightFullFormat, selectedEquipment.GetDimension(unitOfMeasure).Height);
                OptionalReading defaultLength = OptionalReading.InitializeDefaultOptionalReading(lengthFullFormat, selectedEquipment.GetDimension(unitOfMeasure).Length);

                // Order numbers start again at 1 for each location, so a point is told apart by
                // its number together with its location. For example, with three locations this
                // gives twelve points numbered 1 to 4 three times.
                testPoints.AddRange(Enumerable.Range(1, DimensioningAccuracyDynamicNumberOfReadingsForLocation).Select(x =>
                    TestPoint<LocationOption>.InitializeDefaultTestPoint(x,
                                                                         location,
                                                                         unitOfMeasure,
                                                                         (ReadingStatus)defaultWidth.Clone(),
                                                                         (ReadingStatus)defaultHeight.Clone(),
                                                                         (ReadingStatus)defaultLength.Clone())));
            }

            // The overall tolerance is the device readability in each axis, using the same format
            // strings as the readings.
            var tolerance = FormatableDimension.CreateDimension(heightFullFormat, deviceReadability.Height, widthFullFormat, deviceReadability.Width, lengthFullFormat, deviceReadability.Length);

            return new TestProcedure<LocationOption>(procedureOrderNumber, testPoints, selectedEquipment, tolerance);
        }

        public static TestProcedure<ClippingZoneOption> InitializeStaticClippingZoneTestProcedure()
        {
            var clippingZones = Enum.GetValues(typeof(ClippingZoneOption)).Cast<ClippingZoneOption>();
            int testPointOrderNumber = 1;
            // The counter goes up as ToList runs the Select, giving the zones the numbers 1, 2, 3
            // and so on in enum order. The ToList is needed so the numbers are fixed once; if the
            // query were run again, the counter would keep counting.
            var testPoints = clippingZones.Select(clippingZoneOption => TestPoint<ClippingZoneOption>.InitializeDefaultClippingZoneTestPoint(testPointOrderNumber++, clippingZoneOption))
                                          .ToList();

            // Clipping-zone procedures have no box equipment and no tolerance, and their order
            // number is always 1.
            return new TestProcedure<ClippingZoneOption>(1, testPoints, null, null);
        }

        /// <summary>
        /// In order to simplify the processes of dimensioning accuracy tests, we allow the factory to create the dimensioning accuracy use cases for a specific test,
        /// it would be up to us to ensure they are properly composed together, since the factory does not have enough context to create the entire test procedure.
        /// </summary>
        public static TestProcedure<LocationOption> InitializeStaticAccuracyTestProcedure(int procedureOrderNumber, string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability)
        {
            // A null input gives a null procedure, the same as in the dynamic version.
            if (unitOfMeasure == null || selectedEquipment == null || deviceReadability == null) return null;

            string heightFullFormat = deviceReadability.Height.GetFullFormatString();
            string widthFullFormat = deviceReadability.Width.GetFullFormatString();
            string lengthFullFormat = deviceReadability.Length.GetFullFormatString();

            // The three default readings are made once and cloned for each point, so the six
            // points never share a reading instance.
            Reading defaultWidth = Reading.InitializeDefaultReading(widthFullFormat, selectedEquipment.GetDimension(unitOfMeasure).Width);
            Reading defaultHeight = Reading.InitializeDefaultReading(heightFullFormat, selectedEquipment.GetDimension(unitOfMeasure).Height);
            Reading defaultLength = Reading.InitializeDefaultReading(lengthFullFormat, selectedEquipment.GetDimension(unitOfMeasure).Length);

            var testPoints = Enumerable.Range(1, DimensioningAccuracyStaticNumberOfReadings).Select(x =>
                TestPoint<LocationOption>.InitializeDefaultTestPoint(x,
                                                                     unitOfMeasure,
                                                                     (ReadingStatus)defaultWidth.Clone(),
                                                                     (ReadingStatus)defaultHeight.Clone(),
                                                                     (ReadingStatus)defaultLength.Clone()));

            var tolerance = FormatableDimension.CreateDimension(heightFullFormat, deviceReadability.Height, widthFullFormat, deviceReadability.Width, lengthFullFormat, deviceReadability.Length);

            return new TestProcedure<LocationOption>(procedureOrderNumber, testPoints, selectedEquipment, tolerance);
        }

        public static TestProcedure<ClippingZoneOption> InitializeDynamicClippingZoneTestProcedure()
        {
            // The dynamic clipping test leaves out the two outside-area zones that the static test
            // does include.
            IEnumerable<ClippingZoneOption> clippingZones = Enum.GetValues(typeof(ClippingZoneOption)).Cast<ClippingZoneOption>()
                .Where(x => x != ClippingZoneOption.OutsideDimAreaFar && x != ClippingZoneOption.OutsideDimAreaNear);
            int testPointOrderNumber = 1;
            var testPoints = clippingZones.Select(clippingZoneOption => TestPoint<ClippingZoneOption>.InitializeDefaultClippingZoneTestPoint(testPointOrderNumber++, clippingZoneOption))
                                          .ToList();

            return new TestProcedure<ClippingZoneOption>(1, testPoints, null, null);
        }

        /// <summary>
        /// Will attempt to update the current TestPoints property by finding individual test points within passed TestPoints
        /// </summary>
        public virtual void UpdateValues(DimensioningBoxEquipment selectedBox, IEnumerable<TestPoint<T>> testPoints, bool asFound)
        {
            // A null collection changes nothing, not even AsLeftTestPerformed.
            if (testPoints == null) return;

            if (!asFound)
            {
                // An as-left update only sets the flag and keeps the box chosen during the
                // as-found pass.
                AsLeftTestPerformed = true;
            }
            else
            {
                SelectedEquipment = selectedBox;
                // The rounding changes the selected box object in place.
                SelectedEquipment?.RoundDimensionsToRemoveFloatingPoint();
            }
            foreach (var testPoint in testPoints)
            {
                // Each incoming point must match an existing one through BusinessMatch; points
                // added here are never created.
                TestPoint<T> curTestPoint = TestPoints.FirstOrDefault(x => x.BusinessMatch(testPoint));
                if (curTestPoint == null)
                    throw new ArgumentException($"Missing test point with #{testPoint.TestPointOrderNumber} and location: '{testPoint.TestPointName?.TranslationKey}'");
                curTestPoint.Update(testPoint, asFound);
            }
        }
    }
}
