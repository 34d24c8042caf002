/*
 * Weighing configuration: the unit of measure and instrument type as text, and the ranges, which
 * use RangeDataModel from the Device models.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWISetupWeighingConfigurationDataModel
    {
        public string UnitOfMeasure { get; set; }

        public string InstrumentType { get; set; }

        public ReadOnlyCollection<RangeDataModel> Ranges { get; set; }
    }
}
