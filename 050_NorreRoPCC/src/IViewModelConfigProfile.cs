/*
 * Contract for a profile that applies settings to a view model.
 */
namespace NorreRo.PCC
{
    public interface IViewModelConfigProfile<in TViewModel> where TViewModel : class
    {
        void ApplyProfile(TViewModel viewModel);
    }
}
