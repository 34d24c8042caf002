/*
 * Checks whether the weight sets chosen for a candidate have enough total nominal mass for the
 * certificate's device. On first use, the constructor's lazy task loads the certificate and turns
 * the device's maximum-capacity range into a required sum and a mass unit. IsSatisfiedBy then
 * converts every item's nominal value into that unit, rounds it, adds it to the total and compares
 * the total with the required sum. A failed check, or missing device data, yields the
 * SufficientWeightsNotSelected error.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Specifications;

public sealed partial class SufficientWeightsEquipmentSpecification : ISpecification<SelectWeightSetsCandidate>
{
    private readonly IWeightUnitConversion _conversion;
    private readonly IPrecisionProvider _precisionProvider;
    private readonly ITypeMapper _mapper;
    /// <summary>
    /// Computed once per instance, the first time a non-empty candidate is checked, and reused by
    /// later calls.
    /// </summary>
    private readonly Lazy<Task<SpecificationParams>> _specParams;

    public SufficientWeightsEquipmentSpecification(ICertificateRepository certificate,
                                                   IWeightUnitConversion conversion,
                                                   IPrecisionProvider precision,
                                                   ITypeMapper mapper)
    {
        // The repository is only used inside the lazy task, so it is checked here to fail at
        // construction rather than on first use.
        if (certificate is null)
            throw new ArgumentNullException(nameof(certificate));

        _conversion = conversion is null
                    ? throw new ArgumentNullException(nameof(conversion))
                    : conversion;
        _precisionProvider = precision is null
                            ? throw new ArgumentNullException(nameof(precision))
                            : precision;
        _mapper = mapper is null
                  ? throw new ArgumentNullException(nameof(mapper))
                  : mapper;

        _specParams = new(async () =>
        {
            // A failed load or a certificate without a device both give null here. The null then
            // flows through as a null sum and unit, and IsComplete rejects them.
            var device = await ValidationStateBuilder.Pure()
                                     .Bind (x => certificate.GetAsync(System.Threading.CancellationToken.None))
                                     .Finally(result => result is { IsSuccess: true, Value.Device: not null }
                                              ? result.Value.Device
                                              : null)
                                     .ConfigureAwait(false);

            var range = device?.Conveyors.First().Ranges.GetMaxCapacityRange();
            // Required sum is the capacity plus nine times E. For example, capacity 100 with E
            // 0.01 gives 100.09. Without a range or an E, the sum is null.
            var sufficientWeightSum = range?.E is not null
                                    ? range.Capacity + (9 * range.E)
                                    : default;

            return new(sufficientWeightSum, device?.UnitsOfMeasure.MassUnitOfMeasure.DisplayName);
        });
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(SelectWeightSetsCandidate candidate)
    {
        if (candidate is null)
            throw new ArgumentNullException(nameof(candidate));

        // With no weight sets selected there is nothing to check, so success is returned.
        // Otherwise this call blocks on the lazy parameter task.
        return candidate.WeightSets.Any() is false
             ? ValidationStateBuilder.Pure()
             : ValidationStateBuilder.Pure(_specParams.Value.GetAwaiter().GetResult())
                                     .Ensure(specParams => IsComplete(specParams), _ => NotSelected().Error)
                                     .Map(specParams => (specParams, candidate.WeightSets))
                                     .Map(x => x.WeightSets.SelectMany(ws => ws.Items.Select(i => (i.NominalInUoM, i.NominalUnitOfMeasure)))
                                                           .Sum(w =>
                                                           {
                                                               // Each item is rounded after conversion and before
                                                               // adding, so the total is a sum of rounded values.
                                                               var result = _conversion.Convert(w.NominalInUoM, w.NominalUnitOfMeasure, x.specParams.UoM)
                                                                                       .RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision);
                                                               return result;
                                                           })
                                                           .GreaterThanOrAlmostEqual(x.specParams.SufficientWeightsSum))
                                     .Finally(result => result.IsSuccess && result.Value
                                                        ? ValidationStateBuilder.Pure()
                                                        : NotSelected());
    }

    /// <summary>
    /// Starts from an empty state and appends the single error, producing a failed result.
    /// </summary>
    private static Result<Unit, IValidationState> NotSelected()
        => ValidationStateBuilder.Zero()
                                 .AppendError<Unit>(TestEquipmentErrors.SufficientWeightsNotSelected());

    /// <summary>
    /// Holds the required sum and the display name of the device's mass unit. Either one may be
    /// null.
    /// </summary>
    private sealed record SpecificationParams(decimal? SufficientWeightsSum, string UoM);

    /// <summary> The device gave both the weight needed and its unit. </summary>
    private static bool IsComplete(SpecificationParams specParams) =>
        specParams?.SufficientWeightsSum is not null && !string.IsNullOrEmpty(specParams.UoM);
}
