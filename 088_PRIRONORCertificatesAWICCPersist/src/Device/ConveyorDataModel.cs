using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Device
{
    public sealed class ConveyorDataModel
    {
        public int Number { get; set; }

        public NumericDataModel Length { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public InstrumentTypeDataModel InstrumentType { get; set; }

        public IReadOnlyCollection<RangeDataModel> Ranges { get; set; }

        public bool SumScale { get; set; }
    }
}
