/*
 * MediatR command pairing an imported certificate id with the path of its data file.
 */
using MediatR;

namespace NorreRo.Common.Application.ImportCertificate.Commands;

public class SetImportedCertificateIdCommand : IRequest
{
    public string ImportedCertificateId { get; set; } = null!;

    public string CertificateDataFilePath { get; set; } = null!;
}
