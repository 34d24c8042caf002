/*
 * One point of a test procedure: a named position, a location along it, an order number and each
 * reader's result there. The point's status is the highest result among its readers. BusinessMatch
 * and Update let a procedure find a point by number, name and location and copy incoming reader
 * results into it. Clone copies each part through its own Clone call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model.Test
{
    [Serializable]
    public sealed class TestPoint<T> : ICloneable
        where T : struct, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// Both factories build the same point, marked as performed; they differ only in name.
        /// </summary>
        public static TestPoint<BarcodePosition> InitializeReadingMergingTestPointForOption(int testPointOrderNumber, LocationOption locationOption, List<BarcodeReaderTestInfo> readersInfo, BarcodePosition testPointNameTranslationKey)
        {
            return new TestPoint<BarcodePosition>(testPointOrderNumber, locationOption, readersInfo, testPointNameTranslationKey);
        }

        public static TestPoint<BarcodePosition> InitializeDefaultReadingMergingTestPoint(int testPointOrderNumber, LocationOption locationOption, List<BarcodeReaderTestInfo> readersInfo, BarcodePosition testPointNameTranslationKey)
        {
            return new TestPoint<BarcodePosition>(testPointOrderNumber, locationOption, readersInfo, testPointNameTranslationKey);
        }

        private TestPoint()
        {
        }
        private TestPoint(int testPointOrderNumber, LocationOption locationOption, List<BarcodeReaderTestInfo> readersInfo, T testPointNameTranslationKey)
            : this(testPointOrderNumber, locationOption, readersInfo, testPointNameTranslationKey, true)
        {
        }

        /// <summary>
        /// Wraps the enum keys in GenericTranslatableItem objects and keeps the readersInfo list
        /// itself rather than copying it.
        /// </summary>
        private TestPoint(int testPointOrderNumber, LocationOption locationOption, List<BarcodeReaderTestInfo> readersInfo, T testPointNameTranslationKey, bool testPointPerformed)
        {
            TestPointOrderNumber = testPointOrderNumber;
            TestPointName = GenericTranslatableItem<T>.Create(testPointNameTranslationKey);
            LocationName = GenericTranslatableItem<LocationOption>.Create(locationOption);
            ReadersInfo = readersInfo;
            TestPointPerformed = testPointPerformed;
        }

        private TestPoint(TestPoint<T> other)
        {
            TestPointOrderNumber = other.TestPointOrderNumber;
            TestPointName = other.TestPointName.Clone() as GenericTranslatableItem<T>;
            LocationName = other.LocationName.Clone() as GenericTranslatableItem<LocationOption>;
            ReadersInfo = other.ReadersInfo.Clone();
            TestPointPerformed = other.TestPointPerformed;
        }

        #region Properties

        public GenericTranslatableItem<T> TestPointName { get; set; }

        public GenericTranslatableItem<LocationOption> LocationName { get; set; }

        public int TestPointOrderNumber { get; set; }

        public bool TestPointPerformed { get; set; }

        [XmlArrayItem("BarcodeReaderTestInfo")]
        public List<BarcodeReaderTestInfo> ReadersInfo { get; set; }

        /// <summary>
        /// Computed on every read; the empty setter only lets serialization carry the property, and
        /// any written value is dropped.
        /// </summary>
        public PassAdjustedFailNaOption TestPointStatus
        {
            get => GetMaxStatus();
            set { }
        }

        #endregion


        /// <summary>
        /// Starts from Na and keeps the largest integer value, counting a reader with no
        /// SelectedResult as 0, not as Na. With no readers the result is Na, and it is never below
        /// Na's own integer value. For example, if the readers hold values 1 and 3 and Na is below
        /// 3, the result is the member with value 3. Throws if ReadersInfo is null.
        /// </summary>
        private PassAdjustedFailNaOption GetMaxStatus()
        {
           var result = PassAdjustedFailNaOption.Na;
           foreach(var reader in ReadersInfo)
           {
               result = (PassAdjustedFailNaOption)Math.Max((int)result, reader.SelectedResult.HasValue ? (int)reader.SelectedResult.Value : 0);
           }
            return result;
        }

        public object Clone()
        {
            return new TestPoint<T>(this);
        }

        /// <summary>
        /// Matches on order number, position key and location key together, ignoring readers and
        /// results; other must be non-null.
        /// </summary>
        public bool BusinessMatch(TestPoint<T> other)
        {
            if (TestPointOrderNumber == other.TestPointOrderNumber)
            {
                if (TestPointName.TranslationKey.Equals(other.TestPointName.TranslationKey))
                {
                    return LocationName.TranslationKey.Equals(other.LocationName.TranslationKey);
                }
            }

            return false;
        }

        /// <summary>
        /// For each local reader, copies SelectedResult from the incoming reader with the same
        /// ReaderId. Local readers missing from the incoming point keep their result, and incoming
        /// readers with no local match are ignored. TestPointPerformed is always taken from the
        /// incoming point.
        /// </summary>
        public void Update(TestPoint<T> testPoint)
        {
            ReadersInfo.ForEach(ri =>
            {
                var localTestPoint = testPoint.ReadersInfo.FirstOrDefault(x => x.ReaderId == ri.ReaderId);
                if (localTestPoint != null)
                {
                    ri.SelectedResult = localTestPoint.SelectedResult;
                }
            });
            TestPointPerformed = testPoint.TestPointPerformed;
        }
    }
}
