/*
 * Pairs a make-up load number with its text description.
 */
using System;

namespace PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance
{
    [Serializable]
    public class SubstitutionMakeupSpec
    {
        public int Number { get; set; }

        public string MakeUpLoadDesc { get; set; }
    }
}
