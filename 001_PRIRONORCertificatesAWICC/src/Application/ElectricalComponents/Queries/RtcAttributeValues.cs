/*
 * Result of GetRtcAttributeValuesQuery: manufacturer and version string collections, both null
 * until assigned.
 */
using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries
{
    public class RtcAttributeValues
    {
        public IReadOnlyCollection<string> Manufacturers { get; set; }
        public IReadOnlyCollection<string> Versions { get; set; }
    }
}
