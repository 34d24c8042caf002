using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// Generator current procedure; remembers whether the optional points were tested.
    /// </summary>
    [Serializable]
    public class GeneratorCurrentTestProcedure : TestProcedure<TestPoint>
    {
        public GeneratorCurrentTestProcedure()
        {
        }

        public GeneratorCurrentTestProcedure(int testProcedureOrder) : base(testProcedureOrder)
        {
        }

        public bool PerformOptionalTests { get; set; }

        public void StoreTestResult(IEnumerable<GeneratorCurrentTestPoint> testPoints, bool asLeft, bool performOptionalTests)
        {
            PerformOptionalTests = performOptionalTests;
            StoreTestResult(testPoints?.Cast<TestPoint>(), asLeft);
        }
    }
}
