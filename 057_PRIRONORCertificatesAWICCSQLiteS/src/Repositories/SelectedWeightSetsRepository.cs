/*
 * Reads certificate weight-set data from the AWICC context and turns it into domain objects.
 * GetCertificateWeightSets requires a first certificate row. It then builds an
 * AwiccSelectedWeightSetsEntity from that certificate's CMV flag and the selected weight sets,
 * which GetWeightSets maps in selection order and flags as used when their number appears in the
 * usage table. GetWeightItems resolves each requested weight identifier to a stored item and folds
 * the results into one. Both return completed tasks, and no work is actually asynchronous.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories
{
    /// <summary>
    /// Adds nothing to the shared entity except an internal constructor that passes all arguments
    /// to the base, giving this repository a concrete type to create.
    /// </summary>
    public class AwiccSelectedWeightSetsEntity : Shared.Domain.WeightSets.SelectedWeightSetsEntity
    {
        internal AwiccSelectedWeightSetsEntity(IDomainEventDispatcher domainEventDispatcher, bool useCmv, IEnumerable<WeightSetUsageObject> weightSets, ITypeMapper mapper)
        :base(domainEventDispatcher, useCmv, weightSets, mapper)
        {
        }
    }

    public class SelectedWeightSetsRepository : ICertificateWeightSetsRepository
    {
        private readonly IDomainEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly ITypeMapper _mapper;
        private readonly IEnumConverter<MassUnitOfMeasure> _massUomConverter;
        private readonly IWeightUnitConversion _unitConversion;
        private readonly IWeightDetailsProcess _weightDetails;
        private readonly IPrecisionProvider _precisionProvider;

        /// <summary>
        /// Every dependency except the dispatcher factory is null-checked, so a missing
        /// registration fails when the repository is built, not on its first query.
        /// </summary>
        public SelectedWeightSetsRepository(IAWICCContextResolver ctxResolver, IDomainEventDispatcherFactory domainEventDispatcherFactory, 
            ITypeMapper<SelectedWeightSet, WeightSetEntity> _typeMapper, ITypeMapper mapper,
            IEnumConverter<MassUnitOfMeasure> massUomConverter, IWeightUnitConversion unitConversion,
            IWeightDetailsProcess weightDetails, IPrecisionProvider precisionProvider)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _domainEventDispatcherFactory = domainEventDispatcherFactory;
            _typeMapper = _typeMapper ?? throw new ArgumentNullException(nameof(_typeMapper));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _massUomConverter = massUomConverter ?? throw new ArgumentNullException(nameof(massUomConverter));
            _unitConversion = unitConversion ?? throw new ArgumentNullException(nameof(unitConversion));
            _weightDetails = weightDetails ?? throw new ArgumentNullException(nameof(weightDetails));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
        }

        public Task<Result<IWeightSetsModel, IValidationState>> GetCertificateWeightSets(CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();

            // Only the first certificate row is used. The precondition below is built from a
            // NotNull check on it, and the entity is only built when that check succeeds.
            var cert = ctx.CertificateSet.FirstOrDefault();
            var precond = ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure() ,GeneralExtender.NotNull(cert.AutoRequireArgument("certificate"), errorCode: null).Errors);

            if (precond.IsSuccess)
            {
                // A fresh dispatcher is created per call, and its events are suppressed while the
                // entity is built. The finally block turns events back on even if construction
                // throws.
                var evtDispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
                evtDispatcher.SuppressEvents = true;

                try
                {
                    return Task.FromResult(ValidationStateBuilder.Pure<IWeightSetsModel>(new AwiccSelectedWeightSetsEntity(evtDispatcher, cert.UseCmv, GetWeightSets(ctx), _mapper)));
                }
                finally
                {
                    evtDispatcher.SuppressEvents = false;
                }
            }
            else
            {
                // The precondition's errors are passed on, retyped to the model result type.
                return Task.FromResult(precond.ConvertFailure<IWeightSetsModel>());
            }
        }

        public Task<Result<IEnumerable<WeightSetItemObject>, IValidationState>> GetWeightItems(IEnumerable<WeightId> weightIds, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();

            Result<WeightSetItemObject, IValidationState> ResolveWsItem(WeightId weightId)
            {
                // A row matches only when weight-set number, weight number and nominal all agree.
                // If several rows share those keys, the first one wins.
                var dbWsItem = ctx.WeightSetItemSet.FirstOrDefault(x => x.WSNumber == weightId.WeightSetNumber.Value && x.WeightNumber == weightId.WeightNo && x.Nominal == weightId.Nominal);

                if (dbWsItem == null)
                {
                    // A missing row gives a failed result whose error names the weight number,
                    // nominal and weight set, keyed as wsItem.
                    return ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero< WeightSetItemObject>(), ValidationError.Error("wsItem", $"Weight {weightId.WeightNo} with nominal {weightId.Nominal} in weight set {weightId.WeightSetNumber} not found"));
                }

                // The stored unit string is converted to the mass enum before creation. Create
                // returns a Result, so it can fail on its own, just like a missing row.
                return WeightSetItemObject.Create(_unitConversion, _weightDetails, _massUomConverter, _precisionProvider,
                    weightId, dbWsItem.Nominal, _massUomConverter.ConvertToEnum(dbWsItem.Uom),
                    dbWsItem.Conventional, dbWsItem.Uncertainty, dbWsItem.Tolerance, dbWsItem.IsWeightBasket, dbWsItem.Description);
            }

            // Per-weight results are folded, starting from a successful empty linked list and
            // appending each item, so successful output keeps the order of weightIds. The list is
            // then exposed as IEnumerable.
            return Task.FromResult(weightIds.Select(ResolveWsItem).Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<WeightSetItemObject>>()).Map(x => x.AsEnumerable()));
        }

        private IEnumerable<WeightSetUsageObject> GetWeightSets(AWICCRootContainer ctx)
        {
            // Weight-set numbers that have at least one usage record, kept in a set so each
            // selected set is checked in constant time.
            var usage = new System.Collections.Generic.HashSet<string>(ctx.WeightUsageSet.Select(x => x.WSNumber).Distinct());

            // SelectionOrder fixes the output order, and Include eager-loads each set's Weights
            // before it is mapped.
            foreach (var item in ctx.SelectedWeightSetSet.OrderBy(x => x.SelectionOrder).Include(x => x.Weights))
            {
                // Value throws if Create fails. Because this is an iterator, the query runs only
                // when the sequence is enumerated, and again on each enumeration.
                yield return WeightSetUsageObject.Create(_mapper.Map<SelectedWeightSet, WeightSetEntity>(item), usage.Contains(item.WSNumber)).Value;
            }
        }
    }
}
