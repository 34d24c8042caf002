/*
 * A flat, mutable data carrier for an article: its name, image bytes, weights, dimensions, speed,
 * throughput and correction figures, the conveyors it uses, test load ids and device settings.
 * Most numeric figures are nullable decimals, so a missing value stays null rather than becoming
 * zero. Nothing here is checked or derived, so readers must handle nulls themselves.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos
{
    public class ArticleDto
    {
        public string Name { get; set; }
        public decimal? NominalNetWeight { get; set; }
        public byte[] ImageBytes { get; set; }
        public decimal? NominalGrossweight { get; set; }
        public bool RequiresEccentricityCalibration { get; set; }
        public decimal? TargetThroughput { get; set; }
        public decimal? Speed { get; set; }
        public decimal? CorrectionFactor { get; set; }
        public decimal? NominalTareWeight { get; set; }
        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }
        /// <summary>
        /// Holds plain conveyor numbers. The read-only wrapper stops callers from adding or
        /// removing entries through it, but the property itself can still be replaced.
        /// </summary>
        public ReadOnlyCollection<int> Conveyors { get; set; }
        public decimal? PercentOfDeviceCapacity { get; set; }
        public string TestLoadId { get; set; }
        public string OrginalTestLoadId { get; set; }
        public bool OnAWI { get; set; }
        public DeviceSettingsDto DeviceSettings { get; set; }
        public string NonMeasurableSpeedUnit { get; set; }
    }
}
