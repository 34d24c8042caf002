/*
 * Builds the coulometer board aggregate from a candidate. The candidate's id is turned into a
 * ComponentId, the aggregate is built around it, and a default test selection is applied before
 * the result is returned. A failure from either step comes back as a validation state instead of
 * an aggregate. SetTestSelection is also the route for changing the selection later.
 */
using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.ValueObjects;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Domain;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates
{
    public class CoulometerBoardAggregate : AggregateRoot<ComponentId>
    {
        [ExcludeFromCodeCoverage]
        private CoulometerBoardAggregate(ComponentId id)
        {
            // The id is required, so a null here throws rather than producing an aggregate without
            // identity.
            this.Id = id.ThrowIfNull(nameof(id));
        }

        public static readonly string UsedEquipmentName = "Generator Interface Calibration";

        public static readonly ComponentType ComponentType = ComponentType.CoulometerBoard;

        public CoulometerBoardTestSelection TestSelection { get; private set; }

        public static Result<CoulometerBoardAggregate, IValidationState> Create(CoulometerBoardCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            var aggregate = ComponentId.Create(candidate.Id)
                .Map(componentId => new CoulometerBoardAggregate(componentId))
                .Check(coulometerBoard => coulometerBoard.SetTestSelection(CoulometerBoardTestSelection.DefaultCandidate));

            return aggregate;
        }

        public Result<Unit, IValidationState> SetTestSelection(CoulometerBoardTestSelectionCandidate candidate)
        {
            return CoulometerBoardTestSelection.Create(candidate)
                .Tap(testSelection => this.TestSelection = testSelection)
                .AsUnit();
        }
    }
}
