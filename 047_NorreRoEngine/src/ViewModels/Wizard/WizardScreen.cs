using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.ViewModels.Wizard
{
    /// <summary>What the master wizard shows for a step: its header, title, page and navigation footer.</summary>
    public class WizardScreen
    {
        public WizardScreen(IWizardViewModel model, IChangeableString title, IHeaderModel headerModel, INavigationFooterModel navigationModel)
        {
            Model = model;
            Title = title;
            HeaderModel = headerModel;
            NavigationModel = navigationModel;
        }

        public IWizardViewModel Model { get; }

        public IChangeableString Title { get; }

        public IHeaderModel HeaderModel { get; }

        public INavigationFooterModel NavigationModel { get; }
    }
}
