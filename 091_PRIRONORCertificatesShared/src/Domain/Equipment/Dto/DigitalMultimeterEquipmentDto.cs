/*
 * Digital multimeter record that adds DC voltage and current accuracy data to the base equipment
 * fields, with Type always reading DigitalMultimeter.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

public record DigitalMultimeterEquipmentDto : EquipmentDto
{
    /// <summary>
    /// The override has only a getter, so a Type set through the base init accessor is never
    /// returned when read.
    /// </summary>
    public override EquipmentType Type => EquipmentType.DigitalMultimeter;
    public string ModelType { get; init; } 
    public decimal VoltageValue { get; init; } 
    public decimal AccuracySpecification { get; init; }
    public string DcVoltageAccuracy { get; init; }
    public decimal ReadingPercent { get; init; }
    public decimal RangePercent { get; init; }
    public string DcCurrentAccuracy { get; init; }
    /// <summary>
    /// The current range and percent values are nullable, one each for the 1 A, 100 mA and 10 mA
    /// ranges, so any range can stay unset.
    /// </summary>
    public decimal? RangeCurrentAt1A { get; init; }
    public decimal? RangeCurrentAt100mA { get; init; }
    public decimal? RangeCurrentAt10mA { get; init; }
    public decimal? ReadingCurrentPercentAt1A { get; init; }
    public decimal? ReadingCurrentPercentAt100mA { get; init; }
    public decimal? ReadingCurrentPercentAt10mA { get; init; }
    public decimal? RangeCurrentPercentAt1A { get; init; }
    public decimal? RangeCurrentPercentAt100mA { get; init; }
    public decimal? RangeCurrentPercentAt10mA { get; init; }
}
