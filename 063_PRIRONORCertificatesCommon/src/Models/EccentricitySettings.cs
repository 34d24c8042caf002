/*
 * Eccentricity settings: the base reference weight and tolerance plus a platter shape name.
 */
using System;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class EccentricitySettings : SettingsBase
    {
        public string PlatterShape { get; set; }
    }
}
