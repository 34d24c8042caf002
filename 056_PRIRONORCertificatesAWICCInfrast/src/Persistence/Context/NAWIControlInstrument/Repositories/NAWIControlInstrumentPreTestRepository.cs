/*
 * Stores the NAWI control instrument pre-test through AwiccDataRepositoryBase and, on removal,
 * also clears the copy of the pre-test nested in the stored certificate. Saving keeps the base
 * behaviour unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.NAWIControlInstrument.Repositories
{
    internal class NAWIControlInstrumentPreTestRepository :
        AwiccDataRepositoryBase<NAWIControlInstrumentPreTest, NAWIControlInstrumentPreTestDataModel>,
        INAWIControlInstrumentPreTestRepository
    {
        public NAWIControlInstrumentPreTestRepository(IAwiccRepositoryFactory<NAWIControlInstrumentPreTest, NAWIControlInstrumentPreTestDataModel> repositoryFactory)
            : base(repositoryFactory)
        { }

        /// <summary>
        /// Delegates with the same flags; by default storage is updated without waiting for it.
        /// </summary>
        public override Task<Result<Unit, IValidationState>> AddOrUpdateAsync(NAWIControlInstrumentPreTest entity, CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            return base.AddOrUpdateAsync(entity, cancellationToken, updateStorage, waitForStorage);
        }

        public override async Task RemoveAsync(CancellationToken cancellationToken)
        {
            // The certificate step runs only after the base removal succeeds: the certificate is
            // loaded from file, its NAWIControlInstrument.PreTest is set to null when that section
            // exists, and any loaded certificate is written back, even one without that section.
            // The combined result is discarded because the method returns a plain Task.
            _ = await ValidationStateBuilder
                .Pure(base.RemoveAsync(cancellationToken))
                .Check(_ => ValidationStateBuilder.AsUnit(
                    DataRepository.TryGetFromFile<CertificateDataModel>(cancellationToken)
                        .TapIf(cert => cert != null && cert.NAWIControlInstrument != null, cert => cert.NAWIControlInstrument.PreTest = null)
                        .TapIf(cert => cert != null, cert => DataRepository.UpdateCertificateDataModel(cert, cancellationToken)))).ConfigureAwait(false);
        }
    }
}
