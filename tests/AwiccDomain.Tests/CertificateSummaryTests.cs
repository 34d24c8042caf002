using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValueObjects;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The certificate summary as the set-summary command creates it from the summary screen.
    /// </summary>
    public class CertificateSummaryTests
    {
        private static CertificateSummaryCandidate Summary(string statement, bool asFound, bool asLeft) => new()
        {
            CertificateStatement = statement, AsFoundTestExists = asFound, AsLeftTestExists = asLeft,
            OptionalRemarks = new OptionalRemarksCandidate(), Comments = "checked"
        };

        [Fact]
        public void The_statement_must_fit_the_stages_tested()
        {
            Assert.True(CertificateSummary.Create(Summary(CertificateStatement.AsFoundMaintenance.Name, true, true)).IsFailure);
            Assert.True(CertificateSummary.Create(Summary(CertificateStatement.AsLeftRepair.Name, true, false)).IsFailure);

            var both = CertificateSummary.Create(Summary(CertificateStatement.Both.Name, true, true));
            Assert.Equal(CertificateStatement.Both, both.Value.CertificateStatement);
            Assert.Equal(CertificateStatement.AsLeftRepair,
                CertificateSummary.Create(Summary(CertificateStatement.AsLeftRepair.Name, false, true)).Value.CertificateStatement);
        }
    }
}
