/*
 * Factory contract that creates configuration profiles for a view model type and takes them back
 * through ReleaseProfile.
 */
namespace NorreRo.PCC
{
    public interface IViewModelConfigProfileFactory
    {
        TProfile CreateConfigProfile<TProfile,TViewModel>() where TProfile : IViewModelConfigProfile<TViewModel> where TViewModel : class;
        void ReleaseProfile<TViewModel>(IViewModelConfigProfile<TViewModel> profile) where TViewModel : class;
    }
}
