/*
 * Holds one substitution test load: point number, load, load type, names and reading. DeltaL is
 * its only nullable number.
 */
using System;

namespace PRIRONOR.Certificates.ALROLIA.Models.Specification
{
    [Serializable]
    public class SubstitutionTestLoad
    {
        public int TestPoint { get; set; }

        public double TestLoad { get; set; }

        public string SubstitutionLoadType { get; set; }

        public string LoadName { get; set; }

        public string MakeUpLoad { get; set; }

        public double Reading { get; set; }

        public double? DeltaL { get; set; }
    }
}
