/*
 * Carries the weighing setup of a control instrument: its type, its unit of measure, ranges typed
 * as the certificate-initialization command's RangeDto, and an optional range count.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

public record NAWIControlInstrumentSetupWeighingConfigurationDto
{
    public string InstrumentType { get; set; } = null!;

    public IEnumerable<RangeDto> Ranges { get; set; } = null!;

    public string UnitOfMeasure { get; set; } = null!;

    public int? RangeCount { get; set; }
}
