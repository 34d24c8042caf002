/*
 * One error-of-indication point: indication, MPE, theoretical indication and error, two nullable
 * feErrorFlag values and a nullable result.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.FLV.Models {
    [System.Serializable]
    public class ErrorOfIndicationReading {
        public NumberDisplay Indication { get; set; }
        public NumberDisplay Mpe { get; set; }
        public NumberDisplay TheoryIndication { get; set; }
        public NumberDisplay Error { get; set; }
        public feErrorFlag? ErrorFlag { get; set; }
        public feErrorFlag? MpeFlag { get; set; }
        public IndicationResult? Result { get; set; }
    }
}
