/*
 * Holds conditions data for transfer: nullable inbound and outbound belt speeds, device-kind
 * flags, speed unit strings and a validation message collection, with state tracking inherited
 * from StatefulObject.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto
{
    public class ConditionsDto : StatefulObject<ConditionsState>
    {
        public decimal? OutboundBeltSpeed { get; set; }

        public decimal? InboundBeltSpeed { get; set; }

        public bool IsBidirectionalDevice { get; set; }
        public bool IsCheckweigher { get; set; }

        public string SpeedUnitOfMeasure { get; set; }

        public ValidationErrorCollection Messages { get; set; }

        public string NonMeasurableSpeedUnit { get; set; }
    }
}
