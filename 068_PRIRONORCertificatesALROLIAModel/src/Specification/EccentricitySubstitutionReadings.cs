/*
 * Holds as-found and as-left eccentricity substitution loads as two lists, both created empty. It
 * has the same shape as WeighingPerformanceReadings.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.ALROLIA.Models.Specification
{
    [Serializable]
    public class EccentricitySubstitutionReadings
    {
        public EccentricitySubstitutionReadings()
        {
            AsFoundPoints = new List<SubstitutionTestLoad>();
            AsLeftPoints = new List<SubstitutionTestLoad>();
        }

        public List<SubstitutionTestLoad> AsFoundPoints { get; set; }

        public List<SubstitutionTestLoad> AsLeftPoints { get; set; }
    }
}
