/*
 * Builds the view model for one article's progress. It copies the article fields, wraps the
 * dynamic test status, and asks the factory for one lane view model per lane DTO. On dispose it
 * hands those lane view models back to the same factory.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Castle.Core.Logging;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.Progress.ViewModel
{
    public class ArticleProgressViewModel : HubValidableModel
    {
        private bool _isDisposed;

        /// <summary>
        /// Kept so that Dispose can return the lane view models to the factory that created them.
        /// </summary>
        private IProgressScreenViewModelFactory _progressScreenViewModelFactory;

        public string ArticleName { get; }
        public string ArticleId { get; }
        public string SelectedConveyorDescription { get; }
        public ArticleDynamicTestingViewModel ArticleDynamicTestingProgress { get; }
        public bool ArticleCalibrated { get; }

        public ObservableCollection<LaneProgressViewModel> LaneItems { get; } = new ObservableCollection<LaneProgressViewModel>();

        public ArticleProgressViewModel(ILogger logger, ArticleProgressDto articleProgressDto, IProgressScreenViewModelFactory progressScreenViewModelFactory,ProgressTranslations translations)
            : base(logger, translations)
        {
            if (articleProgressDto == null) throw new ArgumentNullException("articleProgressDto");
            _progressScreenViewModelFactory = progressScreenViewModelFactory ?? throw new ArgumentNullException("progressScreenViewModelFactory");

            ArticleName = articleProgressDto.ArticleName;
            SelectedConveyorDescription = articleProgressDto.SelectedConveyorDescription;
            ArticleId = articleProgressDto.ArticleId;
            ArticleCalibrated = articleProgressDto.IsArticleCalibrated;
            // Throws ArgumentNullException when the DTO carries no dynamic test status.
            ArticleDynamicTestingProgress = new ArticleDynamicTestingViewModel(articleProgressDto.ArticleDynamicTestStatus,translations);

            // LaneItems keeps the DTO's lane order. The DTO must hold at least one lane, because
            // First below throws on an empty collection.
            foreach (var laneDto in articleProgressDto.LaneItems)
            {
                LaneItems.Add(_progressScreenViewModelFactory.CreateLaneProgressViewModel(laneDto));
            }

            // Expands the fist lane item by default.
            LaneItems.First().IsExpanded.Value = true;
        }

        /// <summary>
        /// The _isDisposed flag makes the lane release happen at most once, even if Dispose runs
        /// again, while base.Dispose is still called on every call. Lanes are released only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var lvm in LaneItems)
                    {
                        _progressScreenViewModelFactory.Release(lvm);
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
