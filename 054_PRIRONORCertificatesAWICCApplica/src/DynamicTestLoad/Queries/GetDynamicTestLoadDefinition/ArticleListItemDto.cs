/*
 * Carries one article row of a dynamic test load definition. Most editable values are wrapped in
 * Lockable, which pairs a value with a Locked flag, so an update can replace the value and keep
 * the flag.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition
{
    using Certificates.Shared.Types;
    using System.Collections.Generic;
    

    public class ArticleListItemDto
	{
		public string Name { get; set; }
		public Lockable<decimal?> NominalNetWeight { get; set; }
		public decimal? NominalGrossweight { get; set; }
		public decimal? PercentOfDeviceCapacity { get; set; }
		public Lockable<bool> RequiresEccentricityCalibration { get; set; }
		public Lockable<decimal?> TargetThroughput { get; set; }
		public Lockable<decimal?> Speed { get; set; }
		public Lockable<decimal?> CorrectionFactor { get; set; }
		public Lockable<decimal?> NominalTareWeight { get; set; }
		public Lockable<decimal?> Length { get; set; }
		public Lockable<decimal?> Width { get; set; }
		public Lockable<decimal?> Height { get; set; }
		public IEnumerable<Lockable<int>> Conveyors { get; set; }
		public byte[] ImageBytes { get; set; }
		public int PercentOfCapacity { get; set; }
		/// <summary>
		/// The spec data handler uses this id to find the article's package correction factor among
		/// the candidates.
		/// </summary>
		public string TestLoadId { get; set; }
		public bool OnAWI { get; set; }
		/// <summary>
		/// Calibrated and DynamicallyTested have internal setters, so only code in this assembly
		/// can set them.
		/// </summary>
		public bool Calibrated { get; internal set; }
		public bool DynamicallyTested { get; internal set; }
        public Lockable<string> NonMeasurableSpeedUnit { get; set; }
    }
}
