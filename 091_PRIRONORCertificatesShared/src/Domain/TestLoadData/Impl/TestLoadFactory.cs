/*
 * Builds test loads, each holding a target value, the weights used, an optional CMV (computed only
 * when the certificate's weight-set data has UseCmv set) and a filled flag; it also clones
 * existing loads. Every build path first fetches the certificate's selected weight sets and then
 * the weighing device's unit of measure, one after the other, and combines the two results before
 * any work is done. Weight masses are summed in grams, converted into the device unit, rounded
 * with the configured maximum weight precision, and compared with the target. The three build
 * methods differ in where the weights come from: caller-supplied references with their own masses,
 * caller-supplied ids looked up in the selected sets, or weights chosen by the selection service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Exceptions;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Domain.TestLoadData.Impl
{
    public class TestLoadFactory : ITestLoadFactory
    {
        /// <summary>
        /// Source of the certificate's selected weight sets and the UseCmv setting that every build
        /// path starts from.
        /// </summary>
        private readonly ICertificateWeightSetsRepository _selectedWeightSetRepository;
        /// <summary>
        /// Maps weight-set entities to DTOs; only the automatic selection path uses it, because the
        /// selection service takes DTOs.
        /// </summary>
        private readonly ITypeMapper<WeightSetEntity, WeightSetDto> _typeMapper;
        private readonly IWeightSelectionService _weightSelectionService;
        private readonly ITestLoadCmvService _cmvService;
        private readonly IWeightUnitConversion _weightUnitConversion;
        /// <summary>
        /// Sends the query for the weighing device's unit of measure, which is the unit all totals
        /// are converted into.
        /// </summary>
        private readonly IRequestCourier _courier;
        /// <summary>
        /// Supplies WeightMaxPrecision, which rounds the totals before they are compared or turned
        /// into a CMV.
        /// </summary>
        private readonly IPrecisionProvider _precisionProvider;

        public TestLoadFactory(
            ICertificateWeightSetsRepository selectedWeightSetRepository,
            IWeightUnitConversion weightUnitConversion,
            ITypeMapper<WeightSetEntity, WeightSetDto> typeMapper,
            IWeightSelectionService weightSelectionService,
            ITestLoadCmvService cmvService,
            IRequestCourier courier,
            IPrecisionProvider precisionProvider)
        {
            // Each dependency is checked here, so a missing registration fails when the factory is
            // built rather than halfway through a test load.
            _selectedWeightSetRepository = selectedWeightSetRepository ?? throw new ArgumentNullException(nameof(selectedWeightSetRepository));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _weightSelectionService = weightSelectionService ?? throw new ArgumentNullException(nameof(weightSelectionService));
            _cmvService = cmvService ?? throw new ArgumentNullException(nameof(cmvService));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
        }

        /// <summary>
        /// Generate a test load from weight references
        /// </summary>
        public virtual async Task<Result<ITestLoad, IValidationState>> GenerateTestLoad(
            RangedNumeric testLoadValue,
            IEnumerable<WeightReference> usedWeightIds,
            RangedNumeric? tare,
            bool allowUnfilledLoad,
            CancellationToken cancellationToken)
        {
            // A null usedWeightIds yields a validation failure, and in that case neither the
            // repository nor the device query is called.
            var argumentCheck = ValidationStateBuilder.Pure()
                .AppendErrors(usedWeightIds
                .AutoRequireArgument()
                .NotNull().Errors);

            if (argumentCheck.IsSuccess)
            {
                // Weight sets are fetched before the device unit; the second call starts only
                // after the first has finished.
                var weightSetsResult = await _selectedWeightSetRepository.GetCertificateWeightSets(cancellationToken).ConfigureAwait(true);

                var getDeviceUnitOfMeasure = await _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);

                // The lambda needs both the weight-set data (Item1) and the device unit (Item2),
                // so it works on the combined result.
                return ValidationStateBuilder
                    .Combine(weightSetsResult, getDeviceUnitOfMeasure, ValidationStateBuilder.Flatten)
                    .Bind(wsData =>
                    {
                        _ = wsData.Item1.WeightSets.Select(x => x.WeightSet).Distinct(WeightSetNumberEqualityComparer.Instance).ToDictionary(x => x.Id);

                        decimal sum = default;
                        // Materialises the references once, reusing the array when the caller
                        // already passed one, so the sum loop and the id projection read the same
                        // items.
                        var weightIds = usedWeightIds as WeightReference[] ?? usedWeightIds.ToArray();
                        var filled = true;

                        decimal cmvSum = default;
                        foreach (var weightItem in weightIds)
                        {
                            // The references carry their own gram masses, so no weight-set lookup
                            // is needed; a reference listed twice is counted twice. A missing CMV
                            // counts as zero in the CMV sum.
                            sum += weightItem.NominalInGrams;
                            cmvSum += weightItem.CmvInGrams ?? 0;
                        }

                        // Example: references of 500 g, 200 g and 200 g sum to 900 g; with a
                        // kilogram device this becomes 0.9 before rounding, which does not match a
                        // target of 1.
                        var grandTotal = _weightUnitConversion.Convert(sum, MassUnitOfMeasure.Gram, wsData.Item2).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision);

                        // Compare total weight to required test load
                        if (testLoadValue != grandTotal)
                        {
                            if (allowUnfilledLoad)
                            {
                                filled = false;
                            }
                            else
                            {
                                // Here, unlike the automatic selection path, a mismatch is raised
                                // as an exception rather than returned as a validation error, so
                                // callers of this method must catch it.
                                throw new WeightsTestLoadMismatchException(grandTotal, testLoadValue);
                            }
                        }

                        // The CMV total follows the same gram-to-device-unit conversion and
                        // rounding as the nominal total.
                        var cmv = _weightUnitConversion.Convert(cmvSum, MassUnitOfMeasure.Gram, wsData.Item2).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision);

                        // Only the ids of the references are kept in the load. The CMV is left
                        // null when the weight-set data does not have UseCmv set, and the tare is
                        // used only when a CMV is built.
                        return TestLoadObject.Create(
                            testLoadValue,
                            Array.AsReadOnly(weightIds.Select(w => w.Id).ToArray()),
                            wsData.Item1.UseCmv ? _cmvService.CreateCmv(cmv, tare): null,
                            filled);
                    });
            }
            else
            {
                // Carries the argument errors over into a failed result of the test-load type.
                return argumentCheck.ConvertFailure<ITestLoad>();
            }
        }

        /// <summary>
        /// Create a test load using weight set identifiers
        /// </summary>
        public virtual async Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(
            RangedNumeric testLoadValue,
            IEnumerable<WeightId> usedWeightIds,
            RangedNumeric? tare,
            bool allowUnfilledLoad,
            CancellationToken cancellationToken)
        {
            var fluentArgumentCheck = ValidationStateBuilder.Pure()
                .AppendErrors(usedWeightIds
                .AutoRequireArgument()
                .NotNull().Errors);

            if (fluentArgumentCheck.IsSuccess)
            {
                var weightSetsResult = await _selectedWeightSetRepository.GetCertificateWeightSets(cancellationToken).ConfigureAwait(true);

                var getDeviceUnitOfMeasure = await _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);

                return ValidationStateBuilder
                    .Combine(weightSetsResult, getDeviceUnitOfMeasure, ValidationStateBuilder.Flatten)
                    .Bind(wsData =>
                    {
                        // Keyed by each distinct set's Id and then probed with the WeightSetNumber
                        // of each weight id; sets that compare equal under the number comparer are
                        // kept once.
                        var weightSetLookup = wsData.Item1.WeightSets.Select(x => x.WeightSet).Distinct(WeightSetNumberEqualityComparer.Instance).ToDictionary(x => x.Id);

                        decimal sum = default;
                        // Materialised once because the ids are both resolved in the fold and
                        // stored in the resulting load.
                        var weightIds = usedWeightIds as WeightId[] ?? usedWeightIds.ToArray();
                        var filled = true;

                        decimal cmv = default;
                        // Each id is turned into either its matching weight-set item or an error.
                        // The fold appends the items, in id order, to a linked list that starts
                        // empty, and the sums below run only on a successful fold.
                        return ValidationStateBuilder.Fold(
                            weightIds.Select(weightId =>
                            {
                                // An id whose set is not among the selected sets produces a "was
                                // not selected" error instead of an item.
                                if (!weightSetLookup.TryGetValue(weightId.WeightSetNumber, out var weightSet))
                                {
                                    return ValidationStateBuilder.AppendError<WeightSetItemObject>(ValidationStateBuilder.Zero<WeightSetItemObject>(),
                                        ValidationError.Error(nameof(weightId.WeightSetNumber), $"WeightSet {weightId.WeightSetNumber.Value} was not selected"));
                                }

                                // The set exists but has no element with this id, so a "was not
                                // found" error is produced.
                                if (!weightSet.Elements.Any(x => x.WeightId == weightId))
                                {
                                    return ValidationStateBuilder.AppendError<WeightSetItemObject>(ValidationStateBuilder.Zero<WeightSetItemObject>(),
                                        ValidationError.Error(nameof(weightId), $"Weight item {weightId.WeightNo} in {weightId.WeightSetNumber.Value} was not found"));
                                }

                                // The Any check above guarantees a match, so FirstOrDefault does
                                // not return a default here.
                                return ValidationStateBuilder.Pure(weightSet.Elements.FirstOrDefault(x => x.WeightId == weightId));
                            }),
                            LinkedList.Append,
                            ValidationStateBuilder.Pure<LinkedList<WeightSetItemObject>>())
                        .Bind(items =>
                        {
                            foreach (var weightItem in items)
                            {
                                // Nominal and Conventional are summed as grams, matching the gram
                                // source unit of the conversion below. A missing conventional
                                // value adds nothing.
                                sum += weightItem.Nominal;
                                cmv += weightItem.Conventional ?? 0;
                            }

                            var grandTotal = _weightUnitConversion.Convert(sum, MassUnitOfMeasure.Gram, wsData.Item2).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision);

                            // Compare total weight to required test load
                            if (testLoadValue != grandTotal)
                            {
                                if (allowUnfilledLoad)
                                {
                                    filled = false;
                                }
                                else
                                {
                                    // As in the reference-based method, a mismatch that is not
                                    // allowed is thrown rather than returned as a validation
                                    // error.
                                    throw new WeightsTestLoadMismatchException(grandTotal, testLoadValue);
                                }
                            }

                            var cmvTotal = _weightUnitConversion.Convert(cmv, MassUnitOfMeasure.Gram, wsData.Item2).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision);


                            // The caller's ids are stored wrapped as a read-only collection, not
                            // the resolved items.
                            return TestLoadObject.Create(testLoadValue, Array.AsReadOnly(weightIds),
                                wsData.Item1.UseCmv ? _cmvService.CreateCmv(cmvTotal, tare): null, filled);
                        });
                    });
            }
            else
            {
                return fluentArgumentCheck.ConvertFailure<ITestLoad>();
            }
        }

        /// <summary>
        /// Create a test load by selecting weights from a weight set
        /// </summary>
        public virtual async Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(
            RangedNumeric testLoadValue,
            RangedNumeric? tare,
            bool allowUnfilledLoad,
            CancellationToken cancellationToken)
        {
            // No argument check is needed because this overload takes no weight ids; the weights
            // are chosen from the selected sets.
            var weightSetsResult = await _selectedWeightSetRepository.GetCertificateWeightSets(cancellationToken).ConfigureAwait(true);

            var getDeviceUnitOfMeasure = await _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken).ConfigureAwait(true);

            return ValidationStateBuilder
                .Combine(weightSetsResult, getDeviceUnitOfMeasure, ValidationStateBuilder.Flatten)
                .Bind(wsData =>
                {
                    // The target is converted the opposite way, from the device unit into grams,
                    // so the selection service works in the same unit as the weight masses. The
                    // UseCmv flag is passed on to the service, and the second element of the
                    // returned tuple is discarded.
                    var (usedWeightIds, _) = _weightSelectionService.SelectWeights(
                        wsData.Item1.WeightSets.Select(x => _typeMapper.Map(x.WeightSet)),
                        _weightUnitConversion.Convert(testLoadValue, wsData.Item2, MassUnitOfMeasure.Gram).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision),
                        wsData.Item1.UseCmv);

                    // Materialised once so the fold and the created load see the same selection.
                    var usedWeightIdsArray = usedWeightIds.ToArray();

                    var weightSetLookup = wsData.Item1.WeightSets.Select(x => x.WeightSet).Distinct(WeightSetNumberEqualityComparer.Instance).ToDictionary(x => x.Id);

                    decimal sum = default;
                    var filled = true;

                    decimal cmv = default;
                    return ValidationStateBuilder.Fold(
                        usedWeightIdsArray.Select(weightId =>
                        {
                            // Selected ids are checked against the same lookup as caller-supplied
                            // ids, so a selection outside the selected sets still surfaces as a
                            // validation error.
                            if (!weightSetLookup.TryGetValue(weightId.WeightSetNumber, out var weightSet))
                            {
                                return ValidationStateBuilder.AppendError<WeightSetItemObject>(ValidationStateBuilder.Zero<WeightSetItemObject>(),
                                    ValidationError.Error(nameof(weightId.WeightSetNumber), $"WeightSet {weightId.WeightSetNumber.Value} was not selected"));
                            }

                            if (!weightSet.Elements.Any(x => x.WeightId == weightId))
                            {
                                return ValidationStateBuilder.AppendError<WeightSetItemObject>(ValidationStateBuilder.Zero<WeightSetItemObject>(),
                                    ValidationError.Error(nameof(weightId), $"Weight item {weightId.WeightNo} in {weightId.WeightSetNumber.Value} was not found"));
                            }

                            return ValidationStateBuilder.Pure(weightSet.Elements.FirstOrDefault(x => x.WeightId == weightId));
                        }),
                        LinkedList.Append,
                        ValidationStateBuilder.Pure<LinkedList<WeightSetItemObject>>())
                    .Bind(items =>
                    {
                        foreach (var weightItem in items)
                        {
                            sum += weightItem.Nominal;
                            cmv += weightItem.Conventional ?? 0;
                        }

                        // The chosen weights may not reach the target exactly, so the total is
                        // recomputed from the resolved items and compared again.
                        var grandTotal = _weightUnitConversion.Convert(sum, MassUnitOfMeasure.Gram, wsData.Item2).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision);

                        // Compare total weight to required test load
                        if (testLoadValue != grandTotal)
                        {
                            if (allowUnfilledLoad)
                            {
                                filled = false;
                            }
                            else
                            {
                                // In this path a mismatch that is not allowed becomes a validation
                                // error on testLoadValue, giving the requested target and the
                                // achieved total, rather than an exception.
                                return ValidationStateBuilder.AppendError<ITestLoad>(ValidationStateBuilder.Zero<ITestLoad>(),
                                    ValidationError.Error(nameof(testLoadValue), $"TestLoad {testLoadValue} was not filled. Total load is {grandTotal}"));
                            }
                        }

                        var cmvTotal = _weightUnitConversion.Convert(cmv, MassUnitOfMeasure.Gram, wsData.Item2).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision);

                        // The selected id array is passed directly, without the read-only wrapper
                        // used by the id-based overload.
                        return TestLoadObject.Create(testLoadValue, usedWeightIdsArray, wsData.Item1.UseCmv ? _cmvService.CreateCmv(cmvTotal, tare) : null, filled);
                    });
                });
        }

        /// <summary>
        /// Return an exact copy of the supplied test load
        /// </summary>
        public Task<Result<ITestLoad, IValidationState>> Clone(ITestLoad testLoad, CancellationToken cancellationToken) =>
            Task.FromResult(ValidationStateBuilder.Pure(testLoad)
                 .AppendErrors(testLoad
                .AutoRequireArgument()
                .NotNull().Errors)
                .Check((load) => TestLoadObject.Create(load.TestLoadValue, load.UsedWeightIds, load.Cmv, load.Filled)));
    }
}
