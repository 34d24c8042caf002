namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
    using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

    /// <summary>
    /// Reports the connected titrator as the weighing device configuration, after it passes the
    /// specifications that apply to a weighing device configuration candidate.
    /// </summary>
    public class GetWeighingDeviceConfigurationQueryHandler : IRequestHandler<GetWeighingDeviceConfigurationQuery,
        Result<WeighingDeviceConfiguration, IValidationState>>,
        IRequestHandler<GetWeighingDeviceConfiguration, Result<WeighingDeviceConfiguration, IValidationState>>
    {
        private readonly IDevicesQueryRepository _devicesRepository;
        private readonly ISpecificationFactory _specFactory;

        public GetWeighingDeviceConfigurationQueryHandler(
            IDevicesQueryRepository devicesRepository,
            ISpecificationFactory specFactory)
        {
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
            _specFactory = specFactory.ThrowIfNull(nameof(specFactory));
        }

        public async Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(
            GetWeighingDeviceConfigurationQuery request,
            CancellationToken cancellationToken) =>
            await _devicesRepository.GetTitratorReadModel(cancellationToken)
                .Map(titrator => new WeighingDeviceConfigurationCandidate(titrator))
                .Check(candidate => _specFactory.IsSatisfiedBy(candidate))
                .Map(candidate => new WeighingDeviceConfiguration(candidate.Titrator.SerialNumber.Value, candidate.Titrator.Model.Value,
                    string.Empty, string.Empty))
                .ConfigureAwait(false);

        /// <summary>
        /// The shared request that the module's screens send (the courier's GetDeviceConfiguration) gets the same answer.
        /// </summary>
        public Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(
            GetWeighingDeviceConfiguration request, CancellationToken cancellationToken) =>
            Handle(new GetWeighingDeviceConfigurationQuery(), cancellationToken);
    }
}
