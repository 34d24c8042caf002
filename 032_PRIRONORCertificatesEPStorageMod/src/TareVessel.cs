/*
 * Identifies a tare vessel by its id and description.
 */
using System;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class TareVessel
    {
        public string Id { get; set; }
        public string Desc { get; set; }
    }
}
