/*
 * Answers the certificate-codes query. It loads the current certificate model from the repository
 * and checks, through SettingsCollector, a service-document permission for each of five codes.
 * Unless the model holds exactly PHARMA, it removes from the model every code whose permission is
 * missing. The response then reports each code as a flag read from the masked model, locked
 * whenever its permission is missing.
 */
using MediatR;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Queries.Handlers
{
    public class GetCertificateCodesQueryHandler : IRequestHandler<GetCertificateCodesQuery, CertificateCodesResponse>
    {
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// Service-document identifiers passed to HasServiceDocumentPermission; each one guards a
        /// single certificate code flag (EP, USP, JP, IP, CP).
        /// </summary>
        const string ServiceDocumentEP = "93";
        const string ServiceDocumentUSP = "98";
        const string ServiceDocumentJP = "97.JP";
        const string ServiceDocumentIP = "97.IP";
        const string ServiceDocumentCP = "97.CP";

        public GetCertificateCodesQueryHandler(ICertificateRepository certificateRepository)
        {
            this._certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<CertificateCodesResponse> Handle(GetCertificateCodesQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken)
                                                               .ConfigureAwait(false);
            // All five permissions are read before the masking step because each is used twice:
            // once to filter the model's flags and once to set the matching response field's lock.
            bool hasEpServicePermission = SettingsCollector.Instance.HasServiceDocumentPermission(ServiceDocumentEP);
            bool hasUspServicePermission = SettingsCollector.Instance.HasServiceDocumentPermission(ServiceDocumentUSP);
            bool hasJpServicePermission = SettingsCollector.Instance.HasServiceDocumentPermission(ServiceDocumentJP);
            bool hasCpServicePermission = SettingsCollector.Instance.HasServiceDocumentPermission(ServiceDocumentCP);
            bool hasIpServicePermission = SettingsCollector.Instance.HasServiceDocumentPermission(ServiceDocumentIP);
            // A model whose codes equal exactly PHARMA keeps its codes unchanged; any other
            // combination is filtered by permission.
            if (certificateModel.CertificateCodes != Domain.CertificateCodes.PHARMA)
            {
                // Each term keeps its flag only when the model has it and its permission is
                // granted, otherwise it contributes 0; the terms are then OR-ed together. For
                // example, a model with EP|USP|JP where only EP and JP are permitted gives EP|JP.
                var certificateCode = (certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.EP) & hasEpServicePermission ? Domain.CertificateCodes.EP : 0) | (certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.USP) & hasUspServicePermission ? Domain.CertificateCodes.USP : 0) | (certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.JP) & hasJpServicePermission ? Domain.CertificateCodes.JP : 0) | (certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.IP) & hasIpServicePermission ? Domain.CertificateCodes.IP : 0) | (certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.CP) & hasCpServicePermission ? Domain.CertificateCodes.CP : 0);
                // The masked value replaces the model's codes, so the response below reads the
                // filtered flags rather than the loaded ones.
                certificateModel.SetCertificateCode(certificateCode);
            }
            // BaseCertificateId is copied unchanged, and each lock is the inverse of that code's
            // permission.
            return new CertificateCodesResponse
            {
                BaseCertificateId = certificateModel.CertificateIdBase,
                HasEpCode = new Lockable<bool>(certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.EP), locked: !hasEpServicePermission),
                HasUspCode = new Lockable<bool>(certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.USP), locked: !hasUspServicePermission),
                HasJPCode = new Lockable<bool>(certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.JP), locked: !hasJpServicePermission),
                HasCPCode = new Lockable<bool>(certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.CP), locked: !hasCpServicePermission),
                HasIPCode = new Lockable<bool>(certificateModel.CertificateCodes.HasFlag(Domain.CertificateCodes.IP), locked: !hasIpServicePermission),
            };
        }
    }
}
