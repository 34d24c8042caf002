using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.DataModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.Repositories
{
    /// <summary>
    /// The method selection, stored in the certificate data beside its device (read back through
    /// MethodSelectionObjectModel), with its read models. The read-model queries answer null when no
    /// method selection is stored.
    /// </summary>
    internal class MethodSelectionRepository : AwiccDataRepositoryBase<MethodSelectionEssence, MethodSelectionObjectModel>,
        IMethodSelectionRepository,
        IMethodSelectionReadModelRepository
    {
        public MethodSelectionRepository(IAwiccRepositoryFactory<MethodSelectionEssence, MethodSelectionObjectModel> repositoryFactory)
            : base(repositoryFactory)
        {
        }

        public Task<Result<TestPlanMatrix, IValidationState>> GetTestPlanMatrixAsync(CancellationToken cancellationToken) =>
            GetPropertyValueAsync(methods => methods.TestPlanMatrix.Value, cancellationToken);

        public Task<Result<CalibrationServicesEssence, IValidationState>> GetTestMethodsAsync(CancellationToken cancellationToken) =>
            GetPropertyValueAsync(methods => methods.CalibrationServices.Value, cancellationToken);

        public async Task<MethodSelectionReadModel> GetReadModelAsync(CancellationToken cancellationToken = default)
        {
            var model = await GetReadModelAsMaybeAsync<MethodSelectionReadModel>(cancellationToken).ConfigureAwait(false);
            return model.IsSuccess && model.Value.HasValue ? model.Value.Value : null;
        }

        public async Task<TestPlanMatrixReadModel> GetTestPlanMatrixReadModelAsync(CancellationToken cancellationToken) =>
            (await GetReadModelAsync(cancellationToken).ConfigureAwait(false))?.TestPlanMatrix;

        public async Task<TestMethodsReadModel> GetTestMethodsReadModelAsync(CancellationToken cancellationToken) =>
            (await GetReadModelAsync(cancellationToken).ConfigureAwait(false))?.TestMethods;

        public async Task<TolerancesToApplyReadModel> GetTolerancesToApplyAsync(CancellationToken cancellationToken) =>
            (await GetReadModelAsync(cancellationToken).ConfigureAwait(false))?.Tolerances;

        public async Task<TestPlanConveyorConfigurationReadModel> GetTestPlanMatrixConveyorConfigurationAsync(int conveyorNumber, int laneNumber, CancellationToken cancellationToken) =>
            (await GetTestPlanMatrixReadModelAsync(cancellationToken).ConfigureAwait(false))?.LaneConfigurationList?
                .FirstOrDefault(lane => lane.LaneNumber == laneNumber)?.ConveyorConfigurationList?
                .FirstOrDefault(conveyor => conveyor.ConveyorNumber == conveyorNumber);
    }
}
