/*
 * Returns an article's reference-weight data for a test load: its gross weight, an optional
 * reference weight, a control-instrument flag and weight ids. The properties have private setters,
 * so other code cannot assign them directly and they are populated when the object is created from
 * mapped data.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetTestPackage
{
    public class ArticleReferenceWeightDto
    {
        public string TestLoadId { get; private set; }
        public string Name { get; private set; }
        public decimal NominalGrossWeight { get; private set; }
        public decimal? ReferenceWeightsTestLoad { get; private set; }
        public bool UseNonAWIControlInstrument { get; private set; }
        public IEnumerable<WeightId> WeightIds { get; private set; }
    }
}
