/*
 * Repository for the MethodSelectionEssence aggregate. It also loads the TestPlanMatrix and the
 * test methods, each inside a Result whose failure side is an IValidationState.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts
{
    public interface IMethodSelectionRepository : IDataRepositoryBase<MethodSelectionEssence>
    {
        Task<Result<TestPlanMatrix, IValidationState>> GetTestPlanMatrixAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Despite its name, this returns a CalibrationServicesEssence.
        /// </summary>
        Task<Result<CalibrationServicesEssence, IValidationState>> GetTestMethodsAsync(CancellationToken cancellationToken);
    }
}
