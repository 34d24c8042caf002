/*
 * Serializable pair of test selection flags that TccSpecData stores for the coulometer board.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models
{
    [Serializable]
    public class CoulometerBoardSpecData
    {
        public bool GeneratorInterfaceCalibration { get; set; }
        public bool SkipAsFound { get; set; }
    }
}
