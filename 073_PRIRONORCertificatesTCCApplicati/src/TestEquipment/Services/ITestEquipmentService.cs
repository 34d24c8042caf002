/*
 * Declares two asynchronous equipment operations: one creates the test equipment, the other
 * updates its availability. Each returns Unit on success or a validation state on failure.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Services
{
    public interface ITestEquipmentService : IService
    {
        Task<Result<Unit,IValidationState>> CreateTestEquipment(CancellationToken cancellationToken);
        Task<Result<Unit, IValidationState>> UpdateTestEquipmentAvaibility(CancellationToken cancellationToken);
    }
}
