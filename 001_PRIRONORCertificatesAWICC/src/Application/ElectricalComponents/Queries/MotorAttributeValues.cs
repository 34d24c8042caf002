/*
 * Result of GetMotorAttributeValuesQuery: manufacturer and model string collections, both left
 * null until a caller assigns them.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries
{
    public class MotorAttributeValues
    {
        public IReadOnlyCollection<string> Manufacturers { get; set; }
        public IReadOnlyCollection<string> Models { get; set; }
    }
}
