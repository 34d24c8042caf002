/*
 * Mutable default settings for one conveyor, shaped like ConveyorReadModel but with
 * RangeDefaultsReadModel ranges.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults
{
    public class ConveyorDefaultsReadModel
    {
        public int Number { get; set; }
        public decimal Length { get; set; }
        public string InstrumentType { get; set; }
        public bool SumScale { get; set; }
        public IReadOnlyCollection<RangeDefaultsReadModel> Ranges { get; set; }
    }
}
