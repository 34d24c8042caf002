/*
 * Workspace view model for a modal choice. It collects options, and its select command records the
 * picked option's value and closes the workspace, after which the caller reads SelectedOption.
 */
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NorreRo.CommonUi.Services.Dialogs.ViewModel
{
    public class DialogViewModel : WorkspaceModel
    {
        public IChangeableString Description { get; }
        public ObservableCollection<DialogOptionViewModel> Options { get; } = new ObservableCollection<DialogOptionViewModel>();

        private RelayCommand<DialogOptionViewModel> _selectOptionCommand;

        public DialogViewModel(IChangeableString title, IChangeableString description)
        {
            Title = title;
            Description = description;
        }

        public object SelectedOption { get; private set; }

        /// <summary>
        /// Created on first access, so every binding reuses the same command instance.
        /// </summary>
        public ICommand SelectOptionCommand => _selectOptionCommand ?? (_selectOptionCommand = new RelayCommand<DialogOptionViewModel>(Selected, CanProceed));

        private bool CanProceed(DialogOptionViewModel option)
        {
            // Rejects null and any option object that did not come from this dialog's own list.
            return option != null && Options.Contains(option);
        }

        private void Selected(DialogOptionViewModel option)
        {
            // SelectedOption is set before Close, so the value is already there when the modal
            // show returns.
            SelectedOption = option.Option;
            Close(true);
        }

        public void AddOption(object option, IChangeableString display, IChangeableString description)
        {
            Options.Add(new DialogOptionViewModel(option, display, description));
        }

        protected override bool CanClose() => false;
    }
}
