/*
 * Builds and updates one procedure of a dimensioning test: a list of test points keyed by an
 * option type T, plus the box equipment used and a tolerance. The four static initializers set T
 * to LocationOption for the dynamic and static accuracy procedures and to ClippingZoneOption for
 * the two clipping-zone procedures, each filled with default points. The accuracy procedures take
 * their tolerance from the device's readability. UpdateValues later merges entered results into
 * the existing points by business match, and the overall status is recomputed from the points on
 * every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model.Test
{
    [Serializable]
    public class TestProcedure<T>
        where T : struct, IConvertible, IComparable, IFormattable
    {
        /// <summary>
        /// Dynamic accuracy uses four readings per location; static accuracy uses six readings in
        /// total, with no locations.
        /// </summary>
        private const int DimensioningAccuracyDynamicNumberOfReadingsForLocation = 4;
        private const int DimensioningAccuracyStaticNumberOfReadings = 6;
        public bool AsLeftTestPerformed { get; set; }

        public int ProcedureOrderNumber { get; set; }

        public DimensioningBoxEquipment SelectedEquipment { get; set; }

        [XmlArrayItem("TestPoint")]
        public List<TestPoint<T>> TestPoints { get; set; }

        public IndicationResult TestProcedureStatus
        {
            get
            {
                // Takes the largest point status by integer value; for example, points at values
                // 0, 2 and 1 give status 2. A null or empty point list gives the default
                // IndicationResult. The setter discards assignments, so the value is always
                // derived.
                return TestPoints != null && TestPoints.Any() ? (IndicationResult)TestPoints.Max(x => (int)x.TestPointStatus) : default(IndicationResult);
            }
            set { }
        }

        public FormatableDimension Tolerance { get; set; }

        public static TestProcedure<LocationOption> InitializeDynamicAccuracyTestProcedure(int procedureOrderNumber, string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability)
        {
            // Every location except NotSelected gets four points numbered 1 to 4, so numbering
            // restarts for each location; three such locations would give twelve points.
            var locations = Enum.GetValues(typeof(LocationOption)).Cast<LocationOption>().Where(x => x != LocationOption.NotSelected);

            var heightFormat = deviceReadability.Height.GetFullFormatString();
            var widthFormat = deviceReadability.Width.GetFullFormatString();
            var lengthFormat = deviceReadability.Length.GetFullFormatString();
            var testPoints = new List<TestPoint<LocationOption>>();
            foreach (var location in locations)
            {
                var defaultWidth = OptionalReading.InitializeDefaultOptionalReading(widthFormat, selectedEquipment.GetDimension(unitOfMeasure).Width);
                var defaultHeight = OptionalReading.InitializeDefaultOptionalReading(heightFormat, selectedEquipment.GetDimension(unitOfMeasure).Height);
                var defaultLength = OptionalReading.InitializeDefaultOptionalReading(lengthFormat, selectedEquipment.GetDimension(unitOfMeasure).Length);
                // Each point gets its own clones of the default readings, so editing one point's
                // reading does not change another's.
                testPoints.AddRange(Enumerable.Range(1, DimensioningAccuracyDynamicNumberOfReadingsForLocation).Select(x => TestPoint<LocationOption>.InitializeDefaultTestPoint(x, location, unitOfMeasure, (OptionalReading)defaultWidth.Clone(), (OptionalReading)defaultHeight.Clone(), (OptionalReading)defaultLength.Clone())));
            }

            return new TestProcedure<LocationOption>(procedureOrderNumber, testPoints, selectedEquipment, FormatableDimension.CreateDimension(heightFormat, deviceReadability.Height, widthFormat, deviceReadability.Width, lengthFormat, deviceReadability.Length));
        }

        public static TestProcedure<ClippingZoneOption> InitializeStaticClippingZoneTestProcedure()
        {
            var clippingZones = Enum.GetValues(typeof(ClippingZoneOption)).Cast<ClippingZoneOption>();
            var i = 1;
            // The counter i is captured and advanced inside Select. ToList runs the query once, so
            // points are numbered 1, 2, 3 in zone order; enumerating the lazy query again would
            // continue from the last number.
            var testPoints = clippingZones.Select(clippingZoneOption => TestPoint<ClippingZoneOption>.InitializeDefaultClippingZoneTestPoint(i++, clippingZoneOption)).ToList();

            // Clipping-zone procedures use order number 1 and carry no equipment or tolerance.
            return new TestProcedure<ClippingZoneOption>(1, testPoints, null, null);
        }

        public static TestProcedure<LocationOption> InitializeStaticAccuracyTestProcedure(int procedureOrderNumber, string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability)
        {
            var heightFormat = deviceReadability.Height.GetFullFormatString();
            var widthFormat = deviceReadability.Width.GetFullFormatString();
            var lengthFormat = deviceReadability.Length.GetFullFormatString();
            var defaultWidth = Reading.InitializeDefaultReading(widthFormat, selectedEquipment.GetDimension(unitOfMeasure).Width);
            var defaultHeight = Reading.InitializeDefaultReading(heightFormat, selectedEquipment.GetDimension(unitOfMeasure).Height);
            var defaultLength = Reading.InitializeDefaultReading(lengthFormat, selectedEquipment.GetDimension(unitOfMeasure).Length);
            // Static points are numbered 1 to 6 and have no location. The Select stays lazy until
            // the constructor copies it into a list, which is when the clones are made.
            var testPoints = Enumerable.Range(1, DimensioningAccuracyStaticNumberOfReadings).Select(x => TestPoint<LocationOption>.InitializeDefaultTestPoint(x, unitOfMeasure, (Reading)defaultWidth.Clone(), (Reading)defaultHeight.Clone(), (Reading)defaultLength.Clone()));
            return new TestProcedure<LocationOption>(procedureOrderNumber, testPoints, selectedEquipment, FormatableDimension.CreateDimension(heightFormat, deviceReadability.Height, widthFormat, deviceReadability.Width, lengthFormat, deviceReadability.Length));
        }

        public static TestProcedure<ClippingZoneOption> InitializeDynamicClippingZoneTestProcedure()
        {
            // Same as the static version, but without the two zones outside the dimensioning area.
            var clippingZones = Enum.GetValues(typeof(ClippingZoneOption)).Cast<ClippingZoneOption>().Where(x => x != ClippingZoneOption.OutsideDimAreaFar && x != ClippingZoneOption.OutsideDimAreaNear);
            var i = 1;
            var testPoints = clippingZones.Select(clippingZoneOption => TestPoint<ClippingZoneOption>.InitializeDefaultClippingZoneTestPoint(i++, clippingZoneOption)).ToList();

            return new TestProcedure<ClippingZoneOption>(1, testPoints, null, null);
        }

        protected TestProcedure(int procedureOrderNumber, IEnumerable<TestPoint<T>> testPoints, DimensioningBoxEquipment selectedEquipment, FormatableDimension tolerance)
        {
            ProcedureOrderNumber = procedureOrderNumber;
            TestPoints = new List<TestPoint<T>>(testPoints);
            SelectedEquipment = selectedEquipment;
            Tolerance = tolerance;
        }

        /// <summary>
        /// Starts with an empty point list, so TestPoints is not null on an instance built this
        /// way.
        /// </summary>
        protected TestProcedure()
        {
            TestPoints = new List<TestPoint<T>>();
        }

        public virtual void UpdateValues(DimensioningBoxEquipment selectedBox, IEnumerable<TestPoint<T>> testPoints, bool asFound)
        {
            // An as-found update stores the chosen box and rounds its dimensions. An as-left
            // update leaves the equipment untouched and only records that the as-left test ran.
            if (asFound)
            {
                SelectedEquipment = selectedBox;
                SelectedEquipment?.RoundDimensionsToRemoveFloatingPoint();
            }
            else
            {
                AsLeftTestPerformed = true;
            }

            foreach (var testPoint in testPoints)
            {
                // Each incoming point must match an existing one by BusinessMatch. An unmatched
                // point throws after earlier points in the loop have already been updated, so a
                // failing call can leave the procedure partly updated.
                var match = TestPoints.FirstOrDefault(x => x.BusinessMatch(testPoint));
                if (match == null)
                {
                    throw new ArgumentException(string.Format("Missing test point with #{0} and location: '{1}'", testPoint.TestPointOrderNumber, testPoint.TestPointName?.TranslationKey));
                }

                match.Update(testPoint, asFound);
            }
        }
    }
}
