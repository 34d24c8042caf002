/*
 * Builds ArticleViewModel instances that are fully initialised before they are returned. The
 * factory holds the shared logger, mediator, translations and image-handler factory. Each call
 * passes these into a new view model and awaits its Init with the given article.
 */
using System;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel;
using NorreRo.CommonUi;
using NorreRo.CommonUi.ScreenElements.ImageHandler;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    public class ArticleViewModelFactory :  IArticleViewModelFactory
    {
        private readonly ILogger _logger;
        private readonly IImageHandlerModelFactory _imageHandlerModelFactory;
        private readonly IMediator _mediator;
        private readonly DynamicTestLoadTranslations _translation;
        private readonly CommonTranslations _commonTranslations;
    
        public ArticleViewModelFactory(ILogger logger, IImageHandlerModelFactory imageHandlerModelFactory,IMediator mediator,DynamicTestLoadTranslations translation,CommonTranslations commonTranslations)
        {
            // Only the logger is checked for null. The other dependencies are stored as given, and
            // a null one would fail later inside the view model.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _imageHandlerModelFactory = imageHandlerModelFactory;
            _mediator = mediator;
            _translation = translation;
            _commonTranslations = commonTranslations;
        }
        
        public async Task<ArticleViewModel> CreateArticleViewModel(DeviceSettingsDto deviceDefaults, ArticleListItemDto article)
        {
            // A null article throws at once. deviceDefaults is not checked and is passed through
            // unchanged.
            article = article ?? throw new ArgumentNullException(nameof(article));
            
            // A new image handler model with FreeFlow cropping is created on each call, so no two
            // article view models share one.
            var articleVm = new ArticleViewModel(_logger, _mediator, _imageHandlerModelFactory.CreateModel(Controls.Cropping.CropOrientationType.FreeFlow), deviceDefaults, _translation,_commonTranslations);
            
            // The caller receives the view model only after Init has finished.
            // ConfigureAwait(false) means the rest of this method may run off the calling thread.
            await articleVm.Init(article).ConfigureAwait(false);
            
            return articleVm;
        }
    }
}
