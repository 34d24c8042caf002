using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.MeasuredValue
{
    /// <summary>
    /// Measured value test: its weights and the uncertainty computed over them.
    /// </summary>
    [Serializable]
    public class MeasuredValueTestProcedure : TestProcedure<MeasuredValueReadingsTestPoint>
    {
        public MeasuredValueTestProcedure()
        {
            Uncertainty = new NumberDisplay();
        }

        public MeasuredValueTestProcedure(int testProcedureOrder) : base(testProcedureOrder)
        {
            Uncertainty = new NumberDisplay();
        }

        public NumberDisplay Uncertainty { get; set; }
    }
}
