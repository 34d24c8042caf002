/*
 * Result of GetLoadcellAttributeValuesQuery: three string collections for manufacturers, models
 * and types, each null until assigned.
 */
using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries
{
    public class LoadcellAttributeValues
    {
        public IReadOnlyCollection<string> Manufacturers { get; set; }
        public IReadOnlyCollection<string> Models { get; set; }
        public IReadOnlyCollection<string> Types { get; set; }
    }
}
