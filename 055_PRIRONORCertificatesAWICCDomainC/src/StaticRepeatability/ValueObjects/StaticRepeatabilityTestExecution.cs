using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects
{
    /// <summary>
    /// The repeated readings of the one test load, in the order they are weighed.
    /// </summary>
    public sealed class StaticRepeatabilityTestExecution : ValueObject
    {
        /// <summary>
        /// Readings a new test gets when its candidate brings none.
        /// </summary>
        public const int NumberOfIndications = 10;

        public IReadOnlyCollection<StaticRepeatabilityIndication> Indications { get; private set; }

        private StaticRepeatabilityTestExecution() { }

        private StaticRepeatabilityTestExecution(IReadOnlyCollection<StaticRepeatabilityIndication> indications) =>
            Indications = indications;

        /// <summary>
        /// The candidate's readings when it has some, else <see cref="NumberOfIndications"/> readings
        /// that all start at the test load; each reading's error and result are computed.
        /// </summary>
        public static Result<StaticRepeatabilityTestExecution, IValidationState> Create(
            StaticRepeatabilityTestExecutionCandidate candidate, decimal testLoad, decimal? mpe, int conveyorNumber,
            IAWIIndicationService indicationService)
        {
            var candidates = candidate?.Indications?.Count > 0
                ? candidate.Indications
                : DefaultCandidates(testLoad);
            return CreateIndications(candidates, testLoad, mpe, conveyorNumber, indicationService)
                .Map(indications => new StaticRepeatabilityTestExecution(indications));
        }

        internal Result<Unit, IValidationState> RecreateIndications(decimal testLoad, decimal? mpe, int conveyorNumber,
            IAWIIndicationService indicationService) =>
            CreateIndications(DefaultCandidates(testLoad), testLoad, mpe, conveyorNumber, indicationService)
                .Tap(indications => Indications = indications)
                .AsUnit();

        /// <summary>
        /// Every reading takes the value; their errors are computed against the load.
        /// </summary>
        internal Result<Unit, IValidationState> SetIndicationsValue(decimal value, decimal testLoad, decimal? mpe,
            int conveyorNumber, IAWIIndicationService indicationService)
        {
            var state = Pure();
            foreach (var indication in Indications)
                state = state.Combine(indication.SetValue(value, conveyorNumber, indicationService)
                    .Tap(() => indication.CalculateFields(testLoad, mpe)), Ignore);
            return state;
        }

        internal void CalculateFields(decimal testLoad, decimal? mpe)
        {
            foreach (var indication in Indications)
                indication.CalculateFields(testLoad, mpe);
        }

        private static IReadOnlyCollection<StaticRepeatabilityTestIndicationCandidate> DefaultCandidates(decimal testLoad) =>
            Enumerable.Range(1, NumberOfIndications)
                .Select(position => new StaticRepeatabilityTestIndicationCandidate
                {
                    Id = Guid.NewGuid(),
                    Position = position,
                    Value = testLoad
                })
                .ToList();

        private static Result<IReadOnlyCollection<StaticRepeatabilityIndication>, IValidationState> CreateIndications(
            IEnumerable<StaticRepeatabilityTestIndicationCandidate> candidates, decimal testLoad, decimal? mpe,
            int conveyorNumber, IAWIIndicationService indicationService)
        {
            var indications = new List<StaticRepeatabilityIndication>();
            var state = Pure();
            foreach (var candidate in candidates)
                state = state.Combine(StaticRepeatabilityIndication.Create(candidate, conveyorNumber, indicationService)
                    .Tap(indication =>
                    {
                        indication.CalculateFields(testLoad, mpe);
                        indications.Add(indication);
                    }), Ignore);
            return state.Map(() => (IReadOnlyCollection<StaticRepeatabilityIndication>)indications.AsReadOnly());
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            foreach (var indication in Indications)
                yield return indication;
        }
    }
}
