/*
 * Declares the query contract for certificate import summaries and the opinion type attached to
 * them. CertImportSummaryOpinion adds an integer code to an opinion, and its equality and hash
 * code depend on that code alone, ignoring severity and message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;

namespace PRIRONOR.Certificates.Shared.Services.CertificateImport
{
    public interface ICertificateImportQueryService
    {
        Task<Result<IReadOnlyCollection<CertificateImportSummary>, IValidationState>> QueryCertificatesAsync(CertificateRepositoryQuery query, CancellationToken cancellationToken);
    }

    public class CertImportSummaryOpinion : Opinion, IEquatable<CertImportSummaryOpinion>
    {
        public CertImportSummaryOpinion(int opinionCode, OpinionSeverity severity, string debugMessage) : base(severity, debugMessage)
        {
            OpinionCode = opinionCode;
        }

        public int OpinionCode { get; }

        public override bool Equals(object obj) => obj is CertImportSummaryOpinion coObj && Equals(coObj);
        /// <summary>
        /// The hash is the code itself, which keeps it consistent with Equals.
        /// </summary>
        public override int GetHashCode() => OpinionCode;

        /// <summary>
        /// Two opinions with the same code but different severity or message are equal, for example
        /// any two carrying Int32.MinValue.
        /// </summary>
        public bool Equals(CertImportSummaryOpinion other) => !(other is null) && other.OpinionCode == this.OpinionCode;
        /// <summary>
        /// Two null operands compare equal; a null and a non-null operand compare unequal.
        /// </summary>
        public static bool operator ==(CertImportSummaryOpinion left, CertImportSummaryOpinion right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(CertImportSummaryOpinion left, CertImportSummaryOpinion right) => !(left == right);
    }
}
