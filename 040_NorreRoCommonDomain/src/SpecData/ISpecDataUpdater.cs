using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Domain.SpecData
{
    /// <summary>
    /// Writes one part of the certificate into the specification data before it is saved.
    /// </summary>
    public interface ISpecDataUpdater
    {
        Task<Result<Unit, IValidationState>> Update(CancellationToken cancellationToken);
    }
}
