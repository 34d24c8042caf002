/*
 * Answers a MediatR query with two printout flags: whether the MID service is selected and whether
 * any dynamic repeatability test failed a belt speed deviation check. The handler reads the method
 * selection read model first, then all dynamic repeatability read models, and builds the DTO from
 * both.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPrintoutSelectionInfo;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetMIDSelectionInfo;

public record GetPrintoutSelectionInfoQuery : IRequest<Result<PrintoutSelectionInfoDto, IValidationState>>;

public record GetPrintoutSelectionInfoQueryHandler : IRequestHandler<GetPrintoutSelectionInfoQuery, Result<PrintoutSelectionInfoDto, IValidationState>>
{
    private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
    private readonly IDynamicRepeatabilityTestReadModelRepository _drepRepository;

    public GetPrintoutSelectionInfoQueryHandler(
        IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
        IDynamicRepeatabilityTestReadModelRepository drepRepository)
    {
        _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        _drepRepository = drepRepository ?? throw new ArgumentNullException(nameof(drepRepository));
    }

    public async Task<Result<PrintoutSelectionInfoDto, IValidationState>> Handle(GetPrintoutSelectionInfoQuery request, CancellationToken cancellationToken)
    {
        // Stays false unless the repository read succeeds and Tap runs its callback; when the read
        // fails, the callback is skipped, the awaited result is discarded and the handler still
        // succeeds.
        bool beltSpeedDeviationExceedsTolerance = false;

        MethodSelectionReadModel methodSelection = await _methodSelectionReadModelRepository.GetReadModelAsync(cancellationToken).ConfigureAwait(false);
        // A null read model or null Services counts as MID not selected.
        bool midSelected = methodSelection?.Services?.MID ?? false;

        await _drepRepository.GetAllReadModels(cancellationToken)
            .Tap((ReadOnlyCollection<DynamicRepeatabilityReadModel> tests) =>
            {
                // Any returns false on an empty collection, so no tests leaves the flag false; one
                // test whose outfeed result is Failed sets it to true.
                beltSpeedDeviationExceedsTolerance = tests.Any(test => BeltSpeedDeviationExceedsTolerance(test.Results));
            })
            .ConfigureAwait(false);

        // The DTO converts implicitly to a successful result, so this handler never returns a
        // validation state.
        return new PrintoutSelectionInfoDto
        {
            IsDREPBeltSpeedDeviationExceedsTolerance = beltSpeedDeviationExceedsTolerance,
            IsMIDSelected = midSelected
        };
    }

    /// <summary>
    /// True when any one of the three deviation results, compared by name, equals the Failed test
    /// result; any other value, including null, does not count.
    /// </summary>
    private static bool BeltSpeedDeviationExceedsTolerance(DynamicRepeatabilityTestResultReadModel result)
    {
        return result.InfeedBeltSpeedDeviationResult == TestResult.Failed.Name
            || result.OutfeedBeltSpeedDeviationResult == TestResult.Failed.Name
            || result.BeltSpeedDeviationResult == TestResult.Failed.Name;
    }
}
