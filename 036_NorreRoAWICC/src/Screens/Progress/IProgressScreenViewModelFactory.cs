/*
 * Creates progress view models for articles, conveyors and lanes, one per DTO. Each of the three
 * types has its own Release overload, and overload resolution picks it from the argument's
 * compile-time type.
 */
using NorreRo.AWICC.Screens.Progress.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;

namespace NorreRo.AWICC.Screens.Progress
{
    public interface IProgressScreenViewModelFactory
    {
        ArticleProgressViewModel CreateArticleProgressViewModel(ArticleProgressDto articleProgressDto);

        ConveyorProgressViewModel CreateConveyorProgressViewModel(ConveyorProgressDto conveyorProgressDto);

        LaneProgressViewModel CreateLaneProgressViewModel(LaneProgressDto laneProgressDto);

        void Release(ArticleProgressViewModel articleProgressViewModel);

        void Release(ConveyorProgressViewModel conveyorProgressViewModel);

        void Release(LaneProgressViewModel laneProgressViewModel);
    }
}
