using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands.Handlers
{
    /// <summary>
    /// Restores a saved certificate and re-applies the memo: the one typed before the certificate was
    /// suspended (kept in the workflow's state by the module's memo store), else the device's last
    /// specification data's.
    /// </summary>
    public class LoadCertificateCommandHandler : IRequestHandler<NorreRo.Engine.Application.Commands.LoadCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRestoreService<EpCertificateModel> _restoreService;
        private readonly ISpecDataRepository<Models.Specification.EpSpecData> _specDataRepository;
        
        /// <summary> The module's memo store (EpModuleInstaller registers it over the workflow's state). </summary>
        public IMemoStoreService MemoStore { get; set; }

        public LoadCertificateCommandHandler(ICertificateRestoreService<EpCertificateModel> restoreService, ISpecDataRepository<Models.Specification.EpSpecData> specDataRepository)
        {
            _restoreService = restoreService ?? throw new ArgumentNullException(nameof(restoreService));
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
        }
        
        public async Task<Result<Unit, IValidationState>> Handle(NorreRo.Engine.Application.Commands.LoadCertificateCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Unlike creation, this path reads specData.Memo without a null check, so spec data is
            // expected to exist for a certificate being resumed.
            var specData = await _specDataRepository.LoadLastSpecificationData((int)request.ResumeCertificateData.ArmDevice.Id, request.ResumeCertificateData.CertificateCode, cancellationToken).ConfigureAwait(false);
            var certificateModel = await _restoreService.Restore(cancellationToken).ConfigureAwait(false);
            certificateModel.SetMemo(MemoStore?.GetMemo() ?? specData.Memo);

            return ValidationStateBuilder.Pure();
        }
    }
}
