/*
 * Reports which kinds of test equipment the current setup allows. It reads the TCC certificate and
 * the system description, then folds selected flags from both into one availability candidate.
 * Both repository reads are awaited one after the other before either result is inspected, so the
 * second read runs even when the first has failed. The combined result succeeds only when both
 * reads succeed; otherwise the failures are merged through ValidationStateBuilder.Flatten.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Services
{
    public sealed class EquipmentAvaibilityService : IEquipmentAvaibilityService, IService
    {
        private readonly ICertificateRepository _certificateRepository;

        private readonly ISystemRepository _systemRepository;

        public EquipmentAvaibilityService(
            ICertificateRepository certificateRepository,
            ISystemRepository systemRepository)            
        {
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _systemRepository = systemRepository.ThrowIfNull(nameof(systemRepository));
        }

        public async Task<Result<EquipmentAvaibilityCandidate, IValidationState>> GetEquipmentAvaibility(CancellationToken cancellationToken)
        {
            // The certificate contributes only whether its mode is Manual; any other mode yields
            // false as the candidate's first argument.
            Result<TccCertificateAggregate, IValidationState> tccCertificateResult = await _certificateRepository
                .GetAsync(cancellationToken)
                .ConfigureAwait(false);

            Result<SystemAggregate, IValidationState> systemResult = await _systemRepository
                .GetAsync(cancellationToken)
                .ConfigureAwait(false);

            // Combine pairs the two successes as a tuple, with Item1 the certificate and Item2 the
            // system. The order of Item1 and Item2 here decides which value lands in each
            // constructor argument.
            return tccCertificateResult
                .Combine(systemResult, ValidationStateBuilder.Flatten)                
                .Map(data => new EquipmentAvaibilityCandidate(
                    data.Item1.CertificateMode == TitratorCertificateMode.Manual,
                    data.Item2.HasBuretteDrives,
                    data.Item2.HasDSenses));
        }
    }
}
