/*
 * Answers whether a given cached certificate is balance-connected: it looks the certificate up in
 * the import certificates cache by id and reads the IsBalanceConnected flag from its import data,
 * and a failed lookup is passed back as the failure result.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Queries
{
    /// <summary>
    /// gets is balanced data from certificate
    /// </summary>
    public class GetIsBalancedCertificateQueryHandler : IRequestHandler<GetIsBalancedCertificateQuery, Result<bool, IValidationState>>
    {
        /// <summary>
        /// Sole data source; the handler keeps no other state.
        /// </summary>
        private readonly IImportCertificatesCache _importCertificatesCache;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="importCertificatesCache"></param>
        public GetIsBalancedCertificateQueryHandler(IImportCertificatesCache importCertificatesCache)
        {
            _importCertificatesCache = importCertificatesCache.ThrowIfNull(nameof(importCertificatesCache));
        }

        /// <summary>
        /// handles the query
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<Result<bool, IValidationState>> Handle(GetIsBalancedCertificateQuery request, CancellationToken cancellationToken)
        {
            // Each Map runs only on a successful result, so a lookup failure skips both;
            // ConfigureAwait(true) resumes on the captured context, unlike the import data
            // handler.
            return await _importCertificatesCache.GetByCertificateId(request.CertificateId, cancellationToken)
                .Map(cert => cert.CertificateData)
                .Map(certData => certData.ImportData.IsBalanceConnected)
                .ConfigureAwait(true);
        }
    }
}
