/*
 * Read-side contract that supplies certificate data: the certificate itself, customer and contact,
 * device header, details, settings and units of measure, the device id, the internal memo, stage
 * information and per-conveyor header configuration. Every method returns a Result whose failure
 * side is a validation state, so a missing or invalid piece is reported through the return value
 * and is not thrown. Apart from the conveyor lookup, no method takes an identifier, so the
 * certificate and device being read are not chosen through these signatures.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts
{
    public interface ICertificateReadModelRepository
    {
        Task<Result<CertificateReadModel, IValidationState>> GetCertificateReadModel(
            CancellationToken cancellationToken);

        Task<Result<CustomerContactReadModel, IValidationState>> GetCustomerContactReadModel(
            CancellationToken cancellationToken);

        Task<Result<DeviceHeaderInfoReadModel, IValidationState>> GetDeviceHeaderInfoReadModel(
            CancellationToken cancellationToken);

        Task<Result<DeviceReadModel, IValidationState>> GetDeviceReadModel(
            CancellationToken cancellationToken);

        Task<Result<long, IValidationState>> GetDeviceId(
            CancellationToken cancellationToken);

        Task<Result<DeviceUnitOfMeasuresReadModel, IValidationState>> GetUnitOfMeasuresReadModel(
            CancellationToken cancellationToken);

        Task<Result<DeviceSettingsReadModel, IValidationState>> GetDeviceSettingsReadModel(
            CancellationToken cancellationToken);

        Task<Result<CustomerReadModel, IValidationState>> GetCustomerReadModel(
            CancellationToken cancellationToken);

        Task<Result<string, IValidationState>> GetInternalMemo(
            CancellationToken cancellationToken);

        /// <summary>
        /// The current and next stage come back as raw strings, not as CertificateStage values.
        /// </summary>
        Task<Result<string, IValidationState>> GetCurrentStage(
            CancellationToken cancellationToken);

        Task<Result<string, IValidationState>> GetNextStage(
            CancellationToken cancellationToken);

        Task<Result<bool, IValidationState>> GetSkipAsFound(
            CancellationToken cancellationToken);

        /// <summary>
        /// conveyotNumber selects which conveyor's header configuration is returned.
        /// </summary>
        Task<Result<ConveyorHeaderConfigurationReadModel, IValidationState>> GetConveyorHeaderInfoReadModel(
            int conveyotNumber, CancellationToken cancellationToken);
    }
}
