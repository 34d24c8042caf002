/*
 * Carries one numbered indication value together with the timestamp at which it was recorded.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class IndicationUSBDataDto
    {
        public int Number { get; set; }

        public decimal Indication { get; set; }

        public DateTime IndicationTS { get; set; }
    }
}
