/*
 * Holds a list of decimal percentage values together with an integer Factor.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Common.Models.Impl
{
    public class PercentageRange
    {
        public int Factor { get; set; }

        public List<decimal> PercentageValues { get; set; }

    }
}
