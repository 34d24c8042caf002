using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels
{
	/// <summary>
	/// A plain mutable read model: nothing here validates it or sets ConveyorNumbers, which may be
	/// null.
	/// </summary>
	public class ArticleProgressReadModel
	{
		public string TestLoadId { get; set; }
		public string Name { get; set; }
		public bool IsCalibrated { get; set; }
		/// <summary>
		/// If this article requires eccentricity calibration for certification.
		/// NOTE: Only valid if <see cref="IsCalibrated"/> is true.
		/// </summary>
		public bool RequiresEccentricityCalibration { get; set; }
		public IReadOnlyCollection<int> ConveyorNumbers { get; set; }
	}
}
