/*
 * Creates the import context once. If the import repository holds none, the confirmed device read
 * models become a creation candidate whose secondary device ids are their serial numbers. The
 * import aggregate is then created and validated with the certificate id validator, and the result
 * is stored. When a context already exists the handler leaves it untouched and succeeds, so
 * repeating the command does not overwrite it. A failure from any step comes back as its
 * validation state.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using static CSharpFunctionalExtensions.AsyncResultExtensionsBothOperands;
using static CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand;
using static NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder;
using static PRIRONOR.Certificates.BurCalCert.Domain.Devices.Extensions.DeviceExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Commands
{
    /// <summary>
    /// Handler for <see cref="CreateImportContextCommand"/>.
    /// </summary>
    public sealed class CreateImportContextCommandHandler : IRequestHandler<CreateImportContextCommand,
        Result<Unit, IValidationState>>
    {
        private readonly IImportRepository _importRepository;
        private readonly IDevicesQueryRepository _devicesRepository;
        private readonly ICertificateIdValidator _certificateIdValidator;

        public CreateImportContextCommandHandler(IImportRepository importRepository,
            IDevicesQueryRepository devicesRepository, ICertificateIdValidator certificateIdValidator)
        {
            _certificateIdValidator = certificateIdValidator;
            _importRepository = importRepository.ThrowIfNull(nameof(importRepository));
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreateImportContextCommand request,
            CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // CheckIf runs CreateContext only when TryGetAsync succeeded and returned a null
            // import. A failed lookup returns its failure without creating anything, and a failure
            // from CreateContext replaces the success.
            return await _importRepository.TryGetAsync(cancellationToken)
                .CheckIf(IsNull, _ => CreateContext(cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }

        private Task<Result<Unit, IValidationState>> CreateContext(CancellationToken cancellationToken)
        {
            // Each step runs only if the one before it succeeded. Create may reject the candidate
            // through its validation state, and in that case nothing is written to the repository.
            return _devicesRepository.GetDeviceReadModels(cancellationToken)
                .Bind(confirmedDevices =>
                    ImportAggregate.Create(CreateCandidate(confirmedDevices), _certificateIdValidator))
                .Check(import => _importRepository.AddOrUpdateAsync(import, cancellationToken))
                .AsUnit();
        }

        private static CreateImportCandidate CreateCandidate(
            ReadOnlyCollection<DeviceReadModel> devices)
        {
            devices.ThrowIfNull(nameof(devices));

            // Only the devices' serial numbers reach the candidate. An empty device collection
            // gives an empty Ids collection, which ImportAggregate.Create then judges.
            return new CreateImportCandidate
            {
                SecondaryDeviceIdsCandidate = new SecondaryDevicesCandidate
                {
                    Ids = devices.ToSerialNumberCollection()
                }
            };
        }
    }
}
