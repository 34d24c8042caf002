/*
 * Deletes correction factors that carry no data, where "no data" depends on the correction factor
 * type read from the device settings. Under the global type, a factor counts as empty when its
 * verification code is 0 or null and its three global factor values are all null. Under any other
 * type, it counts as empty when it has no indications and its verification code is 0 or null.
 * Either way, every stored factor is loaded and filtered, the matches are deleted in sequence by a
 * local helper, and the result is reduced to Unit.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using Castle.Core.Internal;
using Linq = System.Linq;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.RemoveUnusedCorrectionFactors
{
    public class RemoveUnusedCorrectionFactorsCommandHandler : IRequestHandler<RemoveUnusedCorrectionFactorsCommand, Result<Unit, IValidationState>>
    {

        private readonly ICorrectionFactorRepository _repository;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public RemoveUnusedCorrectionFactorsCommandHandler(
            ICorrectionFactorRepository repository,
            IDeviceSettingsService deviceSettingsService)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));

            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RemoveUnusedCorrectionFactorsCommand request, CancellationToken cancellationToken)
        {
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // The type is compared by name, so only a settings value equal to Global's Name takes
            // this branch. Any other string falls through to the indication-based rule below.
            if (deviceSettings.CorrectionFactorType == CorrectionFactorType.Global.Name)
            {
                return
                    await _repository.GetAllAsync(cancellationToken)
                    .Map(cfs => Linq.Enumerable.Where(cfs,
                                                x => GlobalCorrectionFactorIsEmpty(x)))
                    .Check(RemoveAll)
                    .AsUnit().ConfigureAwait(false);
            }

            return
                    await _repository.GetAllAsync(cancellationToken).Map(
                        cfs => Linq.Enumerable.Where(cfs, x => (x.CorrectionFactorIndications == null || x.CorrectionFactorIndications.Count == 0) &&
                                                               (x.VerificationCode == 0 || x.VerificationCode == null)))
                                                              .Check(RemoveAll)
                                                              .AsUnit().ConfigureAwait(false);

            // The factors are removed one at a time, each save reading the list the one before
            // stored; the first failed removal stops the rest and is returned.
            async Task<Result<Unit, IValidationState>> RemoveAll(System.Collections.Generic.IEnumerable<Domain.Context.CorrectionFactors.Aggregates.CorrectionFactor> cfs)
            {
                foreach (var x in cfs)
                {
                    var removed = await _repository.RemoveAsync(x.Id, cancellationToken).ConfigureAwait(false);
                    if (removed.IsFailure)
                        return removed;
                }
                return ValidationStateBuilder.Pure();
            }
        }
        /// <summary>
        /// Only null counts as missing for the three global values, while the verification code
        /// also counts as empty at 0.
        /// </summary>
        private static bool GlobalCorrectionFactorIsEmpty(Domain.Context.CorrectionFactors.Aggregates.CorrectionFactor cf) =>
            (cf.VerificationCode == 0 ||
                        cf.VerificationCode == null) &&
                        cf.GlobalCorrectionFactorAsFound is null &&
                        cf.GlobalCorrectionFactorAsLeft is null &&
                        cf.RecommendedGlobalCorrectionFactor is null;
    }
}
