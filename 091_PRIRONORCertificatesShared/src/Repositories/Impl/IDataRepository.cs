/*
 * Declares a repository that works across a main data model, a domain model and a data model, with
 * reads, existence checks, removal and mapping to read models. Failures come back as an
 * IValidationState inside a Result, except from RemoveAsync and UpdateCertificateDataModel, which
 * return a plain Task. No method takes a key, so the implementing instance decides which record is
 * acted on.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public interface IDataRepository<TMainDataModel, TDomainModel, TDataModel>
    {
        /// <summary>
        /// updateStorage defaults to true and waitForStorage to false; on success the Result
        /// carries MediatR's Unit, which holds no value.
        /// </summary>
        Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel entity, CancellationToken cancellationToken,
            bool updateStorage = true, bool waitForStorage = false);

        Task<Result<bool, IValidationState>> ExistsAsync(CancellationToken cancellationToken);

        Task RemoveAsync(CancellationToken cancellationToken);

        Task<Result<TReadModel, IValidationState>> GetAsReadModelAsync<TReadModel>(
            CancellationToken cancellationToken);
        
        Task UpdateCertificateDataModel(TMainDataModel certDataModel, CancellationToken cancellationToken);
        
        Result<TReadModel, IValidationState> MapToReadModel<TDomainObject, TReadModel>(TDomainObject domainObject)
            where TReadModel : class;

        /// <summary>
        /// customization defaults to null, so callers may leave it out.
        /// </summary>
        Task<Result<TDomainModel, IValidationState>> TryGetDomainObject(CancellationToken cancellationToken,
            CustomizationActions<TDomainModel, TDataModel> customization = null);

        Task<Result<TDomainModel, IValidationState>> TryGetFromCache(CancellationToken cancellationToken);

        Task<Result<TDataModel, IValidationState>> TryGetFromFile(CancellationToken cancellationToken);

        Task<Result<TDataModelObject, IValidationState>> TryGetFromFile<TDataModelObject>(CancellationToken cancellationToken)
            where TDataModelObject : class;
    }
}
