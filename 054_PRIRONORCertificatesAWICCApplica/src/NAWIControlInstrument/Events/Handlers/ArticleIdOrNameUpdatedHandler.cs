/*
 * Carries a new article id and name from an ArticleIdOrNameUpdatedEvent into the stored NAWI
 * control-instrument pre-test. Handle wraps the notification with Pure, loads the pre-test,
 * updates it and saves it back. Each step is chained on the previous one, so the save only follows
 * the update.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Events.Handlers;

public record ArticleIdOrNameUpdatedHandler
    : INotificationHandler<ArticleIdOrNameUpdatedEvent>
{
    /// <summary>
    /// GetAsync is called with only a cancellation token, so the pre-test is loaded without using
    /// any id from the event.
    /// </summary>
    private readonly INAWIControlInstrumentPreTestRepository _controlInstrumentPreTestRepository;
    private readonly INAWIAuditService _nAWIAuditService;

    public ArticleIdOrNameUpdatedHandler(INAWIControlInstrumentPreTestRepository controlInstrumentPreTestRepository
        , INAWIAuditService nAWIAuditService)
    {
        // Null dependencies fail here at construction, not later when the first event arrives.
        _controlInstrumentPreTestRepository = controlInstrumentPreTestRepository ?? throw new ArgumentNullException(nameof(controlInstrumentPreTestRepository));
        _nAWIAuditService = nAWIAuditService ?? throw new ArgumentNullException(nameof(nAWIAuditService));
    }

    /// <summary>
    /// Both CheckIf steps repeat the same null test, so a missing pre-test skips the update and the
    /// save together. The chained result is discarded and the method completes once the save has
    /// been awaited. ConfigureAwait(false) stops the continuation from resuming on the caller's
    /// context.
    /// </summary>
    public async Task Handle(ArticleIdOrNameUpdatedEvent notification, CancellationToken cancellationToken)
    {
          // A null notification throws before the repository is touched. UpdateArticle runs only
          // when the loaded pre-test is non-null, and receives the original id so the old article
          // can be matched; the updated pre-test is then stored.
          _ = await Pure(notification ?? throw new ArgumentNullException(nameof(notification))) 
            // update NAWI if it exists
            .Map(n => _controlInstrumentPreTestRepository.GetAsync(cancellationToken)
                .CheckIf(nawi => nawi != null, nawi => nawi.UpdateArticle(
                    notification.OrginalArticleId,
                    notification.NewArticleID,
                    notification.NewArticleName))
                .CheckIf(nawi => nawi != null, nawi => _controlInstrumentPreTestRepository.AddOrUpdateAsync(nawi, cancellationToken)))
            .ConfigureAwait(false);

    }
}
