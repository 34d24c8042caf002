using System;

namespace NorreRo.Dkd.Models
{
    /// <summary>
    /// A best measurement capability of the service provider for the weight class used: the
    /// coefficient that applies up to its maximum load.
    /// </summary>
    [Serializable]
    public class Bmc
    {
        public double Coefficient { get; set; }
        public double Maximum { get; set; }
        public string ServiceProviderName { get; set; }
    }
}
