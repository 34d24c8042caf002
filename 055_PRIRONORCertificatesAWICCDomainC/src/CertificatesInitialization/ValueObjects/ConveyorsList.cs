using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The conveyors of a weighing device, in the order of their numbers.
    /// </summary>
    public sealed class ConveyorsList : ValueObject, IEnumerable<Conveyor>
    {
        private readonly IReadOnlyList<Conveyor> _conveyors;

        private ConveyorsList(IEnumerable<Conveyor> conveyors) =>
            _conveyors = conveyors.OrderBy(c => c.Number).ToList();

        /// <summary>
        /// Every conveyor must be valid; the errors of all of them are reported together.
        /// </summary>
        public static Result<ConveyorsList, IValidationState> Create(IEnumerable<ConveyorCandidate> candidates,
            bool useHighResolutionByRange = false)
        {
            var conveyors = new List<Conveyor>();
            var state = ValidationStateBuilder.Pure();
            foreach (var candidate in candidates ?? Enumerable.Empty<ConveyorCandidate>())
                state = state.Combine(Conveyor.Create(candidate, useHighResolutionByRange).Tap(conveyors.Add),
                    ValidationStateBuilder.Ignore);
            return state.Map(() => new ConveyorsList(conveyors));
        }

        public Conveyor GetConveyor(int number) => _conveyors.FirstOrDefault(c => c.Number == number);

        public IEnumerator<Conveyor> GetEnumerator() => _conveyors.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        protected override IEnumerable<object> GetEqualityComponents() => _conveyors;
    }
}
