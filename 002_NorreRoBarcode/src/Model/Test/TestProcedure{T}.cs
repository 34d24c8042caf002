/*
 * A numbered group of test points whose overall status is the highest test point status. The
 * static builder creates the reading/merging procedure for a device, and UpdateValues merges
 * incoming points into the existing ones by business key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.Model.Test
{
    [Serializable]
    public class TestProcedure<T>
        where T : struct, IComparable, IConvertible, IFormattable
    {
        public static List<TestProcedure<BarcodePosition>> InitializeReadingMergingTestProcedures(
            BarcodeDevice device)
        {
            var result = new List<TestProcedure<BarcodePosition>>();
            // Distinct positions covered by any reader, in first-seen order.
            var barcodePositions = device.Readers.SelectMany(x => x.BarcodePositions.Select(bp => bp.Value)).Distinct().ToList();
            var locationOptions = new List<LocationOption>
                {LocationOption.Left, LocationOption.Center, LocationOption.Right};
            var testPoints = new List<TestPoint<BarcodePosition>>();
            int testPointNumber = 1;
            // Makes three points per position, numbered on from 1: for example, positions Top and
            // Left give Top at 1 to 3 and Left at 4 to 6, for Left, Center and Right. Every point
            // lists all readers, each with the point's own number, a flag for whether that reader
            // covers the position, and PassPass as its start result.
            barcodePositions.ForEach(barcodePosition =>
            {
                foreach (var locationOption in locationOptions)
                {
                    var readersInfo = device.Readers.Select(x =>
                        new BarcodeReaderTestInfo(x.Id, testPointNumber,
                            x.BarcodePositions.Any(bp => bp.Value == barcodePosition),
                            x.Position.Value, x.NumberAsciiValue, PassAdjustedFailNaOption.PassPass)).ToList();
                    testPoints.Add(TestPoint<BarcodePosition>.InitializeDefaultReadingMergingTestPoint(testPointNumber++,
                        locationOption, readersInfo, barcodePosition));
                }
            });

            // Always one procedure, numbered 1, even when no reader has positions and the point
            // list is empty.
            result.Add(new TestProcedure<BarcodePosition>(1, testPoints));
            return result;
        }

        protected TestProcedure(int procedureOrderNumber, IEnumerable<TestPoint<T>> testPoints)
        {
            ProcedureOrderNumber = procedureOrderNumber;
            TestPoints = new List<TestPoint<T>>(testPoints);
        }

        protected TestProcedure()
        {
            TestPoints = new List<TestPoint<T>>();
        }

        public int ProcedureOrderNumber { get; set; }

        [XmlArrayItem("TestPoint")]
        public List<TestPoint<T>> TestPoints { get; set; }

        public PassAdjustedFailNaOption TestProcedureStatus
        {
            get
            {
                // Guarded because Max on an empty sequence of values throws.
                if (TestPoints == null || TestPoints.Any() == false)
                {
                    return PassAdjustedFailNaOption.Na;
                }

                return TestPoints.Max(x => x.TestPointStatus);
            }
            set { }
        }
        /// <summary>
        /// Each incoming point must match an existing one by order number, name and location, or
        /// ArgumentException is thrown; points updated before that stay updated.
        /// </summary>
        public virtual void UpdateValues(IEnumerable<TestPoint<T>> testPoints)
        {
            foreach (var testPoint in testPoints)
            {
                var matchingTestPoint =
                    TestPoints.FirstOrDefault(x => x.BusinessMatch(testPoint));
                if (matchingTestPoint == null)
                {
                    throw new ArgumentException(
                        $"Missing test point with #{testPoint.TestPointOrderNumber} and location: '{testPoint.TestPointName?.TranslationKey}'");
                }

                matchingTestPoint.Update(testPoint);
            }
        }
    }
}
