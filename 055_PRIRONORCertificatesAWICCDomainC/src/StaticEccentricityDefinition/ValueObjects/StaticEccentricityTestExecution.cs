/*
 * Holds the five indications of a static eccentricity test, plus two flags for whether the test
 * was sent to the device and whether its results were collected. Create and RecreateIndications
 * both build the indications through CreateIndications, which seeds every position with the test
 * load. SetIndicationsValue and the validation methods gather the failures of all indications, so
 * one bad indication does not hide the others.
 */
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.LinkedList;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects
{
    public class StaticEccentricityTestExecution : ValueObject
    {
        /// <summary>
        /// CreateIndications builds exactly this many indications, at positions 1 to 5.
        /// </summary>
        public const int NumberOfStaticEccentricityIndications = 5;
        public const int CenterIndicationPosition = 1;
        public IReadOnlyCollection<StaticEccentricityIndication> Indications { get; private set; }
        public bool TestSentToAWI { get; private set; }
        public bool TestResultsCollected { get; private set; }

        private StaticEccentricityTestExecution()
        { }

        private StaticEccentricityTestExecution(IReadOnlyCollection<StaticEccentricityIndication> indications)
        {
            Indications = indications;
        }

        /// <summary>
        /// Fails with the combined validation state if any of the five indications cannot be
        /// created.
        /// </summary>
        public static Result<StaticEccentricityTestExecution, IValidationState> Create(
            decimal testLoad,
            decimal? mpe,
            int conveyorNumber,
            IAWIIndicationService indicationService) =>
            CreateIndications(testLoad, mpe, conveyorNumber, indicationService)
            .Map(c => new StaticEccentricityTestExecution(c));

        /// <summary>
        /// A plain setter with no checks against the other flag or the indications.
        /// </summary>
        public void SetTestResultsCollected(bool value) => TestResultsCollected = value;

        public void SetTestSentToAWI(bool value) => TestSentToAWI = value;

        /// <summary>
        /// Checks the candidates but drops the collected list through Ignore, so success carries
        /// only Unit.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(IReadOnlyCollection<StaticEccentricityIndicationCandidate> indications, int conveyorNumber, IAWIIndicationService indicationService) =>
            ValidationStateBuilder.Combine(Pure(), ValidateIndications(indications, conveyorNumber, indicationService), Ignore);

        /// <summary>
        /// Passes the same value to every indication and keeps going after a failure, so the result
        /// combines the failures of all indications rather than the first one.
        /// </summary>
        public Result<Unit, IValidationState> SetIndicationsValue(decimal value, int conveyorNumber, IAWIIndicationService indicationService)
        {
            var valuesValidationState = Pure();

            foreach (var indication in Indications)
                valuesValidationState = ValidationStateBuilder.Combine(valuesValidationState, indication.SetValue(value, conveyorNumber, indicationService, false), Ignore);

            return valuesValidationState;
        }

        /// <summary>
        /// A null collection counts as valid and yields the empty start list. Otherwise each
        /// candidate is validated with the flag set to false, and Fold appends each result to the
        /// list.
        /// </summary>
        public static Result<LinkedList<Unit>, IValidationState> ValidateIndications(IReadOnlyCollection<StaticEccentricityIndicationCandidate> indications, int conveyorNumber, IAWIIndicationService indicationService) =>
            indications is null ? Pure<LinkedList<Unit>>() :
                ValidationStateBuilder.Fold(indications.Select(x => AwiccTestIndication.Validate(x, conveyorNumber, indicationService, false)), LinkedList.Append, Pure<LinkedList<Unit>>());

        /// <summary>
        /// Indications is replaced only when all five new indications are built. On failure the
        /// current indications stay in place and the failure is returned.
        /// </summary>
        internal Result<Unit, IValidationState> RecreateIndications(decimal testLoad, decimal? mpe, int conveyorNumber, IAWIIndicationService indicationService) =>
            Pure()
                .Bind(c => CreateIndications(testLoad, mpe, conveyorNumber, indicationService))
                .Tap(c => Indications = c)
                .AsUnit();

        private static Result<List<StaticEccentricityIndication>, IValidationState> CreateIndications(
            decimal testLoad,
            decimal? mpe,
            int conveyorNumber,
            IAWIIndicationService indicationService)
        {
            var indications = new List<StaticEccentricityIndication>();
            var validationState = Pure<List<StaticEccentricityIndication>>();

            // The bound is the count plus one, so position runs 1, 2, 3, 4, 5.
            for (var position = 1; position < NumberOfStaticEccentricityIndications + 1; position++)
            {
                // Each candidate gets a fresh Guid, and its value starts at the test load.
                var candidate = new StaticEccentricityIndicationCandidate
                {
                    Id = System.Guid.NewGuid(),
                    Position = position,
                    Value = testLoad
                };

                var indication = StaticEccentricityIndication.Create(candidate, conveyorNumber, indicationService)
                    .Tap(c =>
                    {
                        // The test load is passed as both of the first two arguments, so each
                        // indication is computed against its own starting value.
                        c.CalculateFields(testLoad, testLoad, mpe);
                        indications.Add(c);
                    });

                // Fst keeps the accumulated list value while failures from each position are
                // merged in.
                validationState = ValidationStateBuilder.Combine(validationState, indication, Fst);
            }

            // The list holds only the indications that were created, so on any failure the partial
            // list is dropped and only the validation state is returned.
            return validationState.IsFailure ? validationState : indications;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Indications;
        }
    }
}
