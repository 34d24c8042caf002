/*
 * Holds a generic list of test points, stores the results of a run and derives the procedure's
 * overall results. StoreTestResult matches incoming points to stored ones by TestPointOrder. It
 * adds new points, updates only the as-found or as-left side of existing ones, and sets the
 * performed flags. The overall result prefers the as-left result once that is no longer Na. The
 * XmlInclude attributes register the derived procedure types for XML serialization.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    [XmlInclude(typeof(PhSensorInputTestProcedure))]
    [XmlInclude(typeof(SensorInputTestProcedure))]
    [XmlInclude(typeof(GeneratorCurrentTestProcedure))]
    [XmlInclude(typeof(BuretteTestProcedure))]
    [XmlInclude(typeof(MeasuredOvenTemperaturesTestProcedure))]
    [XmlInclude(typeof(TemperatureStabilityTestProcedure))]
    [XmlInclude(typeof(MeasuredValueTestProcedure))]
    public class TestProcedure<T> where T : BaseTestPoint
    {
        private List<T> testPoints;

        #region Constructor

        public TestProcedure()
        {
            // Both constructors start TestPoints as an empty list, so the getters below can call
            // Any without a null check until the list is replaced.
            TestPoints = new List<T>();
        }

        public TestProcedure(int testProcedureOrder) : this()
        {
            TestProcedureOrder = testProcedureOrder;
        }

        #endregion

        #region Public Properties

        public bool TestPerformed { get; set; }

        public bool AsLeftTestPerformed { get; set; }

        public int TestProcedureOrder { get; set; }

        public virtual IndicationResult ProcedureOvarallAsFoundResult
        {
            // Worst result of all points; Na while no point is stored.
            get { return TestPoints.Any() ? TestPoints.Max(x => x.GetResultForOption(Options.PerformedAsFound)) : IndicationResult.Na; }
            // The empty setter discards any assigned value, and the getter always recomputes;
            // derived procedures override the getter.
            set { }
        }

        public virtual IndicationResult ProcedureOvarallAsLeftResult
        {
            get { return TestPoints.Any() ? TestPoints.Max(x => x.GetResultForOption(Options.AsLeft)) : IndicationResult.Na; }
            set { }
        }

        public IndicationResult ProcedureOverallResult
        {
            get
            {
                // If as found gives X and as left gives Na, the result is X; any non-Na as-left
                // result replaces it.
                return ProcedureOvarallAsLeftResult == IndicationResult.Na ? 
                    ProcedureOvarallAsFoundResult : ProcedureOvarallAsLeftResult;
            }
            set { }
        }

        public List<T> TestPoints
        {
            get { return testPoints; }
            set { testPoints = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the run as performed when its points were filled in place (the screens edit the
        /// stored points directly).
        /// </summary>
        public virtual void StoreTestResult(bool asLeft)
        {
            TestPerformed = true;

            if (asLeft) AsLeftTestPerformed = true;
        }

        public virtual void StoreTestResult(IEnumerable<T> testPoints, bool asLeft)
        {
            if (testPoints == null) throw new ArgumentException("Parameter 'testPoints' cannot be null.", "testPoints");
            // An empty sequence is rejected, so this overload marks the run as performed only when
            // at least one point arrives.
            if (!testPoints.Any()) throw new ArgumentException("Parameter 'testPoints' must contain list.", "testPoints");

            TestPerformed = true;

            if (asLeft) AsLeftTestPerformed = true;

            foreach (var testPoint in testPoints)
            {
                var testPointInstance = TestPoints.FirstOrDefault(x => x.TestPointOrder == testPoint.TestPointOrder);
                if (testPointInstance == null)
                {
                    // The caller's point object is stored itself, not a clone. Two incoming points
                    // with the same order mean the second one updates the first.
                    TestPoints.Add(testPoint);
                }
                else
                {
                    testPointInstance.UpdateValues(asLeft, testPoint);
                }
            }
        }

        #endregion
    }
}
