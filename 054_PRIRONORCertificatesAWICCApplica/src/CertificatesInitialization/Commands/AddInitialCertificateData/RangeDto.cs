/*
 * Holds one numbered weighing range of a conveyor; every numeric value is nullable and may be
 * absent.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class RangeDto
	{
		public int Number { get; set; }
		public decimal? Capacity { get; set; }
		public decimal? D { get; set; }
		public decimal? E { get; set; }
		public decimal? HighResolutionValue { get; set; }
	}
}
