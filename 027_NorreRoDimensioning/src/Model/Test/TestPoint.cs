/*
 * Describes one test point: an order number, a translatable name built from a key of type T, a
 * unit, and separate as-found and as-left readings. Constructors clone the supplied reading into
 * both slots so the two evolve independently, and the option factories then null out the slot the
 * run does not use. TestPointStatus chooses between the slots, and BusinessMatch pairs points by
 * order number and name key. Update copies one slot from another point and flags the as-left run
 * once it has happened.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using PRIRONOR.Certificates.Common.DataModels;
    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    public sealed class TestPoint<T> : ICloneable where T : struct, IComparable, IConvertible, IFormattable
    {
        private TestPoint()
        {
        }

        /// <summary>
        /// Delegates with testPointPerformed set to true.
        /// </summary>
        private TestPoint(int testPointOrderNumber, string unitOfMeasure, BaseTestReading reading, T testPointNameTranslationKey)
            : this(testPointOrderNumber, unitOfMeasure, reading, testPointNameTranslationKey, true)
        {
        }

        private TestPoint(int testPointOrderNumber, string unitOfMeasure, BaseTestReading reading, T testPointNameTranslationKey, bool testPointPerformed)
        {
            this.TestPointOrderNumber = testPointOrderNumber;
            // The name wraps the key of type T, and BusinessMatch compares points by this key.
            this.TestPointName = GenericTranslatableItem<T>.Create(testPointNameTranslationKey);
            this.UnitOfMeasure = unitOfMeasure;
            // Two separate clones, so as-found and as-left never share objects. reading must not
            // be null.
            this.AsFoundReading = reading.Clone() as BaseTestReading;
            this.AsLeftReading = reading.Clone() as BaseTestReading;
            this.TestPointPerformed = testPointPerformed;
        }

        private TestPoint(TestPoint<T> other)
        {
            this.TestPointOrderNumber = other.TestPointOrderNumber;
            this.TestPointName = other.TestPointName.Clone() as GenericTranslatableItem<T>;
            this.UnitOfMeasure = other.UnitOfMeasure;
            // Either slot may be null after an option factory, so each is checked before cloning.
            this.AsFoundReading = other.AsFoundReading == null ? null : other.AsFoundReading.Clone() as BaseTestReading;
            this.AsLeftReading = other.AsLeftReading == null ? null : other.AsLeftReading.Clone() as BaseTestReading;
            this.AsLeftTestPerformed = other.AsLeftTestPerformed;
            this.TestPointPerformed = other.TestPointPerformed;
        }

        public BaseTestReading AsFoundReading { get; set; }

        public BaseTestReading AsLeftReading { get; set; }

        public bool AsLeftTestPerformed { get; set; }

        public GenericTranslatableItem<T> TestPointName { get; set; }

        public int TestPointOrderNumber { get; set; }

        public bool TestPointPerformed { get; set; }

        /// <summary>
        /// Once an as-left update has run, status comes from the as-left reading; otherwise it
        /// comes from as-found, or from as-left when there is no as-found reading.
        /// </summary>
        public IndicationResult TestPointStatus
        {
            get
            {
                // On the as-left path AsLeftReading must be set, or this throws.
                return this.AsLeftTestPerformed || this.AsFoundReading == null ? this.AsLeftReading.StatusOfCollectedReadings : this.AsFoundReading.StatusOfCollectedReadings;
            }
            
            set
            {
            }
        }

        public string UnitOfMeasure { get; set; }
        
        public static TestPoint<ClippingZoneOption> InitializeClippingZoneTestPointForOption(bool isAsLeft, int testPointOrderNumber, ClippingZoneOption testPointNameTranslationKey, IndicationResult result)
        {
            // Clipping-zone points have no unit. With isAsLeft only the as-left slot remains;
            // otherwise only the as-found slot remains.
            TestPoint<ClippingZoneOption> testPoint = new TestPoint<ClippingZoneOption>(testPointOrderNumber, null, ClippingZoneReading.InitializeClippingZoneReading(result), testPointNameTranslationKey);
            if (isAsLeft)
            {
                testPoint.AsFoundReading = null;
            }
            else
            {
                testPoint.AsLeftReading = null;
            }

            return testPoint;
        }

        public static TestPoint<ClippingZoneOption> InitializeDefaultClippingZoneTestPoint(int testPointOrderNumber, ClippingZoneOption testPointNameTranslationKey)
        {
            // Keeps both slots, each with its own clone of the default clipping-zone reading.
            return new TestPoint<ClippingZoneOption>(testPointOrderNumber, null, ClippingZoneReading.InitializeDefaultClippingZoneReading(), testPointNameTranslationKey);
        }

        public static TestPoint<T> InitializeDefaultTestPoint(int testPointOrderNumber, string unitOfMeasure, ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            // The name key is default(T), so two points from this overload match whenever their
            // order numbers agree.
            return new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), default(T));
        }

        public static TestPoint<T> InitializeDefaultTestPoint(int testPointOrderNumber, T testNameTranslationKey, string unitOfMeasure, ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            return new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), testNameTranslationKey);
        }

        public static TestPoint<T> InitializeEmpty()
        {
            return new TestPoint<T>();
        }

        public static TestPoint<T> InitializeTestPointForOption(bool isAsLeft, int testPointOrderNumber, string unitOfMeasure, ReadingStatus width, ReadingStatus height, ReadingStatus length)
        {
            // Same null-out rule as the clipping-zone factory, but with a dimension reading and
            // default(T) as the name key.
            TestPoint<T> testPoint = new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), default(T));
            if (isAsLeft)
            {
                testPoint.AsFoundReading = null;
            }
            else
            {
                testPoint.AsLeftReading = null;
            }

            return testPoint;
        }

        public static TestPoint<T> InitializeTestPointForOptionalReadings(bool isAsLeft, int testPointOrderNumber, T testPointNameTranslationKey, string unitOfMeasure, OptionalReading width, OptionalReading height, OptionalReading length)
        {
            // Defaults testPointPerformed to true.
            return TestPoint<T>.InitializeTestPointForOptionalReadings(isAsLeft, testPointOrderNumber, testPointNameTranslationKey, unitOfMeasure, width, height, length, true);
        }

        public static TestPoint<T> InitializeTestPointForOptionalReadings(bool isAsLeft, int testPointOrderNumber, T testPointNameTranslationKey, string unitOfMeasure, OptionalReading width, OptionalReading height, OptionalReading length, bool testPointPerformed)
        {
            TestPoint<T> testPoint = new TestPoint<T>(testPointOrderNumber, unitOfMeasure, DimensionReading.InitializeReading(width, height, length), testPointNameTranslationKey, testPointPerformed);
            if (isAsLeft)
            {
                testPoint.AsFoundReading = null;
            }
            else
            {
                testPoint.AsLeftReading = null;
            }

            return testPoint;
        }

        public object Clone()
        {
            return new TestPoint<T>(this);
        }

        public bool BusinessMatch(TestPoint<T> other)
        {
            // The order number is checked first, then the name keys with Equals. For example,
            // points 1/A and 1/B do not match, while 1/A and 1/A do. other must not be null.
            if (this.TestPointOrderNumber == other.TestPointOrderNumber)
            {
                return this.TestPointName.TranslationKey.Equals(other.TestPointName.TranslationKey);
            }

            return false;
        }

        public void Update(TestPoint<T> testPoint, bool asFound)
        {
            // Picks the same slot on both points, and this point's slot must be non-null and is
            // updated in place. TestPointPerformed is taken from the other point on either run.
            BaseTestReading thisReading = asFound ? this.AsFoundReading : this.AsLeftReading;
            BaseTestReading otherReading = asFound ? testPoint.AsFoundReading : testPoint.AsLeftReading;
            this.TestPointPerformed = testPoint.TestPointPerformed;
            thisReading.Update(otherReading);

            // This method never clears the flag, so after one as-left update TestPointStatus keeps
            // reading as-left, even after later as-found updates.
            if (!asFound)
            {
                this.AsLeftTestPerformed = true;
            }
        }
    }
}
