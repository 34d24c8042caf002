/*
 * Decides whether the current system devices satisfy the create-system specification. It loads all
 * devices, builds a candidate from their burette drive ids and DSens ids, and asks the
 * specification factory to check it. The outcome is always a successful result carrying a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Extensions;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Validators
{
    public class SystemDetailsValidator : ISystemDetailsValidator
    {
        private readonly ISystemDevicesRepository devicesRepository;
        private readonly ISpecificationFactory specFactory;

        public SystemDetailsValidator(ISystemDevicesRepository devicesRepository, ISpecificationFactory specFactory)
        {
            this.devicesRepository = devicesRepository;
            this.specFactory = specFactory;
        }

        public async Task<Result<bool, IValidationState>> Validate(CancellationToken cancellationToken)
        {
            // Dependencies are checked on each call rather than in the constructor, so a validator
            // built with nulls throws only when Validate runs.
            devicesRepository.ThrowIfNull(nameof(devicesRepository));
            specFactory.ThrowIfNull(nameof(specFactory));

            Result<IReadOnlyCollection<SystemDevice>, IValidationState> devicesResult =
                await devicesRepository.GetAllAsync(cancellationToken)
                    .Check(devices => specFactory.IsSatisfiedBy(
                        new CreateSystemCandidate(devices.GetBuretteDriveIds(), devices.GetDSensIds())))
                    .ConfigureAwait(false);

            // Both a failed load and an unsatisfied specification become false through the
            // implicit bool conversion, and their validation state is discarded.
            return devicesResult.IsSuccess;
        }
    }
}
