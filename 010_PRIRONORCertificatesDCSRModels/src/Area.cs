/*
 * A named area holding the groups of questions shown under it.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DCSR.Models
{
    public class Area
    {
        public string AreaName { get; set; }

        public List<Group> Groups { get; set; } = new List<Group>();
    }
}
