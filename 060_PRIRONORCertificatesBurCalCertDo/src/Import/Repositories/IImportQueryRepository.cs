using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.Import.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;

/// <summary>
/// Represents a repository of read models of Import module
/// </summary>
public interface IImportQueryRepository : IRepository
{
    /// <summary>
    /// Gets a value of  <see cref="ImportReadModel"/>
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A read model</returns>
    Task<Result<ImportReadModel, IValidationState>> GetImportData(CancellationToken cancellationToken);
}
