/*
 * The readings collected during the NAWI control instrument pre-test.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWIControlInstrumentExecutionDataModel
    {
        public ReadOnlyCollection<NAWIControlInstrumentIndicationDataModel> Indications { get; set; }
    }
}
