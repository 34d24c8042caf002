/*
 * Reports as a flag whether the stored device read models satisfy the specification that the
 * specification factory evaluates for a RequiredDevicesCountCandidate built from them.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Validators
{
    /// <summary>
    /// Evaluates the device details for the <see cref="RequiredDevicesCountCandidate" />.
    /// </summary>
    public sealed class DevicesDetailsValidator : IDevicesDetailsValidator
    {
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IDevicesQueryRepository _devicesQueryRepository;

        public DevicesDetailsValidator(IDevicesQueryRepository devicesQueryRepository,
            ISpecificationFactory specificationFactory)
        {
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _devicesQueryRepository =
                devicesQueryRepository.ThrowIfNull(nameof(devicesQueryRepository));
        }

        /// <inheritdoc />
        public async Task<Result<bool, IValidationState>> Validate(CancellationToken cancellationToken)
        {
            // Check keeps the devices result but turns it into a failure when the specification is
            // not satisfied. Both a repository failure and an unmet count therefore end as a
            // failed result here.
            var result = await _devicesQueryRepository.GetDeviceReadModels(cancellationToken)
                .Check(devices =>
                    _specificationFactory.IsSatisfiedBy(new RequiredDevicesCountCandidate(devices)))
                .ConfigureAwait(false);

            // Returning IsSuccess turns any failure into a successful result holding false, so
            // callers never receive the validation state that explains why the check failed.
            return result.IsSuccess;
        }
    }
}
