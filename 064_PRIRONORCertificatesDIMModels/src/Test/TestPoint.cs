using System;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    /// <summary>
    /// A class to define the test points that are collected during Dimensional Measuring Instrument Performance Testing.
    /// </summary>
    /// <typeparam name="T">A default serializable struct type.</typeparam>
    [Serializable]
    public sealed class TestPoint<T> : ICloneable where T : struct, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// A constructor that creates an instance of the <see cref="TestPoint{T}"/> class and uses the default values for all properties.
        /// </summary>
        public TestPoint()
        {
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="TestPoint{T}"/> class by assigning the <see cref="TestPointOrderNumber"/>,
        /// <see cref="TestPointName"/>, <see cref="UnitOfMeasure"/>, <see cref="AsFoundReading"/>, and <see cref="AsLeftReading"/> parameters
        /// to the properties of the passed in name.
        /// </summary>
        /// <param name="testPointOrderNumber">Identifies the order that the <see cref="TestPoint{T}"/> is sorted by.</param>
        /// <param name="unitOfMeasure">The unit of measure that the test point measurements are displayed in.</param>
        /// <param name="reading">The identified test reaching that is used to populate the
        /// <see cref="AsFoundReading"/> and <see cref="AsLeftReading"/> properties.</param>
        /// <param name="testPointNameTranslationKey">The translation key used to access the translated value of the test point
        /// stored in the <see cref="TestPointName"/> property.</param>
        public TestPoint(int testPointOrderNumber, string unitOfMeasure, BaseTestReading reading, T testPointNameTranslationKey) : 
            this(testPointOrderNumber, unitOfMeasure, reading, testPointNameTranslationKey, true) {}

        /// <summary>
        /// A constructor that creates an instance of the <see cref="TestPoint{T}"/> class by assigning the <see cref="TestPointOrderNumber"/>,
        /// <see cref="TestPointName"/>, <see cref="UnitOfMeasure"/>, <see cref="AsFoundReading"/>, and <see cref="AsLeftReading"/> parameters
        /// to the properties of the passed in name.
        /// </summary>
        /// <param name="testPointOrderNumber">Identifies the order that the <see cref="TestPoint{T}"/> is sorted by.</param>
        /// <param name="unitOfMeasure">The unit of measure that the test point measurements are displayed in.</param>
        /// <param name="reading">The identified test reaching that is used to populate the
        /// <see cref="AsFoundReading"/> and <see cref="AsLeftReading"/> properties.</param>
        /// <param name="testPointNameTranslationKey">The translation key used to access the translated value of the test point
        /// stored in the <see cref="TestPointName"/> property.</param>
        /// <param name="testPointPerformed">Flag that indicates if the test point is to be performed.</param>
        public TestPoint(int testPointOrderNumber, string unitOfMeasure, BaseTestReading reading, T testPointNameTranslationKey, bool testPointPerformed)
        {
            TestPointOrderNumber = testPointOrderNumber;
            // The name is stored as a translatable item built from the key, so BusinessMatch
            // compares keys and not display text.
            TestPointName = GenericTranslatableItem<T>.Create(testPointNameTranslationKey);
            UnitOfMeasure = unitOfMeasure;
            // As-found and as-left each get their own clone of the same starting reading, so a
            // change to one never shows in the other or in the caller's reading.
            AsFoundReading = reading.Clone() as BaseTestReading;
            AsLeftReading = reading.Clone() as BaseTestReading;
            TestPointPerformed = testPointPerformed;
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="TestPoint{T}"/> class by copying the data from a separate instance of the <see cref="TestPoint{T}"/>
        /// class.
        /// </summary>
        /// <param name="other"></param>
        public TestPoint(TestPoint<T> other)
        {
            TestPointOrderNumber = other.TestPointOrderNumber;
            // The name and readings are null-safe because the default constructor leaves the name
            // unset and the option initializers clear one of the readings.
            TestPointName = other.TestPointName?.Clone() as GenericTranslatableItem<T>;
            UnitOfMeasure = other.UnitOfMeasure;
            AsFoundReading = other.AsFoundReading?.Clone() as BaseTestReading;
            AsLeftReading = other.AsLeftReading?.Clone() as BaseTestReading;
            AsLeftTestPerformed = other.AsLeftTestPerformed;
            TestPointPerformed = other.TestPointPerformed;
        }

        /// <summary>
        /// Gets or sets the "AsFound" reading for each test distance.
        /// </summary>
        public BaseTestReading AsFoundReading { get; set; }

        /// <summary>
        /// Gets or sets the "AsLeft" reading for each test distance.
        /// </summary>
        public BaseTestReading AsLeftReading { get; set; }

        /// <summary>
        /// Gets or sets the status of the "AsLeft" testing.
        /// </summary>
        public bool AsLeftTestPerformed { get; set; }

        /// <summary>
        /// Gets or sets the id that is associated to a specific test point reading.
        /// </summary>
        public GenericTranslatableItem<T> TestPointName { get; set; }

        /// <summary>
        /// Gets or sets the order number used when displaying and sorting the selected test points.
        /// </summary>
        public int TestPointOrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates if the test point is performed (select) or not performed.
        /// </summary>
        public bool TestPointPerformed { get; set; }

        /// <summary>
        /// Gets or sets the status information for the <see cref="TestPoint{T}"/>.
        /// </summary>
        public IndicationResult TestPointStatus
        {
            // The as-left status is used once an as-left update has taken place; a missing reading
            // on the chosen side gives NotCollected.
            get { return AsLeftTestPerformed ? AsLeftReading?.StatusOfCollectedReadings ?? IndicationResult.NotCollected : AsFoundReading?.StatusOfCollectedReadings ?? IndicationResult.NotCollected; }
            set { }
        }

        /// <summary>
        /// Gets or sets the unit of measure in which the test point readings for <see cref="AsFoundReading"/> and <see cref="AsLeftReading"/> are displayed.
        /// </summary>
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// A method to create a clone of the <see cref="TestPoint{T}"/> class.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new TestPoint<T>(this);
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> by setting the <see cref="TestPoint{T}.AsFoundReading"/> or <see cref="TestPoint{T}.AsLeftReading"/>
        /// to null.  If the AsLeft is set to true, then the <see cref="TestPoint{T}.AsFoundReading"/> is set to null otherwise, the <see cref="TestPoint{T}.AsLeftReading"/>
        /// is set to null.
        /// </summary>
        /// <param name="isAsLeft">Boolean indicator that determines if the reading is in As Left (True) or As Found Mode (False).</param>
        /// <param name="testPointOrderNumber">The order that the test point is in.</param>
        /// <param name="testPointNameTranslationKey">The id that is associated to a specific test point reading.</param>
        /// <param name="result">The status identifier for the collected reading value.</param>
        public static TestPoint<ClippingZoneOption> InitializeClippingZoneTestPointForOption(bool isAsLeft, int testPointOrderNumber, ClippingZoneOption testPointNameTranslationKey, IndicationResult result)
        {
            // No unit of measure is set. The reading not used in the chosen mode is cleared below,
            // so only one side remains.
            var retVal = new TestPoint<ClippingZoneOption>(testPointOrderNumber, null, ClippingZoneReading.InitializeClippingZoneReading(result), testPointNameTranslationKey);

            if (isAsLeft)
            {
                retVal.AsFoundReading = null;
            }
            else
            {
                retVal.AsLeftReading = null;
            }

            return retVal;
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> using the default values for all properties being set.
        /// </summary>
        /// <param name="testPointOrderNumber">The order that the test point is displayed in.</param>
        /// <param name="testPointNameTranslationKey">The id that is associated to a specific test point reading.</param>
        public static TestPoint<ClippingZoneOption> InitializeDefaultClippingZoneTestPoint
            (int testPointOrderNumber, ClippingZoneOption testPointNameTranslationKey)
        {
            return new TestPoint<ClippingZoneOption>(testPointOrderNumber, null, ClippingZoneReading.InitializeDefaultClippingZoneReading(), testPointNameTranslationKey);
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> using the default values for the <see cref="TestPoint{T}.TestPointOrderNumber"/>,
        /// <see cref="TestPoint{T}.TestPointName"/>, <see cref="TestPoint{T}.UnitOfMeasure"/>, <see cref="TestPoint{T}.AsFoundReading"/>, and <see cref="TestPoint{T}.AsLeftReading"/> parameters.
        /// </summary>
        /// <param name="testPointOrderNumber">The order that the test point is in.</param>
        /// <param name="unitOfMeasure">The unit of measure in which test point readings are displayed.</param>
        /// <param name="width">The dimension reading for the width axis read from the compared to instrument.</param>
        /// <param name="height">The dimension reading for the height axis read from the compared to instrument.</param>
        /// <param name="length">The dimension reading for the length axis read from the compared to instrument.</param>
        public static TestPoint<T> InitializeDefaultTestPoint(int testPointOrderNumber, string unitOfMeasure, ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            // The name key is default(T), so every test point made this way shares one name and is
            // told apart only by order number.
            return new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), new T());
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> using the specified parameters to populate the
        /// specific values.
        /// </summary>
        /// <param name="testPointOrderNumber">The order that the test point is in.</param>
        /// <param name="testNameTranslationKey">The id that is associated to a specific test point reading.</param>
        /// <param name="unitOfMeasure">The unit of measure in which test point readings are displayed.</param>
        /// <param name="width">The dimension reading for the width axis read from the compared to instrument.</param>
        /// <param name="height">The dimension reading for the height axis read from the compared to instrument.</param>
        /// <param name="length">The dimension reading for the length axis read from the compared to instrument.</param>
        public static TestPoint<T> InitializeDefaultTestPoint(int testPointOrderNumber, T testNameTranslationKey, string unitOfMeasure, ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            return new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), testNameTranslationKey);
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> using the default values for all properties being set.
        /// </summary>
        public static TestPoint<T> InitializeEmpty()
        {
            return new TestPoint<T>();
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> by setting the <see cref="TestPoint{T}.AsFoundReading"/> or <see cref="TestPoint{T}.AsLeftReading"/>
        /// to null.  If the AsLeft is set to true, then the <see cref="TestPoint{T}.AsFoundReading"/> is set to null otherwise, the <see cref="TestPoint{T}.AsLeftReading"/>
        /// is set to null.
        /// </summary>
        /// <param name="isAsLeft">Boolean indicator that determines if the reading is in As Left (True) or As Found Mode (False).</param>
        /// <param name="testPointOrderNumber">The order that the test point is in.</param>
        /// <param name="unitOfMeasure">The unit of measure in which test point readings are displayed.</param>
        /// <param name="width">The dimension reading for the width axis read from the compared to instrument.</param>
        /// <param name="height">The dimension reading for the height axis read from the compared to instrument.</param>
        /// <param name="length">The dimension reading for the length axis read from the compared to instrument.</param>
        public static TestPoint<T> InitializeTestPointForOption(bool isAsLeft, int testPointOrderNumber, string unitOfMeasure, ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            // The reading for the other mode is set to null, so Update or Clone for that side must
            // handle a missing reading.
            var retVal = new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), new T());

            if (isAsLeft)
            {
                retVal.AsFoundReading = null;
            }
            else
            {
                retVal.AsLeftReading = null;
            }

            return retVal;
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> by setting the <see cref="TestPoint{T}.AsFoundReading"/> or <see cref="TestPoint{T}.AsLeftReading"/>
        /// to null.  If the AsLeft is set to true, then the <see cref="TestPoint{T}.AsFoundReading"/> is set to null otherwise, the <see cref="TestPoint{T}.AsLeftReading"/>
        /// is set to null.
        /// </summary>
        /// <param name="isAsLeft">Boolean indicator that determines if the reading is in As Left (True) or As Found Mode (False).</param>
        /// <param name="testPointOrderNumber">The order that the test point is in.</param>
        /// <param name="testPointNameTranslationKey">The id of the test point name.</param>
        /// <param name="unitOfMeasure">The unit of measure in which test point readings are displayed.</param>
        /// <param name="width">The dimension reading for the width axis read from the compared instrument.</param>
        /// <param name="height">The dimension reading for the height axis read from the compared instrument.</param>
        /// <param name="length">The dimension reading for the length axis read from the compared instrument.</param>
        public static TestPoint<T> InitializeTestPointForOptionalReadings(bool isAsLeft, int testPointOrderNumber, T testPointNameTranslationKey
            , string unitOfMeasure, OptionalReading width, OptionalReading height, OptionalReading length)
        {
            return InitializeTestPointForOptionalReadings(isAsLeft, testPointOrderNumber, testPointNameTranslationKey, unitOfMeasure, width, height, length, true);
        }

        /// <summary>
        /// A method to initialize a new <see cref="TestPoint{T}"/> by setting the <see cref="TestPoint{T}.AsFoundReading"/> or <see cref="TestPoint{T}.AsLeftReading"/>
        /// to null.  If the AsLeft is set to true, then the <see cref="TestPoint{T}.AsFoundReading"/> is set to null otherwise, the <see cref="TestPoint{T}.AsLeftReading"/>
        /// is set to null.
        /// </summary>
        /// <param name="isAsLeft">Boolean indicator that determines if the reading is in As Left (True) or As Found Mode (False).</param>
        /// <param name="testPointOrderNumber">The order that the test point is in.</param>
        /// <param name="testPointNameTranslationKey">The id of the test point name.</param>
        /// <param name="unitOfMeasure">The unit of measure in which test point readings are displayed.</param>
        /// <param name="width">The dimension reading for the width axis read from the compared instrument.</param>
        /// <param name="height">The dimension reading for the height axis read from the compared instrument.</param>
        /// <param name="length">The dimension reading for the length axis read from the compared instrument.</param>
        /// <param name="testPointPerformed">Flag that indicates the test point was performed.</param>
        public static TestPoint<T> InitializeTestPointForOptionalReadings(bool isAsLeft, int testPointOrderNumber, T testPointNameTranslationKey
            , string unitOfMeasure, OptionalReading width, OptionalReading height, OptionalReading length, bool testPointPerformed)
        {
            // The DimensionReading constructor clones the three readings, so the caller's readings
            // stay separate from the test point.
            var retVal = new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), testPointNameTranslationKey, testPointPerformed);

            if (isAsLeft)
            {
                retVal.AsFoundReading = null;
            }
            else
            {
                retVal.AsLeftReading = null;
            }

            return retVal;
        }

        /// <summary>
        /// A method to check if the eh values are matching based on both the <see cref="TestPoint{T}.TestPointOrderNumber"/> and 
        /// <see cref="TestPoint{T}.TestPointName"/>, casted to a <see cref="GenericTranslatableItem{T}"/> and then cast to an internal type
        /// of the <see cref="GenericTranslatableItem{T}.TranslationKey"/>.
        /// </summary>
        /// <param name="other">The other <see cref="TestPoint{T}"/> to compare.</param>
        /// <returns></returns>
        public bool BusinessMatch(TestPoint<T> other)
        {
            if (other == null)
                return false;

            // A match needs both the order number and the name key, because order numbers repeat
            // across locations. TestPointName must be non-null on both.
            if (TestPointOrderNumber == other.TestPointOrderNumber && TestPointName.TranslationKey.Equals(other.TestPointName.TranslationKey))
                return true;

            return false;
        }

        /// <summary>
        /// A method to update the current <see cref="TestPoint{T}"/> class using the values of the specified
        /// <see cref="TestPoint{T}"/>.
        /// </summary>
        /// <param name="testPoint">The test point to update this test point with</param>
        /// <param name="asFound">Indicator if the update affects AsFound (True) or AsLeft (False)</param>
        public void Update(TestPoint<T> testPoint, bool asFound)
        {
            if (testPoint == null)
                return;

            // Picks the as-found or as-left side on both points; if this point's side was set to
            // null by an option initializer, it takes a copy of the other point's reading.
            var myData = asFound ? this.AsFoundReading : this.AsLeftReading;
            var otherData = asFound ? testPoint.AsFoundReading : testPoint.AsLeftReading;

            // The performed flag is copied in both modes, not only for the side being updated.
            this.TestPointPerformed = testPoint.TestPointPerformed;
            if (myData == null)
            {
                myData = otherData?.Clone() as BaseTestReading;
                if (asFound) this.AsFoundReading = myData; else this.AsLeftReading = myData;
            }
            else
                myData.Update(otherData);

            if (!asFound)
            {
                // Any as-left update marks the test as performed, so TestPointStatus reads from
                // the as-left reading from then on.
                this.AsLeftTestPerformed = true;
            }
        }
    }
}
