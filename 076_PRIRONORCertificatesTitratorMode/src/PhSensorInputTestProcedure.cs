/*
 * Models a procedure that keeps one pH sensor input point in ImpedancePhSensorInputTest alongside
 * its list of TestPoint entries. StoreTestResult stores the list through the base. It then either
 * clones the impedance point on the first call or updates one side of it on later calls. The
 * overall as-found and as-left results fold that point's result into the base result, with the
 * larger underlying enum value winning.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class PhSensorInputTestProcedure : TestProcedure<TestPoint>
    {
        #region Constructor

        public PhSensorInputTestProcedure()
        {
        }

        public PhSensorInputTestProcedure(int testProcedureOrder, bool sensor2InputEnabled) : base(testProcedureOrder)
        {
            Sensor2InputEnabled = sensor2InputEnabled;
        }

        #endregion

        #region Public Properties

        public bool Sensor2InputEnabled { get; set; }

        public PhSensorInputTestPoint ImpedancePhSensorInputTest { get; set; }

        /// <summary>
        /// The getter reads ImpedancePhSensorInputTest without a null check, so the StoreTestResult
        /// overload below must have set it first. The empty setter discards any assigned value.
        /// </summary>
        public override IndicationResult ProcedureOvarallAsFoundResult
        {
            get
            {
                var paramResult = base.ProcedureOvarallAsFoundResult;
                var sensor2Result = ImpedancePhSensorInputTest.GetResultForOption(Options.PerformedAsFound);
                return (IndicationResult)Math.Max((int)paramResult, (int)sensor2Result);
            }
            set { }
        }

        public override IndicationResult ProcedureOvarallAsLeftResult
        {
            get
            {
                var paramResult = base.ProcedureOvarallAsLeftResult;
                var sensor2Result = ImpedancePhSensorInputTest.GetResultForOption(Options.AsLeft);
                return (IndicationResult)Math.Max((int)paramResult, (int)sensor2Result);
            }
            set { }
        }

        #endregion

        #region Methods

        public void StoreTestResult(IEnumerable<TestPoint> testPoints, bool asLeft, PhSensorInputTestPoint impedanceSensorInput)
        {
            base.StoreTestResult(testPoints, asLeft);

            if (ImpedancePhSensorInputTest == null)
            {
                // The first stored point is a clone, so later edits to the caller's object do not
                // reach this procedure; impedanceSensorInput must not be null here.
                ImpedancePhSensorInputTest = impedanceSensorInput.Clone() as PhSensorInputTestPoint;
            }
            else
            {
                ImpedancePhSensorInputTest.UpdateValues(asLeft, impedanceSensorInput);
            }
        }

        #endregion
    }
}
