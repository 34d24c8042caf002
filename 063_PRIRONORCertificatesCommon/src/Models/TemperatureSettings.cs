/*
 * One temperature step: its order, a time interval, a target temperature, tolerances above and
 * below, and the unit.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class TemperatureSettings
    {
        public int Order { get; set; }
        public int TimeInterval { get; set; }
        public int TargetTemp { get; set; }
        public long ToleranceAbove { get; set; }
        public long ToleranceBelow { get; set; }
        public string UnitOfMeasure { get; set; }
    }
}
