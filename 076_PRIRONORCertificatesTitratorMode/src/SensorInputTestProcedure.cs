/*
 * Models a procedure that keeps a list of SourceInputTestPoint entries, matched by TestPointOrder,
 * besides its inherited TestPoints. StoreSourceInputTestResult adds unknown source points and
 * updates one side of known ones. The overall as-found and as-left results take the worst of the
 * base result and every source point's result, by the larger underlying enum value.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class SensorInputTestProcedure : TestProcedure<TestPoint>
    {
        #region Constructor

        public SensorInputTestProcedure()
        {
            // Both constructors create the list, so the result getters and
            // StoreSourceInputTestResult can use it without null checks.
            SourceTestPoints = new List<SourceInputTestPoint>();
        }

        public SensorInputTestProcedure(int testProcedureOrder) : base(testProcedureOrder)
        {
            SourceTestPoints = new List<SourceInputTestPoint>();
        }

        #endregion

        #region Public Properties

        public List<SourceInputTestPoint> SourceTestPoints { get; set; }

        public override IndicationResult ProcedureOvarallAsFoundResult
        {
            get
            {
                var paramResult = base.ProcedureOvarallAsFoundResult;
                // Na while no source point is stored.
                var sensorResult = SourceTestPoints.Any() ? SourceTestPoints.Max(x => x.GetResultForOption(Options.PerformedAsFound)) : IndicationResult.Na;
                return (IndicationResult)Math.Max((int)paramResult, (int)sensorResult);
            }
            set { }
        }

        public override IndicationResult ProcedureOvarallAsLeftResult
        {
            get
            {
                var paramResult = base.ProcedureOvarallAsLeftResult;
                var sensorResult = SourceTestPoints.Any() ? SourceTestPoints.Max(x => x.GetResultForOption(Options.AsLeft)) : IndicationResult.Na;
                return (IndicationResult)Math.Max((int)paramResult, (int)sensorResult);
            }
            set { }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike the base StoreTestResult, this sets AsLeftTestPerformed on an as-left call but
        /// never sets TestPerformed. It accepts an empty sequence, in which case it only sets that
        /// flag.
        /// </summary>
        public void StoreSourceInputTestResult(IEnumerable<SourceInputTestPoint> sensorInputs, bool asLeft)
        {
            if (asLeft)
            {
                AsLeftTestPerformed = true;
            }

            foreach (SourceInputTestPoint sensorInput in sensorInputs)
            {
                var testPoint = SourceTestPoints.FirstOrDefault(x => x.TestPointOrder == sensorInput.TestPointOrder);
                if (testPoint == null)
                {
                    // The caller's object is stored itself, not a clone. If sensorInputs holds two
                    // points with order 3, the first is added and the second then updates that
                    // same object.
                    SourceTestPoints.Add(sensorInput);
                }
                else
                {
                    testPoint.UpdateValues(asLeft, sensorInput);
                }
            }
        }

        #endregion
    }
}
