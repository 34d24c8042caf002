using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow
{
    /// <summary>
    /// Carrier gas flow point: the displayed flow against the flow meter's value.
    /// </summary>
    [Serializable]
    public class CarrierGasFlowTestPoint : MeasuredResultTestPoint
    {
        public CarrierGasFlowTestPoint()
        {
            FlowValue = new NumberDisplay();
        }

        private CarrierGasFlowTestPoint(CarrierGasFlowTestPoint other) : base(other)
        {
        }

        public NumberDisplay FlowValue { get; set; }

        protected override void CopyValues(MeasuredResultTestPoint other)
        {
            base.CopyValues(other);
            FlowValue = ((CarrierGasFlowTestPoint)other).FlowValue?.Clone() as NumberDisplay;
        }

        public override object Clone()
        {
            return new CarrierGasFlowTestPoint(this);
        }
    }

    [Serializable]
    public class CarrierGasFlowTestProcedure : TestProcedure<CarrierGasFlowTestPoint>
    {
        public CarrierGasFlowTestProcedure()
        {
        }

        public CarrierGasFlowTestProcedure(int testProcedureOrder) : base(testProcedureOrder)
        {
        }
    }
}
