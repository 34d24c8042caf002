/*
 * Validates an external scale's readability against the automatic weighing device. The readability
 * must be positive and no coarser than the d value of the device's finest range, which is read
 * from the device repository. Failures throw a DomainValidationException, and success returns the
 * Pure() state.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Validations
{
    public class ExternalScaleValidator: IModelValidator<ExternalScaleModel>
    {
        private readonly IAwiccDeviceRepository _deviceRepository;
        public ExternalScaleValidator(IAwiccDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository;
        }

        public async Task<Result<Unit, IValidationState>> Validate(ExternalScaleModel entity, CancellationToken cancellationToken)
        {
            if(entity == null)
            {
                throw new DomainValidationException($"ExternalScale cannot be null");
            }

            // Zero is rejected along with negative values, before the repository is queried.
            if (entity.Readability <= 0)
            {
                throw new DomainValidationException($"Resolution of external scale cannot be lower or equal to zero");
            }

            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            // Equality is allowed. With a finest d of 0.01, a readability of 0.01 or 0.005 passes
            // and 0.02 throws.
            if (entity.Readability > device.GetDeviceFinestRange(false).DValue)
            {
                throw new DomainValidationException($"Resolution of external scale must be equal to or finer than the finest d value of all weighing conveyors contained in the automatic weighing device");
            }
            return ValidationStateBuilder.Pure();
        }
    }
}
