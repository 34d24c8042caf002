/*
 * Loads the electrical components model from the current AWICC context: the composer turns the
 * context's ElectricComponents data into a model. The lenient getter returns whatever the composer
 * gives, including null, and the strict getter wraps it, throwing
 * ElementNoFoundInfrastructureException when the result is null.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories
{
    public class ElectricComponentsRepository : IElectricalComponentsRepository
    {
        private readonly Api.IAWICCContextResolver _ctxResolver;
        private readonly Converters.IElectricComponentsComposer _electricComponentsComposer;

        public ElectricComponentsRepository(Api.IAWICCContextResolver ctxResolver, Converters.IElectricComponentsComposer electricComponentsComposer)
        {
            _ctxResolver = ctxResolver;
            _electricComponentsComposer = electricComponentsComposer;
        }

        /// <summary>
        /// Use this when a missing model is an error; callers that can handle absence should call
        /// TryGetElectricalComponents, which does not throw for a null result.
        /// </summary>
        public async Task<ElectricalComponentsModel> GetElectricalComponents(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, though the awaited task is
            // already complete here.
            var result = await TryGetElectricalComponents(cancellationToken).ConfigureAwait(true);

            if (result == null)
            {
                throw new ElementNoFoundInfrastructureException();
            }
            
            return result;
        }

        public Task<ElectricalComponentsModel> TryGetElectricalComponents(CancellationToken cancellationToken)
        {
            // The context is resolved on every call, and nothing is cached between calls.
            var ctx = _ctxResolver.Get();

            return Task.FromResult(_electricComponentsComposer.Compose(ctx.ElectricComponents));
        }
    }
}
