/*
 * Holds one conveyor of a device: its number, length, instrument type, sum-scale flag and weighing
 * ranges.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class ConveyorDto
	{
		public int Number { get; set; }
		public decimal Length { get; set; }
		public string InstrumentType { get; set; }
		public ReadOnlyCollection<RangeDto> Ranges { get; set; }
		public bool SumScale { get; set; }
	}
}
