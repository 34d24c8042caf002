/*
 * Abstract base for BurCalCert repositories that get their data repository from
 * IBurCalCertDataRepositoryFactory. Reading is split in two. TryGetAsync hands back the base
 * result unchanged, which may be a success holding null. GetAsync turns such a null into a
 * validation error through EnsureDomainModelExists. The two-argument AddOrUpdateAsync asks the
 * base to update storage without waiting.
 */
using System.Threading.Tasks;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories
{
    public abstract class BurCalCertDataRepositoryBase<TDomainModel, TDataModel> : DataRepositoryBase<CertificateDataModel, TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        protected BurCalCertDataRepositoryBase(IBurCalCertDataRepositoryFactory<TDomainModel, TDataModel> repositoryFactory) : base(repositoryFactory)
        {
        }

        /// <summary>
        /// Declared with new, so it hides the base TryGetAsync rather than overriding it: a caller
        /// typed as the base class reaches the base version. It calls base.GetAsync, not this
        /// class's GetAsync, so the existence check is skipped.
        /// </summary>
        public new Task<Result<TDomainModel, IValidationState>> TryGetAsync(CancellationToken cancellationToken)
        {
            return base.GetAsync(cancellationToken);
        }

        public override async Task<Result<TDomainModel, IValidationState>> GetAsync(CancellationToken cancellationToken)
        {
            var result = await base.GetAsync(cancellationToken).ConfigureAwait(false);

            // Bind runs the check only on success; an earlier failure passes through unchanged.
            return result.Bind(EnsureDomainModelExists);
        }

        public virtual Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel entity, CancellationToken cancellationToken)
        {
            // Storage is updated but not awaited; subclasses may override this to change either
            // flag.
            return base.AddOrUpdateAsync(entity, cancellationToken, true, false);
        }

        protected static Result<TDomainModel, IValidationState> EnsureDomainModelExists(TDomainModel domainObj)
        {
            if (domainObj != null)
                return ValidationStateBuilder.Pure(domainObj);

            // Builds a failed result from Zero plus one error with a null first argument and the
            // model's short type name, e.g. "Domain model DevicesInformationAggregate is not
            // registered".
            return ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero<TDomainModel>(),
                ValidationError.Error(null, $"Domain model {typeof(TDomainModel).Name} is not registered"));
        }
    }
}
