/*
 * A cache that holds nothing, for any reference-type domain model. AddOrUpdateAsync discards its
 * argument, and RemoveAsync reports false. TryAddAsync returns a completed success, and
 * TryGetAsync returns a completed success whose value is the default, null, rather than a failure.
 * InstallDevices registers it to switch off repository caching for selected domain types.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Caching
{
    public sealed class NoRepositoryDataCache<TDomainModel> : IDataRepositoryCache<TDomainModel> where TDomainModel : class
    {
        public Task AddOrUpdateAsync(TDomainModel domainModel, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
        public Task<bool> RemoveAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(false);
        }

        public Task<Result<Unit, IValidationState>> TryAddAsync(TDomainModel domainObj, CancellationToken cancellationToken)
        {
            return ValidationStateBuilder.Pure().ToCompletedTask();
        }

        public Task<Result<TDomainModel, IValidationState>> TryGetAsync(CancellationToken cancellationToken)
        {
            // A success carrying null rather than a failure, so a caller that checks only for
            // failure sees a successful read with no model in it.
            return ValidationStateBuilder.Pure(default(TDomainModel)).ToCompletedTask();
        }
    }
}
