/*
 * Holds the indications recorded during a static eccentricity test, together with that test's send
 * and collect progress flags.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity
{
    [Serializable]
    public class StaticEccentricityExecutionDataModel
    {
        public IReadOnlyCollection<StaticEccentricityIndicationDataModel>? Indications { get; set; }
        
        /// <summary>
        /// Held on the execution model for this test type, unlike SEOI and repeatability, which
        /// keep the same flags on the test model.
        /// </summary>
        public bool TestSentToAWI { get; set; }
        
        public bool TestResultsCollected { get; set; }
    }
}
