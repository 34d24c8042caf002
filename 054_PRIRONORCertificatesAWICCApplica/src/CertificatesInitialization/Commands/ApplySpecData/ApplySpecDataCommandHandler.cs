/*
 * Applies externally supplied spec data (device, customer contact and internal memo) to the stored
 * certificate, once the current device read model passes an applicability check. The device spec
 * data is fetched first because it feeds both the check and the later device update. If the
 * read-model lookup or the check fails, the spec data service is told to ignore the spec data and
 * that failure is returned without touching the certificate. Otherwise the certificate is loaded,
 * each present piece of spec data is applied, and the certificate is saved. Failures from the
 * individual updates are only logged, so they do not stop the save.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ApplySpecData
{
    public sealed class ApplySpecDataCommandHandler : IRequestHandler<ApplySpecDataCommand, Result<Unit, IValidationState>>
    {
        public ApplySpecDataCommandHandler(ILogger logger, 
            ICertificateRepository certificate, 
            ICertificateReadModelRepository certificateReadModels, 
            IAwiccSpecDataService specData,
            IInitializationValidationService initializationValidation,
            ITypeMapper typeMapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _certificateReadModels = certificateReadModels ?? throw new ArgumentNullException(nameof(certificateReadModels));
            _specData = specData ?? throw new ArgumentNullException(nameof(specData));
            _initializationValidation = initializationValidation ?? throw new ArgumentNullException(nameof(initializationValidation));
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<Unit, IValidationState>> Handle(ApplySpecDataCommand request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            DeviceReadModel deviceSpecData = await _specData.GetDeviceAsync(cancellationToken).ConfigureAwait(false);

            // Bind, TapError and Check short-circuit on failure, so UpdateAwiccAsync runs only
            // after both the lookup and VerifySpecDataApplicable succeed.
            return await _certificateReadModels.GetDeviceReadModel(cancellationToken)
                .Bind(device => _initializationValidation.VerifySpecDataApplicable(device, deviceSpecData))
                .TapError(() => 
                {
                    // Reached on any failure of the lookup or the check, not only on an
                    // inapplicable result.
                    _specData.IgnoreSpecData();
                })
                .Check(_ => UpdateAwiccAsync(cancellationToken))
                .ConfigureAwait(false);

            // Local function, so it captures deviceSpecData and the injected services without
            // extra parameters.
            Task<Result<Unit, IValidationState>> UpdateAwiccAsync(CancellationToken cancellationToken)
            {
                return _certificate.GetAsync(cancellationToken)
                    .Bind(async certificate =>
                    {
                        // Customer contact and memo are read only here, after applicability is
                        // confirmed; a null value means that part is skipped below.
                        CustomerContactReadModel customerSpecData = await _specData.GetCustomerContactAsync(cancellationToken).ConfigureAwait(false);
                        string memoSpecData = await _specData.GetInternalMemo(cancellationToken).ConfigureAwait(false);

                        // Each TapIf runs its action only when its value is non-null, so a null
                        // customer, memo or device leaves that part of the certificate unchanged.
                        return await ValidationStateBuilder.Pure()
                            .TapIf(customerSpecData != null, () =>
                            {
                                Result<Unit, IValidationState> setResult = 
                                    certificate.UpdateCustomerContact(new CustomerContactCandidate
                                    {
                                        Email = customerSpecData.Email,
                                        Name = customerSpecData.Name,
                                        Phone = customerSpecData.Phone,
                                        ServiceOrderNo = customerSpecData.ServiceOrderNo
                                    });

                                // The update result is logged and then dropped; the chain
                                // continues, and the certificate is saved with whatever updates
                                // succeeded.
                                setResult.TapError(err => _logger.Info("Failure setting customer contact from spec data"));
                            })
                            .TapIf(memoSpecData != null, () =>
                            {
                                Result<Unit, IValidationState> setResult =
                                    certificate.UpdateMemo(new MemoCandidate
                                    {
                                        InternalMemo = memoSpecData
                                    });

                                setResult.TapError(err => _logger.Info("Failure setting internal memo from spec data"));
                            })
                            .TapIf(deviceSpecData != null, () =>
                            {
                                // The read model is mapped to the domain candidate type that
                                // UpdateDeviceFromSpecData accepts.
                                DeviceCandidate deviceCandidateSpecData = _mapper.Map<DeviceReadModel, DeviceCandidate>(deviceSpecData);

                                Result<Unit, IValidationState> setResult =
                                    certificate.UpdateDeviceFromSpecData(deviceCandidateSpecData);
                                
                                setResult.TapError(err => _logger.Info("Failure setting device data from spec data"));
                            })
                            .Check(_ => _certificate.AddOrUpdateAsync(certificate, cancellationToken))
                            .ConfigureAwait(false);
                    });
            }
        }

        private readonly ILogger _logger;
        /// <summary>
        /// Write-side repository that loads and saves the certificate aggregate.
        /// </summary>
        private readonly ICertificateRepository _certificate;
        /// <summary>
        /// Read side, used only to get the current device for the applicability check.
        /// </summary>
        private readonly ICertificateReadModelRepository _certificateReadModels;
        /// <summary>
        /// Source of the device, customer and memo spec data; also notified through IgnoreSpecData
        /// when the data is rejected.
        /// </summary>
        private readonly IAwiccSpecDataService _specData;
        private readonly IInitializationValidationService _initializationValidation;
        private readonly ITypeMapper _mapper;
    }
}
