/*
 * Holds as-found and as-left weighing performance loads as SubstitutionTestLoad lists, both
 * created empty; the same shape as EccentricitySubstitutionReadings.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.ALROLIA.Models.Specification
{
    [Serializable]
    public class WeighingPerformanceReadings
    {
        public WeighingPerformanceReadings()
        {
            AsFoundPoints = new List<SubstitutionTestLoad>();
            AsLeftPoints = new List<SubstitutionTestLoad>();
        }

        public List<SubstitutionTestLoad> AsFoundPoints { get; set; }

        public List<SubstitutionTestLoad> AsLeftPoints { get; set; }
    }
}
