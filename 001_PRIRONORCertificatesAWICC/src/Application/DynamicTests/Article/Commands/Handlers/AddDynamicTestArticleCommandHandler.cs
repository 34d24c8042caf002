/*
 * Builds a new test article from the command and announces it before committing. The factory
 * creates the entity with the command's Guid Id, and the handler then copies the string ArticleId,
 * the name, the nominal mass, the tare and the dimensions onto it. An ArticleAddedEvent carrying
 * the mapped DTO is published and awaited, and only then is the unit of work committed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers;

public class AddDynamicTestArticleCommandHandler : AsyncRequestHandler<AddDynamicTestArticleCommand>
{
    private readonly IUoWManager _uowManager;
    private readonly IMediator _mediator;
    private readonly ITestArticleFactory _testArticleFactory;
    private readonly ITypeMapper<TestArticle, ArticleDto> _mapper;

    public AddDynamicTestArticleCommandHandler(IUoWManager uowManager, IMediator mediator, ITestArticleFactory testArticleFactory, ITypeMapper<TestArticle, ArticleDto> mapper)
    {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        _testArticleFactory = testArticleFactory;
        _mapper = mapper;
    }

    protected override async Task Handle(AddDynamicTestArticleCommand request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        using var uow = _uowManager.CreateUnitOfWork();
        // The entity id is the command's Guid Id. It is separate from the string ArticleId
        // assigned on the next line.
        TestArticle testArticle = _testArticleFactory.CreateArticle(request.Id);
        testArticle.ArticleId = request.ArticleId;
        testArticle.Name= request.ArticleName;
        testArticle.NominalMass = request.NominalMass;
        // The constructor arguments go in the order length, width, height.
        testArticle.Dimension = new PhysicalDimension(request.Length, request.Width, request.Height);
        testArticle.Tare = request.Tare;

        // Publish even added event
        await _mediator.Publish(new ArticleAddedEvent { Id = testArticle.Id, CreatedArticle = _mapper.Map(testArticle) }, cancellationToken).ConfigureAwait(true);

        // Runs only after every notification handler for ArticleAddedEvent has completed. If one
        // of them throws, nothing is committed.
        await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
    }
}
