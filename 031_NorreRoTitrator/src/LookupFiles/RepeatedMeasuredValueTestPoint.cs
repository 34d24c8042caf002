/*
 * Test point for repeated measured-value readings. It holds a weight value, a count of readings,
 * summary format strings, and a flag condition on whether the serial number is on the glass.
 */
using System;
using System.Xml.Serialization;

namespace NorreRo.Titrator.LookupFiles
{
    public class RepeatedMeasuredValueTestPoint : BaseTestPoint
    {
        public double WeightValue { get; set; }
        public string WeightValueFormatString { get; set; }
        public MeasuredValueCondition TestPointCondition { get; set; }

        [XmlElement(IsNullable = true)]
        public string ReferenceValueFormatString { get; set; }

        [XmlElement(IsNullable = true)]
        public string SeriesValueFormatString { get; set; }

        public int NumberOfRepeatedReadings { get; set; }
        public MeasuredValueSummary Summary { get; set; }
    }
}

[Flags]
public enum MeasuredValueCondition : byte
{
    IsSerialNoOnGlass = 1,
    NotIsSerialNoOnGlass = 4,
    /// <summary>
    /// Always is 1 | 4 = 5, so it carries both single-flag bits.
    /// </summary>
    Always = IsSerialNoOnGlass | NotIsSerialNoOnGlass
}
