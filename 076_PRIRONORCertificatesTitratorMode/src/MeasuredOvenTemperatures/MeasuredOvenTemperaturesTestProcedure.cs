using System;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures
{
    [Serializable]
    public class MeasuredOvenTemperaturesTestProcedure : TestProcedure<MeasuredOvenTemperaturesTestPoint>
    {
        public MeasuredOvenTemperaturesTestProcedure()
        {
        }

        public MeasuredOvenTemperaturesTestProcedure(int testProcedureOrder) : base(testProcedureOrder)
        {
        }
    }

    [Serializable]
    public class TemperatureStabilityTestProcedure : TestProcedure<TemperatureStabilityTestPoint>
    {
        public TemperatureStabilityTestProcedure()
        {
        }

        public TemperatureStabilityTestProcedure(int testProcedureOrder) : base(testProcedureOrder)
        {
        }
    }
}
