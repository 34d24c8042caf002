/*
 * Carries the statements a certificate can offer, each wrapped in Lockable, together with the
 * single statement currently selected.
 */
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetCertificateStatements
{
    public class CertificateStatementDto
    {
        public IReadOnlyCollection<Lockable<string>> AvailableStatements { get; set; }
        public string SelectedStatement { get; set; }
    }
}
