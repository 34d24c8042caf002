/*
 * Describes the titrator master view model: its header, footer and navigation-footer models as
 * properties, plus the language manager and the wizard page view model.
 */
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels
{
    public interface ITitratorMasterViewModel
    {
        ViewModelProperty<IHeaderModel> Header { get; }
        ViewModelProperty<IInitializable> FooterModel { get; }
        ViewModelProperty<INavigationFooterModel> NavigationModel { get; }
        ILanguageManager LanguageManager { get; }
        IWizardViewModel WizardPageViewModel { get; }
    }
}
