/*
 * Creates wizard screen models of a given type, optionally by name, and releases them.
 */
namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IWizardViewModelFactory
    {
        TModel CreateModel<TModel>(string name) where TModel : IWizardViewModel;
        TModel CreateModel<TModel>() where TModel : IWizardViewModel;
        void ReleaseModel(IWizardViewModel model);
    }
}
