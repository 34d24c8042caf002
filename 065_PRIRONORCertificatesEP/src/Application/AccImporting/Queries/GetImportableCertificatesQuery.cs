/*
 * MediatR query with a single DateTime parameter, answered with an array of
 * CertificateImportSummary records.
 */
namespace PRIRONOR.Certificates.EP.Application.AccImporting.Queries
{
    using System;

    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.Shared.Services.CertificateImport;

    public class GetImportableCertificatesQuery : IRequest<CertificateImportSummary[]>
    {
        public DateTime ModifiedFrom { get; set; }
    }
}
