/*
 * Serves electrical component data through one class that implements both the repository contract
 * and the read-model contract. It builds on the shared AWICC data repository base, typed over the
 * ElectricalComponent aggregate and its data model.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.ElectricalComponents;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.ElectricalComponents.Repositories
{
	public class ElectricalComponentsRepository : AwiccDataRepositoryBase<ElectricalComponent, ElectricalComponentDataModel>,
		IElectricalComponentsRepository,
		IElectricalComponentsReadModelRepository
	{
		/// <summary>
		/// The factory is only passed to the base class; this class keeps no state of its own.
		/// </summary>
		public ElectricalComponentsRepository(IAwiccRepositoryFactory<ElectricalComponent, ElectricalComponentDataModel> repositoryFactory)
			: base(repositoryFactory)
		{
		}

		public async Task<Result<ElectricalComponentReadModel, IValidationState>> GetElectricalComponentsAsync(CancellationToken cancellationToken)
		{
			// Delegates to the inherited read-model loader for ElectricalComponentReadModel and
			// returns its result or validation state unchanged.
			return await GetReadModelAsync<ElectricalComponentReadModel>(cancellationToken).ConfigureAwait(false);
		}
	}
}
