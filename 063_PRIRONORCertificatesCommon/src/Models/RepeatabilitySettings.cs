/*
 * Repeatability settings: the base reference weight and tolerance plus a count of points.
 */
using System;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class RepeatabilitySettings : SettingsBase
    {
        public int Points { get; set; }
    }
}
