using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    using System;
    using Common.Models;

    /// <summary>
    /// A class that defines the performance attributes for the Dimensional Measuring Instrument Performance Test.
    /// </summary>
    /// <typeparam name="T">A default serializable struct type.</typeparam>
    [Serializable]
    public class MultiEquipmentTestProcedure<T> : TestProcedure<T> where T : struct, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// A constructor for the <see cref="MultiEquipmentTestProcedure{T}"/> which assigns the <see cref="TestProcedure{T}.ProcedureOrderNumber"/>
        /// , <see cref="TestProcedure{T}.TestPoints"/>, <see cref="TestProcedure{T}.SelectedEquipment"/>, and <see cref="TestProcedure{T}.Tolerance"/>
        /// to the properties.
        /// </summary>
        /// <param name="procedureOrderNumber">The order number of the <see cref="MultiEquipmentTestProcedure{T}"/>.</param>
        /// <param name="testPoints">The list of <see cref="TestPoint{T}"/>s that are to be collected during the <see cref="MultiEquipmentTestProcedure{T}"/>.</param>
        /// <param name="selectedEquipment">The <see cref="DimensioningBoxEquipment"/> that is used during the <see cref="MultiEquipmentTestProcedure{T}"/>.</param>
        /// <param name="tolerance">The tolerance values that identify if the <see cref="MultiEquipmentTestProcedure{T}"/> passes or fails. The
        /// tolerance values are the upper and lower bounds where a test point is considered as failing.</param>
        public MultiEquipmentTestProcedure(int procedureOrderNumber, IEnumerable<TestPoint<T>> testPoints, DimensioningBoxEquipment selectedEquipment, FormatableDimension tolerance) : 
            base(procedureOrderNumber, testPoints, selectedEquipment, tolerance) { }

        /// <summary>
        /// A constructor for the <see cref="MultiEquipmentTestProcedure{T}"/> class that uses the default property values.
        /// </summary>
        public MultiEquipmentTestProcedure() { }

        /// <summary>
        /// Gets or sets the AsLeft equipment used during the <see cref="MultiEquipmentTestProcedure{T}"/>.
        /// </summary>
        public DimensioningBoxEquipment AsLeftEquipment { get; set; }

        /// <summary>
        /// Gets or sets the custom box flag for the current instance of the test procedure.
        /// </summary>
        public bool CustomBoxUsed
        {
            // Derived only from the type of the selected equipment; the setter discards writes so
            // this flag can never disagree with the equipment.
            get { return SelectedEquipment is CustomDimensioningBoxEquipment; }
            set { }
        }

        /// <summary>
        /// A method to initialize a new <see cref="MultiEquipmentTestProcedure{T}"/> by using the specified parameter values without using lengthened box 
        /// equipment when the <see cref="LocationOption"/> is the minimum or maximum death stop.
        /// In this method, we are using the <see cref="LocationOption"/> as the generic translatable item type; also, we are specifying a specifc list of test 
        /// locations that will be tested on the instrument,
        /// while a dynamic test procedure will be comprised of all the "Minimum Object Assessment" and "Maximum Object Assessment" values in the extended range of 
        /// measurement.
        /// </summary>
        /// <param name="procedureOrderNumber">The order number of the test procedure.</param>
        /// <param name="numberOfTestPoints">The number of test points to include in the test procedure.</param>
        /// <param name="unitOfMeasure">The unit of measure that the displayed units are shown in.</param>
        /// <param name="selectedEquipment">The <see cref="DimensioningBoxEquipment"/> that will be used during the test procedure.</param>
        /// <param name="deviceReadability">The <see cref="Dimension"/> item containing the display resolution, which will be used as the default dimension
        /// tolerance for a pass/fail for each test point.</param>
        /// <param name="useCustomBox">Indicates if the custom box is used for the specific assessment.</param>
        /// <returns></returns>
        public static MultiEquipmentTestProcedure<LocationOption> InitializeDynamicPerformanceTestProcedure(int procedureOrderNumber, int numberOfTestPoints, string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability, bool useCustomBox)
        {
            // A null unit, equipment or readability gives a null procedure instead of an
            // exception, so callers must check the result.
            if (unitOfMeasure == null || selectedEquipment == null || deviceReadability == null)
                return null;

            // One group of test points is built for every LocationOption except Invalid, so adding
            // a value to the enum adds test points here without any other change.
            var testPointLocationOptions = Enum.GetValues(typeof(LocationOption)).Cast<LocationOption>().Where(x => x != LocationOption.None);
            // The tolerance uses the device readability per axis, so each axis keeps its own
            // display format.
            var formatString = deviceReadability.Height.GetFullFormatString();
            var widthFormatString = deviceReadability.Width.GetFullFormatString();
            var lengthFormatString = deviceReadability.Length.GetFullFormatString();
            var testPointsList = new List<TestPoint<LocationOption>>();
            foreach (var location in testPointLocationOptions)
            {
                var readingFormatString = widthFormatString;
                // With a custom box the expected value is left null for the operator to enter;
                // otherwise it is the equipment's dimension in the requested unit.
                var defaultWidth = OptionalReading.InitializeDefaultOptionalReadingForCustomBox(readingFormatString, (useCustomBox) ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Width);
                readingFormatString = formatString;
                var defaultHeight = OptionalReading.InitializeDefaultOptionalReadingForCustomBox(readingFormatString, (useCustomBox) ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Height);
                readingFormatString = lengthFormatString;
                var defaultLength = OptionalReading.InitializeDefaultOptionalReadingForCustomBox(readingFormatString, (useCustomBox) ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Length);
                // Order numbers restart at 1 for each location, so a test point is identified by
                // order number and location together, which is what BusinessMatch compares. For
                // example, 2 locations and 1 point give order numbers 1 and 1.
                testPointsList.AddRange(Enumerable.Range(1, numberOfTestPoints).Select(x =>
                    TestPoint<LocationOption>.InitializeDefaultTestPoint(x, location, unitOfMeasure,
                        defaultWidth.Clone() as OptionalReading, defaultHeight.Clone() as OptionalReading,
                        defaultLength.Clone() as OptionalReading)));
            }
            
            // The readability values become the pass/fail tolerance for every test point.
            return new MultiEquipmentTestProcedure<LocationOption>(procedureOrderNumber, testPointsList, selectedEquipment,
                FormatableDimension.CreateDimension(formatString, deviceReadability.Height,
                    widthFormatString, deviceReadability.Width, lengthFormatString, deviceReadability.Length));
        }

        /// <summary>
        /// A method to initialize a new <see cref="MultiEquipmentTestProcedure{T}"/> by using the default values for all properties.
        /// </summary>
        /// <returns>A new instance of the <see cref="MultiEquipmentTestProcedure{T}"/> class.</returns>
        public static MultiEquipmentTestProcedure<T> InitializeEmpty()
        {
            return new MultiEquipmentTestProcedure<T>();
        }

        /// <summary>
        /// A method to initialize a new <see cref="MultiEquipmentTestProcedure{T}"/> by using the specified parameter values without using lengthened box 
        /// equipment when the <see cref="LocationOption"/> is the minimum or maximum death stop.
        /// In this method, we are using the <see cref="LocationOption"/> as the generic translatable item type; also, we are specifying a specifc list of test 
        /// locations that will be tested on the instrument,
        /// while a dynamic test procedure will be comprised of all the "Minimum Object Assessment" and "Maximum Object Assessment" values in the extended range of 
        /// measurement.
        /// </summary>
        /// <param name="procedureOrderNumber">The order number of the test procedure.</param>
        /// <param name="numberOfTestPoints">The number of test points to include in the test procedure.</param>
        /// <param name="unitOfMeasure">The unit of measure that the displayed units are shown in.</param>
        /// <param name="selectedEquipment">The <see cref="DimensioningBoxEquipment"/> that will be used during the test procedure.</param>
        /// <param name="deviceReadability">The <see cref="Dimension"/> item containing the display resolution, which will be used as the default dimension
        /// tolerance for a pass/fail for each test point.</param>
        /// <param name="useCustomBox">Indicates if the custom box is used for the specific assessment.</param>
        /// <returns></returns>
        public static MultiEquipmentTestProcedure<LocationOption> InitializeStaticPerformanceTestProcedure(int procedureOrderNumber, int numberOfTestPoints, string unitOfMeasure, DimensioningBoxEquipment selectedEquipment, Dimension deviceReadability, bool useCustomBox)
        {
            if (unitOfMeasure == null || selectedEquipment == null || deviceReadability == null)
                return null;

            var formatString = deviceReadability.Height.GetFullFormatString();
            var widthFormatString = deviceReadability.Width.GetFullFormatString();
            var lengthFormatString = deviceReadability.Length.GetFullFormatString();
            var readingFormatString = widthFormatString;
            // Same expected value rule as the dynamic form, but these are plain Reading objects,
            // with no ReadingCollected flag.
            var defaultWidth = Reading.InitializeDefaultReadingForCustomBox(readingFormatString, (useCustomBox) ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Width);
            readingFormatString = formatString;
            var defaultHeight = Reading.InitializeDefaultReadingForCustomBox(readingFormatString, (useCustomBox) ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Height);
            readingFormatString = lengthFormatString;
            var defaultLength = Reading.InitializeDefaultReadingForCustomBox(readingFormatString, (useCustomBox) ? (double?)null : selectedEquipment.GetDimension(unitOfMeasure).Length);

            // The sequence is lazy, so the test points are built when the base constructor
            // enumerates it. All of them carry the default LocationOption name, so they are told
            // apart only by order number.
            var testPointsList = Enumerable.Range(1, numberOfTestPoints).Select(x =>
                TestPoint<LocationOption>.InitializeDefaultTestPoint(x, unitOfMeasure,
                    defaultWidth.Clone() as Reading, defaultHeight.Clone() as Reading,
                    defaultLength.Clone() as Reading));

            return new MultiEquipmentTestProcedure<LocationOption>(procedureOrderNumber, testPointsList, selectedEquipment,
                FormatableDimension.CreateDimension(formatString, deviceReadability.Height,
                    widthFormatString, deviceReadability.Width, lengthFormatString, deviceReadability.Length));
        }

        /// <summary>
        /// A method to update the values of the <see cref="MultiEquipmentTestProcedure{T}"/> class using the passed in values.
        /// </summary>
        /// <param name="selectedBox">The <see cref="DimensioningBoxEquipment"/> used in the <see cref="MultiEquipmentTestProcedure{T}"/></param>
        /// <param name="testPoints">The list of <see cref="TestPoint{T}"/> objects for this <see cref="MultiEquipmentTestProcedure{T}"/></param>
        /// <param name="asFound">The indicator for AsFound values</param>
        public override void UpdateValues(DimensioningBoxEquipment selectedBox, IEnumerable<TestPoint<T>> testPoints, bool asFound)
        {
            // The base update runs first, so the test points change even when the as-left
            // equipment below is kept.
            base.UpdateValues(selectedBox, testPoints, asFound);

            // An as-found update never replaces as-left equipment that is already set. An as-left
            // update, or a first update, always replaces it, even with null.
            if (AsLeftEquipment != null && asFound)
                return;

            AsLeftEquipment = selectedBox;
            // Null-conditional because selectedBox may be null; rounding changes the passed object
            // in place, so the caller's box is rounded as well.
            AsLeftEquipment?.RoundDimensionsToRemoveFloatingPoint();
        }
    }
}
