/*
 * Checks a test load candidate against the weight sets held as test equipment, in the unit of
 * measure from the stored instrument setup. The unit is fetched once per instance and cached. Each
 * check then loads the weight-set equipment and passes four things to the shared test load value
 * specification: the rounded test load, the unit's display name, the equipment and the chosen
 * weights. The asynchronous steps are waited on synchronously.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Specifications;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Specifications;

public sealed class NAWITestLoadSpecification : ISpecification<NAWITestLoadCandidate>
{
    private readonly ITestEquipmentRepository _testEquipmentRepository;
    private readonly IWeightUnitConversion _weightUnitConversion;
    private readonly INAWIControlInstrumentSetupRepository _nawiRepository;

    /// <summary>
    /// Lazy, so the setup is read on first use, not at construction. The task, including a failed
    /// result, is cached and reused by every later call on this instance.
    /// </summary>
    private readonly Lazy<Task<Result<MassUnitOfMeasure, IValidationState>>> _uom;


    public NAWITestLoadSpecification(
        INAWIControlInstrumentSetupRepository nawiRepository,
        ITestEquipmentRepository testEquipmentRepository,
        IWeightUnitConversion weightUnitConversion)
    {
        _testEquipmentRepository = testEquipmentRepository ??
                                   throw new ArgumentNullException(nameof(testEquipmentRepository));
        _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        _nawiRepository = nawiRepository ?? throw new ArgumentNullException(nameof(nawiRepository));

        _uom = new Lazy<Task<Result<MassUnitOfMeasure, IValidationState>>>(
            async () =>
            {
                // A failed settings lookup, or no stored setup (a success holding null), is passed
                // on as the failure of this result.
                var settings = await _nawiRepository.GetAsync(CancellationToken.None).ConfigureAwait(false);

                // On success only the weighing configuration's unit of measure is kept; a null
                // setup becomes an error built from an empty validation state.
                return settings.EnsureNotNull(ValidationStateBuilder.Zero().Error)
                    .Map(s => s.WeighingConfiguration.UnitOfMeasure);
            });
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(NAWITestLoadCandidate candidate)
    {
        if (candidate == null)
        {
            throw new ArgumentNullException(nameof(candidate));
        }

        // Order matters here. A unit failure stops before the equipment is loaded, and an
        // equipment failure stops before the value check. Both asynchronous steps block, so the
        // calling thread waits until the repositories respond.
        return _uom.Value.GetAwaiter().GetResult()
            .Check(
                uom => _testEquipmentRepository.GetWeightSetsEquipmentAsync(CancellationToken.None)
                    .Check(
                        equipment => TestLoadValueSpecification.IsSatisfiedBy(
                            candidate.TestLoad.RoundedValue,
                            uom.DisplayName,
                            equipment,
                            candidate.UsedWeights,
                            _weightUnitConversion)))
            .AsUnit()
            .GetAwaiter().GetResult();
    }
}
