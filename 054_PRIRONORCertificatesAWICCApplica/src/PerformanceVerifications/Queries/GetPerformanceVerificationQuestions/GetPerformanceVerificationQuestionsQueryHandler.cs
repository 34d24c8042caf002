/*
 * Serves the performance verification questions, returning a verification already stored in the
 * repository as a mapped DTO. When the repository yields none, it builds a default verification
 * from the question service, maps its panels to DTOs, and fills in answers from the specification
 * data by matching header and question key. MapSpecifications changes the panel DTOs it walks in
 * place and removes entries from the shared grouped dictionary, so each specification answer is
 * used at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Queries.GetPerformanceVerificationQuestions;

/// <summary>
/// Represents a handler that handles requests for retrieving performance verification questions.
/// </summary>
public class GetPerformanceVerificationQuestionsQueryHandler : IRequestHandler<GetPerformanceVerificationQuestionsQuery, Result<PerformanceVerificationDto, IValidationState>>
{
    /// <summary>
    /// The question service builds the default verification, the spec data supplies the answers,
    /// and the mapper converts between domain objects and DTOs.
    /// </summary>
    private readonly IPerformanceVerificationQuestionService _questionsService;
    private readonly IPerformanceVerificationRepository _repository;
    private readonly IAwiccSpecDataService _specData;
    private readonly ITypeMapper _typeMapper;

    /// <summary>
    /// Initializes a new instance of the <see cref="GetPerformanceVerificationQuestionsQueryHandler"/> class.
    /// </summary>
    /// <param name="questionsService">The service for retrieving performance verification questions.<see cref="IPerformanceVerificationQuestionService"/></param>
    /// <param name="repository">The repository for performance verification data.<see cref="IPerformanceVerificationRepository"/></param>
    /// <param name="specData">The service for accessing AWICC specification data.<see cref="IAwiccSpecDataService"/></param>
    /// <param name="typeMapper">The type mapper used for object-to-object mapping.<see cref="ITypeMapper"/></param>
    public GetPerformanceVerificationQuestionsQueryHandler(IPerformanceVerificationQuestionService questionsService,
        IPerformanceVerificationRepository repository,
        IAwiccSpecDataService specData, ITypeMapper typeMapper)
    {
        // Each dependency is required, so a null argument fails construction with
        // ArgumentNullException rather than failing on first use.
        _questionsService = questionsService ?? throw new ArgumentNullException(nameof(questionsService));
        _repository       = repository ?? throw new ArgumentNullException(nameof(repository));
        _specData         = specData ?? throw new ArgumentNullException(nameof(specData));
        _typeMapper       = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    /// <summary>
    /// Handles the request to retrieve performance verification questions.
    /// </summary>
    /// <param name="request">The query request.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the result of the operation.<see cref="Task"/></returns>
    public async Task<Result<PerformanceVerificationDto, IValidationState>> Handle(GetPerformanceVerificationQuestionsQuery request,
        CancellationToken cancellationToken)
        => await ValidationStateBuilder.Pure()
                            .Bind(_ => _repository.GetAsync(cancellationToken))
                            .Map(pv => pv is not null ? _typeMapper.Map<PerformanceVerification, PerformanceVerificationDto>(pv) : null)
                            .MapIf(x => x == null,
                                   async _ =>
                                   {
                                       // Reading Value unwraps the default verification created
                                       // from the question service, which is the shape the
                                       // specification answers are laid onto.
                                       var pv = PerformanceVerification.CreateDefault(_questionsService).Value;

                                       var specifications = await _specData.GetPerformanceVerification(cancellationToken)
                                                                           .ConfigureAwait(false);

                                       // Without specification data, the default verification is
                                       // returned with no answers filled in.
                                       if (specifications is null)
                                           return _typeMapper.Map<PerformanceVerification, PerformanceVerificationDto>(pv);

                                       // The default panels are mapped to DTOs and held in a list,
                                       // so MapSpecifications can change these instances in place.
                                       var questions = _typeMapper.Map<IEnumerable<PerformanceVerificationQuestionPanel>, IEnumerable<PerformanceVerificationQuestionPanelDto>>(pv.PanelQuestionItems)
                                                                  .ToList();

                                       // map questions from specifications add local answer from user session
                                       var rootItems = specifications.Questions.GroupBy(x => (x.Header,
                                                                                              x.Key))
                                                                     .ToDictionary(g => g.Key,
                                                                                   g => g.Select(x => x)
                                                                                         .ToList());

                                       // ToList drives the lazy MapSpecifications walk, and no
                                       // answer is assigned until it is enumerated.
                                       return new PerformanceVerificationDto(MapSpecifications(questions,
                                                                                               rootItems).ToList());
                                   })
                            .ConfigureAwait(false);

    /// <summary>
    /// Walks the panels depth-first and, for each question, takes the next unused specification
    /// entry whose header and key match, copying its answer onto the question. The same dictionary
    /// is passed down the recursion, so entries used in one panel are gone for all later panels.
    /// Each panel at this level is yielded, with or without questions.
    /// </summary>
    internal static IEnumerable<PerformanceVerificationQuestionPanelDto> MapSpecifications(
        IEnumerable<PerformanceVerificationQuestionPanelDto>                                                             panels,
        Dictionary<(string Header, string Key), List<PerformanceVerificationQuestionReadModel>>                          groupedQuestions,
        PerformanceVerificationQuestionPanelDto                                                                          parent = null)
    {
        // A null or empty level yields nothing.
        if (panels is null || !panels.Any()) yield break;

        foreach (var panel in panels)
        {
            // map answer for each child question
            if (panel.QuestionItems is not null && panel.QuestionItems.Any())
            {
                // ToArray runs the selector at once, so entries are used in question order before
                // any sub-panel is visited.
                panel.QuestionItems = panel.QuestionItems.Select(x =>
                                                                 {
                                                                     // The header part falls back to the direct parent's
                                                                     // header key; for a top-level panel with no key it
                                                                     // is null, which is still a usable tuple key.
                                                                     var key = (panel.HeaderKey ?? parent
                                                                                   ?.HeaderKey,
                                                                                x.QuestionKey);
                                                                     // A missing key leaves group null, so the question
                                                                     // is returned unchanged.
                                                                     groupedQuestions.TryGetValue(key,
                                                                                                  out var group);
                                                                     // Only the first remaining entry is used; for
                                                                     // example, two questions keyed (H, Q1) against a
                                                                     // group [a, b] receive a's answer and then b's,
                                                                     // since each used entry is dropped from the group.
                                                                     var answer = group?.FirstOrDefault();

                                                                     // When no entry remains, the question keeps whatever
                                                                     // answer it already had.
                                                                     if (answer == null) return x;
                                                                     // remove one item.

                                                                     groupedQuestions[key] = group?.Where(a => a != answer)
                                                                                                  .ToList();
                                                                     x.Answer = answer.Answer;

                                                                     return x;
                                                                 })
                                           .ToArray();
            }

            // map answer for each sub panels question
            if (panel.SubPanels is not null && panel.SubPanels.Any())
                panel.SubPanels = MapSpecifications(panel.SubPanels,
                                                    groupedQuestions,
                                                    panel).ToArray();

            // The panel is yielded only after its own questions and all its sub-panels have been
            // answered.
            yield return panel;
        }
    }
}
