/*
 * A mutable read model pairing a test load's identity and nominal weights with the WeightId values
 * and a flag choosing a non-AWI control instrument.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels
{
    public class ArticleReferenceWeightReadModel
    {
        public string TestLoadId { get; set; }
        public string Name { get; set; }
        public decimal NominalGrossWeight { get; set; }
        public decimal NominalNetWeight { get; set; }
        public decimal?  ReferenceWeightsTestLoad { get; set; }
        /// <summary>
        /// This has a private setter, so code outside the class cannot assign it, unlike the other
        /// properties.
        /// </summary>
        public decimal? NominalTareWeight { get; private set; }
        public bool UseNonAWIControlInstrument { get; set; }
        public IEnumerable<WeightId> WeightIds { get; set; }
    }
}
